/// <summary>
/// Request holding one id, sent to the server path "game/getAllCards".
/// </summary>
public class C2S_GetGameAllCard : C2SMessageBase
{
	public int id;

	public C2S_GetGameAllCard(int _id)
	{
		id = _id;
	}

	public override string GetUrl()
	{
		return "game/getAllCards";
	}
}
