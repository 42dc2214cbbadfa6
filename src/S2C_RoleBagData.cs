/// <summary>
/// Role bag record: level, roleId, id, star and the linked S2C_RoleStore.
/// </summary>
public class S2C_RoleBagData {

	public int level;

	public int roleId;

	public int id;

	public int star;

	public S2C_RoleStore roleStore;

}
