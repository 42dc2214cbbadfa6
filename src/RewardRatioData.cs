/// <summary>
/// Holds a number and its numType under an int id key.
/// </summary>
public class StaticRewardRatioData
{
    [ColumnMataching("id"), ColumnKeyMataching]
    public int id;
    [ColumnMataching("numType")]
    public int numType;
    [ColumnMataching("num")]
    public int num;

}
