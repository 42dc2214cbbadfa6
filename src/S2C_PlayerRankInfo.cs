/// <summary>
/// Player ranking summary: score, scoreWeek and lastRank as integers.
/// </summary>
public class S2C_PlayerRankInfo {
	public int score;
	public int scoreWeek;
	public int lastRank;
}
