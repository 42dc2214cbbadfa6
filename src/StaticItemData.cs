/// <summary>
/// Holds one row of static item data: each public field is bound to a column header by a
/// ColumnMataching attribute, and ColumnKeyMataching marks id as the row key.
/// </summary>
public class StaticItemData
{
	[ColumnKeyMataching]
	[ColumnMataching(new string[] { "道具ID" })]
	public int id;
	[ColumnMataching(new string[] { "道具名称" })]
	public string name;
	[ColumnMataching(new string[] { "道具介绍" })]
	public string description;
	[ColumnMataching(new string[] { "道具类型" })]
	public ushort itemType;
	[ColumnMataching(new string[] { "道具出售价格" })]
	public int price;
	[ColumnMataching(new string[] { "道具品阶" })]
	public byte rank;
	[ColumnMataching(new string[] { "icon名称" })]
	public uint iconID;
	[ColumnMataching(new string[] { "堆叠上限" })]
	public ushort maxCount;
}
