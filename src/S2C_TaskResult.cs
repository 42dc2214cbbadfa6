/// <summary>
/// Task result: a success flag and the taskId it refers to.
/// </summary>
public class S2C_TaskResult
{
    public bool success;
    public int taskId;
}
