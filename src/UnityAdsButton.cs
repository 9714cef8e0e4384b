/*
 * Runs a rewarded-video button that fills a heart meter and grants an item once the meter is full.
 * Each rewarded video, from whichever ad callback reports it, adds one to SaveData's
 * unityAdsHeartNum and posts a history record. Update then moves the heart sprite's fill toward
 * unityAdsHeartNum / UnityAdsHeartMaxNum, and when the shown fill reaches 1 it calls GetItem.
 * Clicks go through the shared admob video manager, which calls back into GetMediationReward.
 * Static callbacks reach the live component through the static instance set in Start.
 */
using LitJson;
using System;
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsButton : MonoBehaviour
{
	[SerializeField]
	private GameObject buttonObject;

	[SerializeField]
	private MessageWindow loadWindow;

	[SerializeField]
	private MessageWindow getItemWindow;

	[SerializeField]
	private UISprite getItemSprite;

	[SerializeField]
	private MessageWindow infoWindow;

	[SerializeField]
	private UISprite heartSprite;

	[SerializeField]
	private UILabel infoLabel;

	[SerializeField]
	private UILabel restNumLabel;

	/// <summary>
	/// Target fill from 0 to 1, recomputed each frame from the saved heart count; heartDispPercent
	/// is the fill actually drawn, which moves toward this value.
	/// </summary>
	private float heartPercent;

	private float heartDispPercent;

	/// <summary>
	/// Step per frame for the drawn fill, so going from empty to full takes 120 frames.
	/// </summary>
	private const float HeartSpeed = 1 / 120f;

	/// <summary>
	/// True only while the fill is still moving and the saved count has already reached the
	/// maximum; it switches animationFilter on and off.
	/// </summary>
	public static bool AnimationFlag;

	/// <summary>
	/// Set in Start. The static callbacks below dereference it without a null check, so they need
	/// Start to have run first.
	/// </summary>
	public static UnityAdsButton instance = null;

	[SerializeField]
	private GameObject animationFilter;

	[SerializeField]
	private BuyDiamondWindow.Category category = BuyDiamondWindow.Category.LifeUp;

	[SerializeField]
	private int itemNum = 1;

	/// <summary>
	/// Update uses the literals 20 and 60 (LoadPointFrame and LoadPointFrame * LoadPointMax) rather
	/// than these constants.
	/// </summary>
	private const int LoadPointMax = 3;

	private const int LoadPointFrame = 20;

	/// <summary>
	/// Frame counter for the loading dots; it cycles from 0 to 59.
	/// </summary>
	private int loadCount;

	/// <summary>
	/// Seconds left before Update hides the load window by itself; UnityAdsPlay sets it.
	/// </summary>
	private float loadWindowTime;

	public AdColonyButton adColony;

	public static bool VideoPlaying;

	/// <summary>
	/// Marks a Chartboost reward that has arrived but has not been paid out yet.
	/// </summary>
	private bool chartReward;

	private void Start()
	{

		UnityAdsButton.instance = this;
		UnityAdsButton.AnimationFlag = false;
	}

	private void Update() {
		if (this.buttonObject != null) {
			// The button follows DiamondShop.UnityAdsActive every frame, but in the "Cage" scene
			// the second SetActive overrides it within the same frame.
			this.buttonObject.SetActive(DiamondShop.UnityAdsActive);
			if (Application.loadedLevelName == "Cage") {
				this.buttonObject.SetActive(false);
			}
		}

		if (this.loadWindow != null && this.loadWindow.gameObject.activeSelf) {
			this.loadWindow.text = "Loading";
			// Dot count grows every 20 frames. For example, loadCount 45 gives 45/20+1 = 3, so the
			// text is "Loading...".
			int num = this.loadCount / 20 + 1;
			for (int i = 0; i < num; i++) {
				MessageWindow messageWindow = this.loadWindow;
				messageWindow.text += ".";
			}
			this.loadCount++;
			if (this.loadCount >= 60) {
				this.loadCount = 0;
			}
			// The window closes on this timer even if no ad callback ever hides it.
			this.loadWindowTime -= Time.deltaTime;
			if (this.loadWindowTime <= 0f) {
				this.loadWindowTime = 0f;
				this.loadWindow.gameObject.SetActive(false);
			}
		}
		if (this.heartSprite != null && this.heartSprite.gameObject.activeInHierarchy) {
			// Both values are cast to float so the ratio isn't truncated. For example, 3 of 5
			// videos gives 0.6.
			this.heartPercent = (float)SaveData.instance.data.unityAdsHeartNum / (float)DiamondShop.UnityAdsHeartMaxNum;
			bool flag = false;
			// Moves the drawn fill one HeartSpeed step toward the target and clamps it there so it
			// never overshoots in either direction.
			if (this.heartDispPercent < this.heartPercent) {
				flag = true;
				this.heartDispPercent += HeartSpeed;
				if (this.heartDispPercent >= this.heartPercent) {
					this.heartDispPercent = this.heartPercent;
				}
			} else if (this.heartDispPercent > this.heartPercent) {
				flag = true;
				this.heartDispPercent -= HeartSpeed;
				if (this.heartDispPercent <= this.heartPercent) {
					this.heartDispPercent = this.heartPercent;
				}
			}
			// A full meter pays out once: both percents go to 0, and GetItem zeroes the saved
			// count, so the next frame recomputes a target of 0.
			if (this.heartDispPercent >= 1f) {
				flag = false;
				this.heartDispPercent = 0f;
				this.heartPercent = 0f;
				this.GetItem();
			}
			this.heartSprite.fillAmount = this.heartDispPercent;
			if (this.infoLabel != null) {
				this.infoLabel.text = (MainManager.Japanese() ? "動画を見てライフをゲットしちゃおう！" : "Watch videos to recover hearts!");
			}
			if (this.restNumLabel != null) {
				// Remaining videos. For example, a max of 5 with 3 watched shows "2more videos."
				// and in Japanese the matching count text.
				int num = DiamondShop.UnityAdsHeartMaxNum - SaveData.instance.data.unityAdsHeartNum;
				if (num > 0) {
					this.restNumLabel.text = (MainManager.Japanese() ? ("あと" + num + "回でライフ1つゲット！") : (num + "more videos."));
				} else {
					this.restNumLabel.text = (MainManager.Japanese() ? "満タン！" : "Complete!");
				}
			}
			// Set only during the last fill animation, after the count has hit the maximum and
			// before the drawn fill reaches it.
			UnityAdsButton.AnimationFlag = (flag && !(SaveData.instance.data.unityAdsHeartNum < DiamondShop.UnityAdsHeartMaxNum));
			if (this.animationFilter != null) {
				this.animationFilter.SetActive(UnityAdsButton.AnimationFlag);
			}
		}
	}

	private void OnClick() {

		// The callback is registered before Show so the manager knows what to call when the video
		// rewards.
		MainManager.instance.admobVideoManager.SetAction (GetMediationReward);

		Show ();
	}

	private void Show() {
		MainManager.instance.admobVideoManager.Show ();
	}

	/// <summary>
	/// Closes the load window once the offer response arrives, whether or not offers are available.
	/// </summary>
	public static void OnSPBrandEngageResponseReceived(bool offersAvailable) {

		if (UnityAdsButton.instance.loadWindow != null) {
			UnityAdsButton.instance.loadWindow.gameObject.SetActive (false);
		}
	}

	public static void OnSPBrandEngageErrorReceived(string error) {

		if (UnityAdsButton.instance.loadWindow != null) {
			UnityAdsButton.instance.loadWindow.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Only the exact message "CLOSE_FINISHED" adds a heart and logs it; any other message is
	/// ignored.
	/// </summary>
	public static void OnMBEResultReceived(string message) {
		if (message == "CLOSE_FINISHED") {

			SaveData.instance.data.unityAdsHeartNum++;

			// The request is a flat array of alternating key and value strings. user_state02 sends
			// unityAdsDaily plus one, not the stored value.
			string[] request = new string[] {
				"device_id", Global.deviceId,
				"action_state01", DiamondShop.UnityAdsHeartMaxNum.ToString (),
				"action_state02", SaveData.instance.data.unityAdsHeartNum.ToString (),
				"action_state03", SaveData.instance.data.chancePoint.ToString (),
				"user_state01", DiamondShop.UnityAdsDailyDispNum.ToString (),
				"user_state02", (SaveData.instance.data.unityAdsDaily + 1).ToString(),
				"user_state03", SaveData.instance.data.diamondPoint.ToString (),
				"action_category", "106",
				"app_ver", "2",
			};

			JsonOperation insertHistory = JsonManager.Create("https://api.example/history/insertUserAction", request);
			insertHistory.Start();
		}
	}

	private void GetItem() {

		// Zeroing the count first keeps the next Update from computing a full target again and
		// paying out twice.
		SaveData.instance.data.unityAdsHeartNum = 0;
		DiamondShop.UnityAdsActive = false;
		// Grants itemNum of the configured category through BuyDiamondWindow, then shows the
		// matching sprite in the get-item window if both references are set.
		BuyDiamondWindow.GetItem (this.category, 0, this.itemNum, 0, true);

		if (this.getItemWindow != null && this.getItemSprite != null) {
			BuyDiamondWindow.SetSpriteName (this.getItemSprite, this.category, 0);
			this.getItemWindow.openFlag = true;
		}

		UnityAdsButton.AnimationFlag = false;
		// infoWindow has no null check here, so it must be assigned in the inspector.
		this.infoWindow.openFlag = false;
	}

	private void UnityAdsPlay() {
		// The result callback hides the load window for every result.
		UnityAdsManager.Show (delegate (ShowResult r) {
			Debug.Log("Show : " + r);
			if (this.loadWindow != null) {
				this.loadWindow.gameObject.SetActive(false);
			}
			// Only a finished result grants a heart; Skipped and Failed do not.
			if (r == ShowResult.Finished) {
				SaveData.instance.data.unityAdsHeartNum++;

				string[] request = new string[] {
					"device_id", Global.deviceId,
					"action_state01", DiamondShop.UnityAdsHeartMaxNum.ToString (),
					"action_state02", SaveData.instance.data.unityAdsHeartNum.ToString (),
					"action_state03", SaveData.instance.data.chancePoint.ToString (),
					"user_state01", DiamondShop.UnityAdsDailyDispNum.ToString (),
					"user_state02", (SaveData.instance.data.unityAdsDaily + 1).ToString(),
					"user_state03", SaveData.instance.data.diamondPoint.ToString (),
					"action_category", "106",
					"app_ver", "2",
				};

				JsonOperation insertHistory = JsonManager.Create("https://api.example/history/insertUserAction", request);
				insertHistory.Start();
			}
		});
		// The window is opened after the request, with a lifetime half a second longer than the
		// manager's timeout. If the manager has no instance, TimeLimit is 0 and the window lasts
		// 0.5 s. If UnityAdsManager.Show ignores the request, the callback never runs, and only
		// this timer closes the window.
		if (this.loadWindow != null) {
			this.loadWindow.gameObject.SetActive(true);
			this.loadWindowTime = UnityAdsManager.TimeLimit + 0.5f;
		}
	}

	public void onAppLovinEventReceived(string ev)
	{
		// Events are matched by substring. An approved reward adds a heart and logs category 108;
		// a hidden rewarded ad loads the next rewarded interstitial.
		if (ev.Contains("REWARDAPPROVEDINFO"))
		{
			SaveData.instance.data.unityAdsHeartNum++;

			string[] request = new string[] {
				"device_id", Global.deviceId,
				"action_state01", DiamondShop.UnityAdsHeartMaxNum.ToString (),
				"action_state02", SaveData.instance.data.unityAdsHeartNum.ToString (),
				"action_state03", SaveData.instance.data.chancePoint.ToString (),
				"user_state01", DiamondShop.UnityAdsDailyDispNum.ToString (),
				"user_state02", (SaveData.instance.data.unityAdsDaily + 1).ToString(),
				"user_state03", SaveData.instance.data.diamondPoint.ToString (),
				"action_category", "108",
				"app_ver", "2",
			};

			JsonOperation insertHistory = JsonManager.Create("https://api.example/history/insertUserAction", request);
			insertHistory.Start();
		}
		else if (ev.Contains("HIDDENREWARDED"))
		{
			AppLovin.LoadRewardedInterstitial();
		}
	}

	/// <summary>
	/// If the video is still playing, the reward waits in chartReward and ChartboostClose pays it.
	/// Otherwise it is paid immediately.
	/// </summary>
	private void ChartboostReward()
	{
		this.chartReward = true;
		if (!UnityAdsButton.VideoPlaying)
		{
			GetChartboostReward();
		}
	}

	/// <summary>
	/// Clears the playing state first, so a reward that arrives after this call is paid directly by
	/// ChartboostReward.
	/// </summary>
	private void ChartboostClose()
	{
		VideoPlay(false);
		if (this.chartReward) {
			this.GetChartboostReward ();
		}
	}

	/// <summary>
	/// Sets the static flag and the screen filter together, and stops all sound only when playback
	/// starts.
	/// </summary>
	private void VideoPlay(bool play)
	{
		UnityAdsButton.VideoPlaying = play;
		MainManager.instance.DisplayFillter = play;
		if (play) {
			MainManager.instance.StopSoundAll();
		}
	}

	/// <summary>
	/// Also clears chartReward, so a pending Chartboost reward is not paid again on close.
	/// </summary>
	public void GetMediationReward() {

		this.chartReward = false;
		SaveData.instance.data.unityAdsHeartNum++;
		string[] request = new string[] {
			"device_id", Global.deviceId,
			"action_state01", DiamondShop.UnityAdsHeartMaxNum.ToString (),
			"action_state02", SaveData.instance.data.unityAdsHeartNum.ToString (),
			"action_state03", SaveData.instance.data.chancePoint.ToString (),
			"user_state01", DiamondShop.UnityAdsDailyDispNum.ToString (),
			"user_state02", (SaveData.instance.data.unityAdsDaily + 1).ToString(),
			"user_state03", SaveData.instance.data.diamondPoint.ToString (),
			"action_category", "120",
			"app_ver", "2",
		};

		JsonOperation insertHistory = JsonManager.Create("https://api.example/history/insertUserAction", request);
		insertHistory.Start();
	}

	private void GetChartboostReward()
	{
		this.chartReward = false;
		SaveData.instance.data.unityAdsHeartNum++;
		string[] request = new string[] {
			"device_id", Global.deviceId,
			"action_state01", DiamondShop.UnityAdsHeartMaxNum.ToString (),
			"action_state02", SaveData.instance.data.unityAdsHeartNum.ToString (),
			"action_state03", SaveData.instance.data.chancePoint.ToString (),
			"user_state01", DiamondShop.UnityAdsDailyDispNum.ToString (),
			"user_state02", (SaveData.instance.data.unityAdsDaily + 1).ToString(),
			"user_state03", SaveData.instance.data.diamondPoint.ToString (),
			"action_category", "110",
			"app_ver", "2",
		};

		JsonOperation insertHistory = JsonManager.Create("https://api.example/history/insertUserAction", request);
		insertHistory.Start();
	}

	/// <summary>
	/// Reads the major version from SystemInfo.operatingSystem: it keeps the text before the first
	/// '.', then its last space-separated token. For example, "Android OS 5.1.1 / API-22" gives
	/// "Android OS 5", then "5", so the method returns false. It returns false only when the major
	/// version is 5, and int.Parse throws if that token isn't numeric.
	/// </summary>
	private bool AndroidVer5Check(){

		int min = 0;
		string androidVer 	= SystemInfo.operatingSystem;
		androidVer 			= androidVer.Split('.')[0];
		string[] androidHead = androidVer.Split (' ');
		androidVer 			= androidHead [androidHead.Length-1];
		min = int.Parse (androidVer);

		if (min == 5) {

			return false;

		} else {

			return true;
		}
	}
}
