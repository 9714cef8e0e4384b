/*
 * Offers a video that grants the challenge reward and then locks itself. Update enables the button
 * only while the reward timer is at or below 0, no challenge reward is held, and the daily free
 * PlayerPrefs key is 0. PlayVideo registers GetMediationReward with the shared admob manager and
 * shows the video. The reward sets the timer and the flag, which makes Update grey the button out.
 */
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsButtonChallenge : MonoBehaviour
{
	public static bool VideoPlaying = false;

	[SerializeField]
	private MessageWindow loadWindow;

	public UISprite videoButton;
	public GameObject icon;
	public BoxCollider colider;

	void Update () {

		// All three conditions must hold together; any one of them failing greys out the button
		// and hides the icon.
		if (SaveData.instance.data.challengeRewardTimer <= 0 && DiamondShop.VideoRewardChallenge == 0 && PlayerPrefs.GetInt(ChallengeInfo.ChallengeDailyFreeKey, 0) == 0) {
			this.videoButton.color = Color.white;

			this.colider.enabled = true;
			this.icon.SetActive (true);
		} else {
			this.videoButton.color = Color.gray;

			this.colider.enabled = false;
			this.icon.SetActive (false);
		}
	}

	private void PlayVideo() {

		// The check is on the challenge reward flag, so this button stops working once that reward
		// has been granted.
		if (DiamondShop.VideoRewardChallenge != 0) {
			return;
		}

		MainManager.instance.admobVideoManager.SetAction (GetMediationReward);

		Show ();
	}

	private void Show() {
		MainManager.instance.admobVideoManager.Show ();
	}

	private void GetMediationReward() {

		// Setting the timer to 43200 keeps Update greying out the button until the timer is back
		// at or below 0 and VideoRewardChallenge is 0 again.
		SaveData.instance.data.challengeRewardTimer = 43200;
		DiamondShop.VideoRewardChallenge = 1;
		this.videoButton.color = Color.gray;

		this.colider.enabled = false;

		// Logs the current heart and point state under category 122.
		string[] request = new string[] {
			"device_id", Global.deviceId,
			"action_state01", DiamondShop.UnityAdsHeartMaxNum.ToString (),
			"action_state02", SaveData.instance.data.unityAdsHeartNum.ToString (),
			"action_state03", SaveData.instance.data.chancePoint.ToString (),
			"user_state01", DiamondShop.UnityAdsDailyDispNum.ToString (),
			"user_state02", (SaveData.instance.data.unityAdsDaily + 1).ToString(),
			"user_state03", SaveData.instance.data.diamondPoint.ToString (),
			"action_category", "122",
			"app_ver", "2",
		};

		JsonOperation insertHistory = JsonManager.Create("https://api.example/history/insertUserAction", request);
		insertHistory.Start();
	}
}
