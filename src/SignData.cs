/*
 * Two sign-in tables: one holds daily rewards by day, type, item, count, VIP level, round, start
 * and end date strings and a VIP multiplier, and the other is a cost table whose price type is
 * read into the ePriceType enum.
 */
using System;

/// <summary>
/// 签到静态数据
/// </summary>
public class StaticSignInData
{
    [ColumnMataching("id"),ColumnKeyMataching]
    public int id;

    [ColumnMataching("Day")]
    public int day;
	
	[ColumnMataching("Type")]
	public ushort type;
	
    [ColumnMataching("ItemId")]
    public int itemId;
	
	[ColumnMataching("Number")]
    public int count;

    [ColumnMataching("VipLevel")]
    public int vipLevel;

	[ColumnMataching("Round")]
	public int round;
	
	/// <summary>
	/// startDate reads the StarDate header.
	/// </summary>
	[ColumnMataching("StarDate")]
    public string startDate;
	
	[ColumnMataching("endDate")]
    public string endDate;
    
    [ColumnMataching("VipMultiple")]
    public ushort vipMultipe; 
}

public class StaticSignAddCost
{
    [ColumnMataching("id"), ColumnKeyMataching]
    public int id;
    [ColumnMataching("Type")]
    public ePriceType type;
    [ColumnMataching("Number")]
    public int number;
}
