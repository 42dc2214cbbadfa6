/// <summary>
/// VIP response with an integer resultCode and a level.
/// </summary>
public class S2C_VipResult
{
	public int resultCode;
	public int level;
}
