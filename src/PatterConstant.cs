/// <summary>
/// Date-time format string with a 24-hour clock and seconds.
/// </summary>
public static class PatterConstant
{
    public const string DATETIME_PATTER = "yyyy-MM-dd HH:mm:ss";
}
