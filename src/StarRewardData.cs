/// <summary>
/// 星级奖励数据（星数为0的是新手礼包）
/// </summary>
public class StaticStarRewardData
{
    /// <summary>
    /// id is the only field also tagged ColumnKeyMataching; every other field carries just a
    /// ColumnMataching header string.
    /// </summary>
    [ColumnMataching("id"), ColumnKeyMataching]
    public int id;
    [ColumnMataching("星数")]
    public int starNumber;
    /// <summary>
    /// description is read into an int, unlike the string description of StaticTaskData.
    /// </summary>
    [ColumnMataching("描述")]
    public int description;
    /// <summary>
    /// Rewards come in five fixed slots, each a type, id and amount triple under headers 奖励1 to
    /// 奖励5.
    /// </summary>
    [ColumnMataching("奖励1类型")]
    public int reward1Type;
    [ColumnMataching("奖励1id")]
    public int reward1Id;
    [ColumnMataching("奖励1数量")]
    public int reward1Number;
    [ColumnMataching("奖励2类型")]
    public int reward2Type;
    [ColumnMataching("奖励2id")]
    public int reward2Id;
    [ColumnMataching("奖励2数量")]
    public int reward2Number;
    [ColumnMataching("奖励3类型")]
    public int reward3Type;
    [ColumnMataching("奖励3id")]
    public int reward3Id;
    [ColumnMataching("奖励3数量")]
    public int reward3Number;
    [ColumnMataching("奖励4类型")]
    public int reward4Type;
    [ColumnMataching("奖励4id")]
    public int reward4Id;
    [ColumnMataching("奖励4数量")]
    public int reward4Number;
    [ColumnMataching("奖励5类型")]
    public int reward5Type;
    [ColumnMataching("奖励5id")]
    public int reward5Id;
    [ColumnMataching("奖励5数量")]
    public int reward5Number;
}
