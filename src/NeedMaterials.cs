/// <summary>
/// Describes one operation's cost: its type, a next level, then five material ID and count pairs.
/// Every header after 类型 is a generic 参数 number, so the meaning sits only in the field names.
/// </summary>
public class StaticNeedMaterials
{
    [ColumnMataching("id"), ColumnKeyMataching]
    public int ID;
    [ColumnMataching("类型")]
    public int OperationType;
    [ColumnMataching("参数1")]
    public int NextLevel;
    [ColumnMataching("参数2")]
    public int Material01;
    [ColumnMataching("参数3")]
    public int MaterialCount01;
    [ColumnMataching("参数4")]
    public int Material02;
    [ColumnMataching("参数5")]
    public int MaterialCount02;
    [ColumnMataching("参数6")]
    public int Material03;
    [ColumnMataching("参数7")]
    public int MaterialCount03;
    [ColumnMataching("参数8")]
    public int Material04;
    [ColumnMataching("参数9")]
    public int MaterialCount04;
    [ColumnMataching("参数10")]
    public int Material05;
    [ColumnMataching("参数11")]
    public int MaterialCount05;
}
