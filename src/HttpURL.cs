/// <summary>
/// The field has no value until something assigns it; it is null before that.
/// </summary>
public class HttpURL
{
	// C2S_EmpytMessage 的地址
	public static string emptyURL;
}
