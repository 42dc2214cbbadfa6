/// <summary>
/// Response holding an array of FirstRechargeData, each pairing itemId with fistCharge.
/// </summary>
public class S2C_FirstRecharge
{
	public FirstRechargeData[] firstCharge;
}


public class FirstRechargeData
{
	public int itemId;
	public int fistCharge;
}
