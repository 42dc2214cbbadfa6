/// <summary>
/// Request holding one id, sent to the server path "rolestore/recruit".
/// </summary>
public class C2S_RoleBuy : C2SMessageBase
{
	public int id;

	public C2S_RoleBuy(int _id)
	{
		id = _id;
	}

	public override string GetUrl()
	{
		return "rolestore/recruit";
	}
}
