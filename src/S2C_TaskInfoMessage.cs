/// <summary>
/// Task status: a taskId with float progress and targetProgress values.
/// </summary>
public class S2C_TaskInfoMessage
{
    public int taskId;
    public float progress;
    public float targetProgress;
}
