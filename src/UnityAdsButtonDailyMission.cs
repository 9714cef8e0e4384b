/*
 * Grants a daily mission retry for a rewarded video. A click registers GetMediationReward with the
 * shared admob manager and shows the video. The reward calls stageModeManager.DailyMissionRetry
 * and posts a history record under category 126.
 */
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsButtonDailyMission : MonoBehaviour
{

	/// <summary>
	/// Set in Start to the most recently started component.
	/// </summary>
	public static UnityAdsButtonDailyMission instance = null;
	public static bool VideoPlaying;

	public NewStageModeManager stageModeManager;

	void Start()
	{
		UnityAdsButtonDailyMission.instance = this;
	}

	private void OnClick() {

		MainManager.instance.admobVideoManager.SetAction (GetMediationReward);

		Show ();
	}

	private void Show() {
		MainManager.instance.admobVideoManager.Show ();
	}

	private void GetMediationReward() {

		// stageModeManager must be assigned, because the retry is called on it without a null
		// check.
		stageModeManager.DailyMissionRetry ();

		string[] request = new string[] {
			"device_id", Global.deviceId,
			"action_state01", DiamondShop.UnityAdsHeartMaxNum.ToString (),
			"action_state02", SaveData.instance.data.unityAdsHeartNum.ToString (),
			"action_state03", SaveData.instance.data.chancePoint.ToString (),
			"user_state01", DiamondShop.UnityAdsDailyDispNum.ToString (),
			"user_state02", (SaveData.instance.data.unityAdsDaily + 1).ToString(),
			"user_state03", SaveData.instance.data.diamondPoint.ToString (),
			"action_category", "126",
			"app_ver", "2",
		};

		JsonOperation insertHistory = JsonManager.Create("https://api.example/history/insertUserAction", request);
		insertHistory.Start();
	}
}
