/// <summary>
/// Request holding one id, sent to the server path "rewardAction/getPowerReward".
/// </summary>
public class C2S_GetPowerReward : C2SMessageBase
{
	public int id;

	public C2S_GetPowerReward(int _id)
	{
		id = _id;
	}

	public override string GetUrl()
	{
		return "rewardAction/getPowerReward";
	}
}
