/// <summary>
/// Plain record pairing a mallId with an integer mallData value.
/// </summary>
public class PackgeGiftData {

	public int mallId;
	public int mallData;
}
