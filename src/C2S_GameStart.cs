/// <summary>
/// Request holding one id; it goes to "game/start" only when the id equals the endless battle entry
/// keyed 0, and otherwise to "game/startGameScene".
/// </summary>
public class C2S_GameStart : C2SMessageBase
{
	public int id;

	public C2S_GameStart(int _id)
	{
		id = _id;
	}

	public override string GetUrl()
	{
		if (id == CoreStaticDataManager.instance.m_dicStaticEndlessBattleData[0].id)
		{
			return "game/start";
		}
		return "game/startGameScene";
	}
}
