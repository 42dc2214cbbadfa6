/// <summary>
/// Mall entry with id, item type, price type, price and an S2C_ItemInfo array.
/// </summary>
public class S2C_MallItem {
    public int id;
    public int itemType;
    public int priceType;
    public int price;
    public S2C_ItemInfo[] items;
}
