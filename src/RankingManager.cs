/// <summary>
/// Ranking lists kept across scenes.
/// </summary>
public static class RankingManager
{
	// The challenge's badge ranking; ChallengeInfo drops it when the event changes.
	public static ChallengeInfo.RankListEvent badgeRankList;
	// ステージ選択からランキングを開いた
	public static bool stageSelectToRankingFlag;
}
