/// <summary>
/// The rankings screen's state across scenes. Only the flag the title screens clear is here so far.
/// </summary>
public static class RankingManager
{
	// Whether the rankings were opened from the stage map (and go back there).
	public static bool stageSelectToRankingFlag;
}
