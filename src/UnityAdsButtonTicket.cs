/*
 * Grants party battle tickets for a video, then enforces a cooldown. Update shows the cooldown as
 * a timer and disables the button while SaveData's rewardTicketCoolTimer is above 0. Otherwise it
 * enables the button and shows the ticket amount. The mediation reward adds the tickets, starts
 * the cooldown, logs the grant and opens the get window.
 */
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsButtonTicket : MonoBehaviour
{
	public static UnityAdsButtonTicket instance = null;

	[SerializeField]
	private MessageWindow loadWindow;
	[SerializeField]
	private UILabel tickeNum1;
	[SerializeField]
	private UILabel tickeNum2;
	[SerializeField]
	private MessageWindow getWindow;
	[SerializeField]
	private UISprite rewardButton;
	[SerializeField]
	private GameObject timerObj;
	[SerializeField]
	private UILabel timerLabel;
	[SerializeField]
	private BoxCollider colider;

	private const int LoadPointMax = 3;
	private const int LoadPointFrame = 20;

	private int loadCount;
	private float loadWindowTime;

	public static bool VideoPlaying;

	private bool chartReward;

	[SerializeField]
	private int itemNum = 1;

	void Start(){

		UnityAdsButtonTicket.instance = this;
	}

	void Update() {
		if (SaveData.instance.data.rewardTicketCoolTimer > 0) {
			string disp = "";
			// Builds an hh:mm:ss string from the timer's seconds. For example, 3725 gives 1, 62 %
			// 60 = 2 and 5, which shows as "01:02:05". The hours field also wraps at 60.
			disp = ((int)(SaveData.instance.data.rewardTicketCoolTimer / 60 / 60) % 60).ToString("00")+":";
			disp += ((int)(SaveData.instance.data.rewardTicketCoolTimer / 60) % 60).ToString("00")+":";
			disp += ((int)(SaveData.instance.data.rewardTicketCoolTimer) % 60).ToString("00");
			this.timerLabel.text = disp;
			this.timerObj.SetActive (true);
			this.rewardButton.color = Color.gray;
			this.colider.enabled = false;
		} else {
			this.timerObj.SetActive(false);
			this.colider.enabled = true;
			this.rewardButton.color = Color.white;

			// Ticket labels are refreshed only while the button is available.
			this.tickeNum1.text = "x" + NewPartyBattleInfoManager.rewardGetTicket;
			this.tickeNum2.text = "x" + NewPartyBattleInfoManager.rewardGetTicket;
		}
	}

	private void OnClick() {

		MainManager.instance.admobVideoManager.SetAction (GetMediationReward);

		Show ();
	}

	private void Show() {
		MainManager.instance.admobVideoManager.Show ();
	}

	public static void OnSPBrandEngageResponseReceived(bool offersAvailable) {

		if (UnityAdsButtonTicket.instance.loadWindow != null) {
			UnityAdsButtonTicket.instance.loadWindow.gameObject.SetActive (false);
		}
	}

	public static void OnSPBrandEngageErrorReceived(string error) {

		if (UnityAdsButtonTicket.instance.loadWindow != null) {
			UnityAdsButtonTicket.instance.loadWindow.gameObject.SetActive (false);
		}
	}

	private void ChartboostReward()
	{
		this.chartReward = true;
		if (!UnityAdsButtonTicket.VideoPlaying)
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
		UnityAdsButtonTicket.VideoPlaying = play;
		MainManager.instance.DisplayFillter = play;
		if (play) {
			MainManager.instance.StopSoundAll();
		}
	}

	/// <summary>
	/// Only clears the pending flag; no tickets are granted on this path.
	/// </summary>
	private void GetChartboostReward()
	{
		this.chartReward = false;
	}

	private void GetMediationReward() {

		// Events with id 4 and above credit free tickets; earlier events credit regular tickets.
		if (NewPartyBattleInfoManager.NewPartyBattleEventId >= 4) {
			SaveData.instance.data.freeticket += NewPartyBattleInfoManager.rewardGetTicket;
		} else {
			SaveData.instance.data.ticket += NewPartyBattleInfoManager.rewardGetTicket;
		}
		// Starting the cooldown makes the next Update show the timer and disable the button.
		SaveData.instance.data.rewardTicketCoolTimer = NewPartyBattleInfoManager.rewardCoolTime;

		// Logs the granted amount in action_state02 under category 504.
		string[] request = new string[] {
			"device_id", Global.deviceId,
			"action_category", "504",
			"action_state01", "2",
			"action_state02", NewPartyBattleInfoManager.rewardGetTicket.ToString(),
		};

		JsonOperation insertHistory = JsonManager.Create ("https://api.example/history/insertUserAction_2", request);
		insertHistory.Start ();

		this.getWindow.Open ();
	}
}
