/// <summary>
/// Plain record pairing a buff id with a number.
/// </summary>
public class BuffInfo {
    public int buffId;
    public int number;
}
