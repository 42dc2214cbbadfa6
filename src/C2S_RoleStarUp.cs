/// <summary>
/// Request holding one id, sent to the server path "test/starUp".
/// </summary>
public class C2S_RoleStarUp : C2SMessageBase
{
	public int id;

	public C2S_RoleStarUp(int _id)
	{
		id = _id;
	}

	public override string GetUrl()
	{
		return "test/starUp";
	}
}
