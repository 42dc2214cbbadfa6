/// <summary>
/// Request holding one id, sent to the server path "mall/buyByRMB".
/// </summary>
public class C2S_BuyGiftRMB : C2SMessageBase
{
	public int id;

	public C2S_BuyGiftRMB(int _id)
	{
		id = _id;
	}

	public override string GetUrl()
	{
		return "mall/buyByRMB";
	}
}
