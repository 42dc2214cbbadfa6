/// <summary>
/// 角色商店数据
/// </summary>
public class StaticRoleStoreData
{

    /// <summary>
    /// One role offer: two price type and amount pairs, then three prerequisite task IDs.
    /// </summary>
    [ColumnMataching("id"), ColumnKeyMataching]
    public int id;

	[ColumnMataching("roleId")]
	public int roleId;
	
	 [ColumnMataching("priceType1")]
	public int priceType1;
	
	[ColumnMataching("price1")]
	public int price1;
	
	[ColumnMataching("priceType2")]
	public int priceType2;
	
    [ColumnMataching("price2")]
	public int price2;
	
	/// <summary>
	/// Three prerequisite task slots; their header strings match the field names exactly.
	/// </summary>
	[ColumnMataching("preTaskId1")]
	public int preTaskId1;
	
    [ColumnMataching("preTaskId2")]
	public int preTaskId2;
	
    [ColumnMataching("preTaskId3")]
	public int preTaskId3;
}
