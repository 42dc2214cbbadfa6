/// <summary>
/// Request holding one id, sent to the server path "rewardAction/getRMBSpendReward".
/// </summary>
public class C2S_GetRMBACReward : C2SMessageBase
{
	public int id;

	public C2S_GetRMBACReward(int _id)
	{
		id = _id;
	}

	public override string GetUrl()
	{
		return "rewardAction/getRMBSpendReward";
	}
}
