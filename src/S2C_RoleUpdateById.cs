/// <summary>
/// Pairs an integer id with an integer roleid.
/// </summary>
public class S2C_RoleUpdateById {
	public int id;
	public int roleid;
}
