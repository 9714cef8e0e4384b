/*
 * Grants a roulette spin through rouletteManager.TwitterSuccsess from several ad paths: the admob
 * mediation callback, Unity Ads, brand-engage results, Chartboost, and two other video callbacks.
 * Static callbacks reach the component through the instance set in Start. Only the mediation path
 * posts a history record.
 */
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsButtonRoulet : MonoBehaviour
{
	/// <summary>
	/// Static callbacks dereference this without a null check, so Start must have run first.
	/// </summary>
	public static UnityAdsButtonRoulet instance = null;

	[SerializeField]
	private MessageWindow loadWindow;

	private const int LoadPointMax = 3;
	private const int LoadPointFrame = 20;

	private int loadCount;
	private float loadWindowTime;

	public RouletteManager rouletteManager;

	public static bool VideoPlaying;

	public AdColonyButton adColony;

	private bool chartReward;

	[SerializeField]
	private int itemNum = 1;

	void Start(){

		UnityAdsButtonRoulet.instance = this;

	}

	private void OnClick() {

		MainManager.instance.admobVideoManager.SetAction (GetMediationReward);

		Show ();
	}

	private void Show() {
		MainManager.instance.admobVideoManager.Show ();
	}

	public static void OnSPBrandEngageResponseReceived(bool offersAvailable) {

		if (UnityAdsButtonRoulet.instance.loadWindow != null) {
			UnityAdsButtonRoulet.instance.loadWindow.gameObject.SetActive (false);
		}
	}

	public static void OnSPBrandEngageErrorReceived(string error) {

		if (UnityAdsButtonRoulet.instance.loadWindow != null) {
			UnityAdsButtonRoulet.instance.loadWindow.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Only the message "CLOSE_FINISHED" grants a spin.
	/// </summary>
	public static void OnMBEResultReceived(string message) {
		if (message == "CLOSE_FINISHED") {

			UnityAdsButtonRoulet.instance.rouletteManager.TwitterSuccsess ();
		}
	}

	/// <summary>
	/// The load window is opened after the request, with a lifetime of TimeLimit plus 0.5 s.
	/// Nothing in this class counts loadWindowTime down, so the window is hidden only by the result
	/// callback or the brand-engage callbacks.
	/// </summary>
	private void UnityAdsPlay() {
		UnityAdsManager.Show (delegate (ShowResult r) {
			Debug.Log("Show : " + r);
			if (this.loadWindow != null) {
				this.loadWindow.gameObject.SetActive(false);
			}
			// As in UnityAdsButton, only a finished video grants the spin.
			if (r == ShowResult.Finished) {

				this.rouletteManager.TwitterSuccsess();
			}
		});
		if (this.loadWindow != null) {
			this.loadWindow.gameObject.SetActive(true);
			this.loadWindowTime = UnityAdsManager.TimeLimit + 0.5f;
		}
	}

	/// <summary>
	/// Defers the spin to ChartboostClose while a video is playing; otherwise it grants the spin at
	/// once.
	/// </summary>
	private void ChartboostReward()
	{
		this.chartReward = true;
		if (!UnityAdsButtonRoulet.VideoPlaying)
		{
			GetChartboostReward();
		}
	}

	private void ChartboostClose()
	{
		VideoPlay(false);
		if (this.chartReward) {
			this.GetChartboostReward ();
		}
	}

	private void VideoPlay(bool play)
	{
		UnityAdsButtonRoulet.VideoPlaying = play;
		MainManager.instance.DisplayFillter = play;
		if (play) {
			MainManager.instance.StopSoundAll();
		}
	}

	private void GetChartboostReward()
	{
		this.chartReward = false;
		this.rouletteManager.TwitterSuccsess ();
	}

	/// <summary>
	/// Clears chartReward so a pending Chartboost reward can't grant a second spin on close.
	/// </summary>
	private void GetMediationReward() {

		this.chartReward = false;
		this.rouletteManager.TwitterSuccsess ();

		// Logs under category 122, the same code the challenge button uses.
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

	/// <summary>
	/// Grants the spin only when the ad was actually shown.
	/// </summary>
	private void OnVideoFinished( bool ad_was_shown ) {
		if ( ad_was_shown ) {
			// 動画が再生された
			this.rouletteManager.TwitterSuccsess();
		}
	}


	/// <summary>
	/// A failed result only logs a warning; name and amount are not used.
	/// </summary>
	private void OnV4VCResult(bool success,string name, int amount)
	{
		if (success) {
			this.rouletteManager.TwitterSuccsess();
		}
		else
		{
			Debug.LogWarning("V4VC FAILED!");
		}
	}
}
