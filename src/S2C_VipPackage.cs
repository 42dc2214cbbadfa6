/// <summary>
/// Response carrying a single integer, resultVIP.
/// </summary>
public class S2C_VipPackage
{
	public int resultVIP;
}
