/// <summary>
/// Response holding the ranking as an array of RankInfoData.
/// </summary>
public class S2C_RankInfo {
	public RankInfoData[] rankList;
}
