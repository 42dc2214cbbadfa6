/// <summary>
/// Request holding one id, sent to the server path "mall/buyReBorn".
/// </summary>
public class C2S_BuyRelive : C2SMessageBase
{
	public int id;

	public C2S_BuyRelive(int _id)
	{
		id = _id;
	}

	public override string GetUrl()
	{
		return "mall/buyReBorn";
	}
}
