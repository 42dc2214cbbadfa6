/// <summary>
/// Recruit response with an integer resultCode and an id.
/// </summary>
public class S2C_RoleRecruit {
	public int resultCode;

	public int id;
}
