/// <summary>
/// Request carrying a level, set by the constructor, for vip/get.
/// </summary>
public class C2S_VipGet : C2SMessageBase
{
	public int level;

	public C2S_VipGet (int _lv)
	{
		level = _lv;
	}

	public override string GetUrl()
	{
		return "vip/get";
	}
}
