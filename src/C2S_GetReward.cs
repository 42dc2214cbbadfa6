/// <summary>
/// Request carrying one taskId, set by the constructor, for task/get.
/// </summary>
public class C2S_GetReward : C2SMessageBase
{
    public int taskId;

    public C2S_GetReward(int _taskId)
    {
        taskId = _taskId;
    }
    public override string GetUrl()
    {
        return "task/get";
    }
}
