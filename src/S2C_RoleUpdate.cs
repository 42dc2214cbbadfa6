/// <summary>
/// Role update notice: roleId, a delete flag and an id.
/// </summary>
public class S2C_RoleUpdate {
	public int roleId;

	public bool delete;

	public int id;
}
