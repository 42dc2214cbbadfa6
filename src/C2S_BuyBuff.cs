/// <summary>
/// Request holding one id, sent to the server path "buff/buyBuff".
/// </summary>
public class C2S_BuyBuff : C2SMessageBase
{
	public int id;

	public C2S_BuyBuff(int _id)
	{
		id = _id;
	}

	public override string GetUrl()
	{
		return "buff/buyBuff";
	}
}
