/// <summary>
/// Describes one reward row of a reward group: a condition with lower and upper bounds and a rate,
/// then five reward slots, each a type, id, amount and rate. Since id alone is the key, several
/// rows can carry the same groupId.
/// </summary>
public class StaticBattleRewardData
{
    [ColumnMataching("id"), ColumnKeyMataching]
    public int id;
    [ColumnMataching("奖励组id")]
    public int groupId;
    [ColumnMataching("奖励条件")]
    public int rewardCondition;
    /// <summary>
    /// conditionDown and conditionUp are plain ints, and this class does not check their order.
    /// </summary>
    [ColumnMataching("条件下限")]
    public int conditionDown;
    [ColumnMataching("条件上限")]
    public int conditionUp;
    [ColumnMataching("条件概率")]
    public int conditionRate;
    /// <summary>
    /// Slots 2 to 5 repeat this four-column pattern with the digit changed.
    /// </summary>
    [ColumnMataching("奖励1类型")]
    public int reward1Type;
    [ColumnMataching("奖励1id")]
    public int reward1Id;
    [ColumnMataching("奖励1数量")]
    public int reward1Amount;
    [ColumnMataching("奖励1概率")]
    public int reward1Rate;
    [ColumnMataching("奖励2类型")]
    public int reward2Type;
    [ColumnMataching("奖励2id")]
    public int reward2Id;
    [ColumnMataching("奖励2数量")]
    public int reward2Amount;
    [ColumnMataching("奖励2概率")]
    public int reward2Rate;
    [ColumnMataching("奖励3类型")]
    public int reward3Type;
    [ColumnMataching("奖励3id")]
    public int reward3Id;
    [ColumnMataching("奖励3数量")]
    public int reward3Amount;
    [ColumnMataching("奖励3概率")]
    public int reward3Rate;
    [ColumnMataching("奖励4类型")]
    public int reward4Type;
    [ColumnMataching("奖励4id")]
    public int reward4Id;
    [ColumnMataching("奖励4数量")]
    public int reward4Amount;
    [ColumnMataching("奖励4概率")]
    public int reward4Rate;
    [ColumnMataching("奖励5类型")]
    public int reward5Type;
    [ColumnMataching("奖励5id")]
    public int reward5Id;
    [ColumnMataching("奖励5数量")]
    public int reward5Amount;
    [ColumnMataching("奖励5概率")]
    public int reward5Rate;
}
