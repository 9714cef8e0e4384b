using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// The ranking screen's flags that other screens set, and the stage score sent after a clear.
/// </summary>
public class RankingManager : MonoBehaviour {

	// 星ランキングのカテゴリ
	public const string StarCategory = "1";

	// ステージ選択からランキングを開いたか
	public static bool stageSelectToRankingFlag = false;

	// The challenge's badge ranking; ChallengeInfo drops it when the event changes.
	public static ChallengeInfo.RankListEvent badgeRankList;

	/// <summary>
	/// Sends the star total of every world and the count of cleared stages as the player's score.
	/// </summary>
	public static void SetScoreNewVersion() {
		JsonOperation jo = JsonManager.Create(URL.UpdateUserScore2, new string[] {
			"device_id", Global.deviceId,
			"category_id", StarCategory,
			"user_score", WorldManager.getStageStarsNumAll().ToString(),
			"user_score2", SaveData.instance.data.stageStars.Count.ToString()
		});
		jo.Start();
	}
}
