/// <summary>
/// Request holding one id, sent to the server path "mall/buyMonthCard".
/// </summary>
public class C2S_BuyMonthCard : C2SMessageBase
{
	public int id;

	public C2S_BuyMonthCard(int _id)
	{
		id = _id;
	}

	public override string GetUrl()
	{
		return "mall/buyMonthCard";
	}
}
