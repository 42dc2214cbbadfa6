/// <summary>
/// Request holding one id, sent to the server path "game/getStarReward".
/// </summary>
public class C2S_GetStarReward : C2SMessageBase
{
	public int id;

	public C2S_GetStarReward(int _id)
	{
		id = _id;
	}

	public override string GetUrl()
	{
		return "game/getStarReward";
	}
}
