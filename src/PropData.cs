/// <summary>
/// One prop: a name, a model resource ID, a ushort type, three effect IDs for collision, ongoing
/// and dissipation, an int time value and one skill ID.
/// </summary>
public class StaticPropData
{
    [ColumnMataching("Propid"), ColumnKeyMataching]
    public int n_PropID;
    
    [ColumnMataching("Prop名称")]
    public string str_PropName;
    [ColumnMataching("模型资源ID")]
    public int n_MondelID;

    [ColumnMataching("Prop类型")]
    public ushort e_PropType;

    [ColumnMataching("碰撞特效")]
    public int n_EffectID_0;
    [ColumnMataching("持续特效")]
    public int n_EffectID_1;
    [ColumnMataching("消散特效")]
    public int n_EffectID_2;

    [ColumnMataching("时间")]
    public int n_TimeInfo;

    [ColumnMataching("技能1")]
    public int n_SkillID;
}
