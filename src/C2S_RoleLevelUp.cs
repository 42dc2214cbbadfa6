/// <summary>
/// Request holding one id, sent to the server path "test/levelUp".
/// </summary>
public class C2S_RoleLevelUp : C2SMessageBase
{
	public int id;

	public C2S_RoleLevelUp(int _id)
	{
		id = _id;
	}

	public override string GetUrl()
	{
		return "test/levelUp";
	}
}
