/// <summary>
/// Request holding one id, sent to the server path "mall/charge".
/// </summary>
public class C2S_Recharge : C2SMessageBase
{
	public int id;

	public C2S_Recharge(int _id)
	{
		id = _id;
	}

	public override string GetUrl()
	{
		return "mall/charge";
	}
}
