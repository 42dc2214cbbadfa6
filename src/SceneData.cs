/// <summary>
/// One battle stage row: name, type and description text, a preceding stage ID, then three star
/// conditions, each a type, ID, behaviour and number plus a description ID. After those come reward
/// and VIP reward id ranges given as lower and upper bounds, monster and road group IDs,
/// difficulty, a one-click cost and several icon IDs.
/// </summary>
public class StaticBattleSceneData
{
    [ColumnMataching("id"), ColumnKeyMataching]
    public int id;
    [ColumnMataching("名称")]
    public string name;
    [ColumnMataching("类型")]
    public int type;
    [ColumnMataching("关卡说明")]
    public string description;
    /// <summary>
    /// preSceneId takes the 前置关卡id column, the ID of the stage before this one.
    /// </summary>
    [ColumnMataching("前置关卡id")]
    public int preSceneId;
    /// <summary>
    /// oneStarCoditionType, twoStarCoditionType and threeStarCoditionType are spelled this way,
    /// while the other fields use Condition.
    /// </summary>
    [ColumnMataching("1星条件类型")]
    public int oneStarCoditionType;
    [ColumnMataching("1星条件ID")]
    public int oneStarConditionId;
    [ColumnMataching("1星条件行为")]
    public int oneStarConditionBehaviour;
    [ColumnMataching("1星条件数量")]
    public int oneStarConditionNumber;

    [ColumnMataching("1星描述")]
    public int oneStarDescription;

    [ColumnMataching("2星条件类型")]
    public int twoStarCoditionType;
    [ColumnMataching("2星条件ID")]
    public int twoStarConditionId;
    [ColumnMataching("2星条件行为")]
    public int twoStarConditionBehaviour;
    [ColumnMataching("2星条件数量")]
    public int twoStarConditionNumber;

    [ColumnMataching("2星描述")]
    public int twoStarDescription;

    [ColumnMataching("3星条件类型")]
    public int threeStarCoditionType;
    [ColumnMataching("3星条件ID")]
    public int threeStarConditionId;
    [ColumnMataching("3星条件行为")]
    public int threeStarConditionBehaviour;
    [ColumnMataching("3星条件数量")]
    public int threeStarConditionNumber;
    [ColumnMataching("3星描述")]
    public int threeStarDescription;
    [ColumnMataching("三星奖励id")]
    public int threeStarRewardId;
    /// <summary>
    /// Each range is a lower and an upper int, and this class does not order or check them.
    /// </summary>
    [ColumnMataching("奖励id下限")]
    public int rewardIdDown;
    [ColumnMataching("奖励id上限")]
    public int rewardIdUp;
    [ColumnMataching("vip奖励下限")]
    public int vipExtraRewardDown;
    [ColumnMataching("vip奖励上限")]
    public int vipExtraRewardUp;
    [ColumnMataching("怪物组id")]
    public int monsterGroup;
    [ColumnMataching("路段组id")]
    public int roadGroup;
    [ColumnMataching("难度系数")]
    public int difficulty;
    [ColumnMataching("一键获取消耗")]
    public int costGetAllCards;
    [ColumnMataching("剧情关卡类型")]
    public int battleSceneTyoe;
    [ColumnMataching("关卡背景icon")]
    public int battleIcon;
    [ColumnMataching("关卡信息背景icon")]
    public int battlInfoIcon;
    [ColumnMataching("奖励icon1")]
    public int rewardIcon01;
    [ColumnMataching("奖励icon2")]
    public int rewardIcon02;
    [ColumnMataching("奖励icon3")]
    public int rewardIcon03;
}
