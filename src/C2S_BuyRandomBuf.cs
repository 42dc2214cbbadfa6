/// <summary>
/// Request holding one id, sent to the server path "buff/buyRandom".
/// </summary>
public class C2S_BuyRandomBuf : C2SMessageBase
{
	public int id;

	public C2S_BuyRandomBuf(int _id)
	{
		id = _id;
	}

	public override string GetUrl()
	{
		return "buff/buyRandom";
	}
}
