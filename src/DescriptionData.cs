/// <summary>
/// Keys a text content string by an int ID column.
/// </summary>
public class StaticDescriptionData
{
    [ColumnMataching("ID"), ColumnKeyMataching]
    public int id;

    [ColumnMataching("内容")]
    public string description;
}
