//活动静态表
public class StaticActiviyECSpendData
{
    /// <summary>
    /// One row of the first activity table; every field is an int except bg_Color, and only id
    /// carries ColumnKeyMataching next to its header string.
    /// </summary>
    [ColumnMataching("id"), ColumnKeyMataching]
    public int id;
    /// <summary>
    /// actName and actDescription are ints, so these columns hold numbers rather than the text
    /// itself.
    /// </summary>
    [ColumnMataching("活动名称")]
    public int actName;
    [ColumnMataching("活动描述")]
    public int actDescription;
    /// <summary>
    /// The condition is spread over four int columns: type, ID, behaviour, and the quantity held in
    /// conditionValue.
    /// </summary>
    [ColumnMataching("条件类型")]
    public int conditionType;
    [ColumnMataching("条件ID")]
    public int conditionId;
    [ColumnMataching("条件行为")]
    public int conditionBehaviour;
    [ColumnMataching("条件数量")]
    public int conditionValue;
    [ColumnMataching("刷新时间")]
    public int refreshTime;
    /// <summary>
    /// Two reward slots, each a type, id and amount triple; slot 2 repeats the slot 1 headers with
    /// 2 in place of 1.
    /// </summary>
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
    [ColumnMataching("条目描述")]
    public int entryDescription;
    [ColumnMataching("图标ID")]
    public int iconId;
    [ColumnMataching("图标背景1")]
    public int iconBack1;
    [ColumnMataching("图标背景2")]
    public int iconBack2;
    /// <summary>
    /// bg_Color is a string, while the same 活动背景 header maps to int fields in the other two classes
    /// of this file.
    /// </summary>
    [ColumnMataching("活动背景")]
    public string bg_Color;
    [ColumnMataching("活动推荐")]
    public int titleIcon;
    [ColumnMataching("活动热度")]
    public int acHot;
    [ColumnMataching("详细描述")]
    public int detailLabel;
    [ColumnMataching("下拉分类")]
    public int downType;
}

/// <summary>
/// Second activity table: no condition columns, but two start and end time windows kept as strings,
/// and a single reward slot.
/// </summary>
public class StaticActiviyPowerData
{
    [ColumnMataching("id"), ColumnKeyMataching]
    public int id;
    [ColumnMataching("活动名称")]
    public int actName;
    [ColumnMataching("活动描述")]
    public int actDescription;
    /// <summary>
    /// Both windows stay as unparsed strings in this class.
    /// </summary>
    [ColumnMataching("开始时间1")]
    public string startTime1;
    [ColumnMataching("结束时间1")]
    public string endTime1;
    [ColumnMataching("开始时间2")]
    public string startTime2;
    [ColumnMataching("结束时间2")]
    public string endTime2;
    /// <summary>
    /// This header reads 奖励类型1, with a different word order from the 奖励1类型 used by the other two
    /// classes, though the field name matches theirs.
    /// </summary>
    [ColumnMataching("奖励类型1")]
    public int rewardType1;
    [ColumnMataching("奖励1id")]
    public int rewardId1;
    [ColumnMataching("奖励1数量")]
    public int rewardNum1;
    [ColumnMataching("条目描述")]
    public int enrtyDescription;
    [ColumnMataching("图标ID")]
    public int iconId;
    [ColumnMataching("图标背景1")]
    public int iconBack1;
    [ColumnMataching("图标背景2")]
    public int iconBack2;
    [ColumnMataching("活动背景")]
    public int entryBack;
    [ColumnMataching("活动推荐")]
    public int titleIcon;
    [ColumnMataching("活动热度")]
    public int acHot;
    [ColumnMataching("详细描述")]
    public int detailLabel;
    [ColumnMataching("下拉分类")]
    public int downType;
}

/// <summary>
/// Third activity table, with the same condition and two-slot reward columns as the first class;
/// its 活动背景 column lands in an int named iconBack3.
/// </summary>
public class StaticActiviyRMBSSpendData
{
    [ColumnMataching("id"), ColumnKeyMataching]
    public int id;
    [ColumnMataching("活动名称")]
    public int actName;
    [ColumnMataching("活动描述")]
    public int actDescription;
    [ColumnMataching("条件类型")]
    public int conditionType;
    [ColumnMataching("条件ID")]
    public int conditionId;
    [ColumnMataching("条件行为")]
    public int conditionBehaviour;
    [ColumnMataching("条件数量")]
    public int conditionValue;
    [ColumnMataching("刷新时间")]
    public int refreshTime;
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
    [ColumnMataching("条目描述")]
    public int entryDescription;
    [ColumnMataching("图标ID")]
    public int iconId;
    [ColumnMataching("图标背景1")]
    public int iconBack1;
    [ColumnMataching("图标背景2")]
    public int iconBack2;
    [ColumnMataching("活动背景")]
    public int iconBack3;
    [ColumnMataching("活动推荐")]
    public int titleIcon;
    [ColumnMataching("活动热度")]
    public int acHot;
    [ColumnMataching("详细描述")]
    public int detailLabel;
    [ColumnMataching("下拉分类")]
    public int downType;
}
