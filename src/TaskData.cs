/// <summary>
/// 任务数据（任务类型：1任务 2成就 3招募条件）
/// </summary>
public class StaticTaskData
{
    /// <summary>
    /// The key column id lands in taskId here, while the star reward table's key field is simply
    /// named id.
    /// </summary>
    [ColumnMataching("id"), ColumnKeyMataching]
    public int taskId;
    [ColumnMataching("任务类型")]
    public int taskType;
    [ColumnMataching("前置任务")]
    public int preTaskId;
    [ColumnMataching("任务名称")]
    public string taskName;
    [ColumnMataching("任务描述")]
    public string description;
    /// <summary>
    /// A condition spans four columns: type, id, behaviour, and the count read into conditionValue.
    /// Rewards here have two type, id and amount slots, against five in StaticStarRewardData.
    /// </summary>
    [ColumnMataching("条件类型")]
    public int conditionType;
    [ColumnMataching("条件ID")]
    public int conditionId;
    [ColumnMataching("条件行为")]
    public int conditionBehaviour;
    [ColumnMataching("条件数量")]
    public int conditionValue;
    [ColumnMataching("奖励1类型")]
    public int rewardType1;
    [ColumnMataching("奖励1id")]
    public int rewardId1;
    [ColumnMataching("奖励1数量")]
    public int rewardNum1;
    [ColumnMataching("奖励2类型")]
    public int rewardType2;
    [ColumnMataching("奖励2id")]
    public int rewardId2;
    [ColumnMataching("奖励2数量")]
    public int rewardNum2;
}
