/// <summary>
/// One shop item: a price type and price, then six goods slots, each an object type with a numbered
/// and a lettered parameter. After those come the item type, daily and permanent purchase caps, an
/// icon, two description ids and a pack icon.
/// </summary>
public class StaticMallData
{
    [ColumnMataching("商品ID"),ColumnKeyMataching]
    public int id;

	[ColumnMataching("商品价格类型")]
    public int priceType;

    [ColumnMataching("商品价格")]
    public int price;

    [ColumnMataching("物品类型1")]
    public int objectType1;

	/// <summary>
	/// Each slot pairs a numbered header such as 参数1 with a lettered one such as 参数a, in that
	/// order.
	/// </summary>
	[ColumnMataching("参数1")]
	public int parameter1;

    [ColumnMataching("参数a")]
    public int parameterA;

	[ColumnMataching("物品类型2")]
    public int objectType2;

	[ColumnMataching("参数2")]
	public int parameter2;

    [ColumnMataching("参数b")]
    public int parameterB;

    [ColumnMataching("物品类型3")]
    public int objectType3;

    [ColumnMataching("参数3")]
    public int parameter3;

    [ColumnMataching("参数c")]
    public int parameterC;

    [ColumnMataching("物品类型4")]
    public int objectType4;

    [ColumnMataching("参数4")]
    public int parameter4;

    [ColumnMataching("参数d")]
    public int parameterD;

    [ColumnMataching("物品类型5")]
    public int objectType5;

    [ColumnMataching("参数5")]
    public int parameter5;

    [ColumnMataching("参数e")]
    public int parameterE;

    [ColumnMataching("物品类型6")]
    public int objectType6;

    [ColumnMataching("参数6")]
    public int parameter6;

    [ColumnMataching("参数f")]
    public int parameterF;


    [ColumnMataching("商品类型")]
    public int itemType;

    [ColumnMataching("每日购买上限")]
    public int daliyLimit;

    [ColumnMataching("永久购买上限")]
    public int persistenceLimit;

    [ColumnMataching("IconID")]
    public int iconId;

    /// <summary>
    /// descriptionId01 takes the 标题 (title) column and descriptionId02 takes the 描述 column.
    /// </summary>
    [ColumnMataching("标题")]
    public int descriptionId01;

    [ColumnMataching("描述")]
    public int descriptionId02;

    [ColumnMataching("礼包icon")]
    public int packIcon;
}
