/// <summary>
/// Item reference: an itemId and the number of that item.
/// </summary>
public class S2C_ItemInfo {
    public int itemId;
    public int number;
}
