/// <summary>
/// Request holding one id, sent to the server path "mall/buy".
/// </summary>
public class C2S_BuyItem : C2SMessageBase
{
	public int id;

	public C2S_BuyItem(int _id)
	{
		id = _id;
	}

	public override string GetUrl()
	{
		return "mall/buy";
	}
}
