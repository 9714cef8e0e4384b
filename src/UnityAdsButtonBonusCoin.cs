/*
 * Offers a one-time video that turns on DiamondShop's video reward bonus. Start shows the bonus
 * percent and, if the bonus is already on, shows the button in its greyed and disabled state. A
 * click registers GetMediationReward with the shared admob video manager and shows the video. The
 * reward sets the DiamondShop flags, disables the button and posts a history record.
 */
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsButtonBonusCoin : MonoBehaviour
{
	public static bool VideoPlaying = false;

	[SerializeField]
	private MessageWindow loadWindow;

	public UILabel okLabel;
	public UILabel upPercent;

	private const int LoadPointMax = 3;
	private const int LoadPointFrame = 20;

	private int loadCount;
	private float loadWindowTime;

	public UISprite videoButton;
	public BoxCollider colider;

	void Start(){

		this.upPercent.text = DiamondShop.VideoRewardBonusInterest + "%";

		// A bonus already claimed earlier gets the same greyed, non-clickable look that
		// GetMediationReward applies after a reward.
		if (DiamondShop.VideoRewardBonus) {

			this.videoButton.color = Color.gray;

			this.okLabel.gameObject.SetActive (true);
			this.colider.enabled = false;
		}
	}

	private void OnClick() {

		// Disabling the collider blocks most clicks; this guard also stops any click that still
		// arrives once the bonus is on.
		if (DiamondShop.VideoRewardBonus) {
			return;
		}

		MainManager.instance.admobVideoManager.SetAction (GetMediationReward);

		Show ();
	}

	private void Show() {
		MainManager.instance.admobVideoManager.Show ();
	}

	private void GetMediationReward() {

		// Resets VideoRewardBonusCount to 0 and clears VideoRewardBonusParcentOn before setting
		// the bonus flag.
		DiamondShop.VideoRewardBonusCount = 0;
		DiamondShop.VideoRewardBonusParcentOn = false;
		DiamondShop.VideoRewardBonus = true;

		this.videoButton.color = Color.gray;

		this.okLabel.gameObject.SetActive (true);
		this.colider.enabled = false;

		// Sends the same heart and point state as the heart button, under category 121.
		string[] request = new string[] {
			"device_id", Global.deviceId,
			"action_state01", DiamondShop.UnityAdsHeartMaxNum.ToString (),
			"action_state02", SaveData.instance.data.unityAdsHeartNum.ToString (),
			"action_state03", SaveData.instance.data.chancePoint.ToString (),
			"user_state01", DiamondShop.UnityAdsDailyDispNum.ToString (),
			"user_state02", (SaveData.instance.data.unityAdsDaily + 1).ToString(),
			"user_state03", SaveData.instance.data.diamondPoint.ToString (),
			"action_category", "121",
			"app_ver", "2",
		};

		JsonOperation insertHistory = JsonManager.Create("https://api.example/history/insertUserAction", request);
		insertHistory.Start();
	}
}
