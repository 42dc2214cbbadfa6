/// <summary>
/// Request with no fields whose GetUrl override returns rank/showRank.
/// </summary>
public class C2S_RankInfo : C2SMessageBase {
	public override string GetUrl ()
	{
		return "rank/showRank";
	}
}
