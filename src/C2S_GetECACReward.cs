/// <summary>
/// Request holding one id, sent to the server path "rewardAction/getECSpendReward".
/// </summary>
public class C2S_GetECACReward : C2SMessageBase
{
	public int id;

	public C2S_GetECACReward(int _id)
	{
		id = _id;
	}

	public override string GetUrl()
	{
		return "rewardAction/getECSpendReward";
	}
}
