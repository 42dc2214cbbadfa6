/// <summary>
/// Keys an error text by a ushort ID, so IDs range from 0 to 65535.
/// </summary>
public class StaticErrorData
{
    [ColumnMataching("ID"), ColumnKeyMataching]
    public ushort id;
    [ColumnMataching("description")]
    public string text;
}
