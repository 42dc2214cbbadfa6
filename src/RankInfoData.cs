/// <summary>
/// One ranking entry: a numeric id, a nickname and an integer score.
/// </summary>
public class RankInfoData {

	public int id;
	public string nickName;
	public int score;

}
