/// <summary>
/// Keys a string audio name by an int resource ID column.
/// </summary>
public class StaticAudioData
{
    [ColumnMataching("资源ID"), ColumnKeyMataching]
    public int id;

    [ColumnMataching("资源名")]
    public string audioName;
}
