/// <summary>
/// Keys a resource name string by an unsigned int resource ID.
/// </summary>
public class StaticResourceData
{
    [ColumnMataching("资源ID"), ColumnKeyMataching]
    public uint n_ResourceID;

    [ColumnMataching("资源名")]
    public string str_ResourceName;
}
