/*
 * Grants one rank-up ticket per rewarded video. The reward adds to SaveData's ticket count, hides
 * the reward button, opens the get window and logs a short record to the second history endpoint.
 */
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsButtonRankUpTicket : MonoBehaviour
{
	[SerializeField]
	private MessageWindow getWindow;
	[SerializeField]
	private GameObject rewardButton;

	// Use this for initialization
	void Start () {

	}

	private void OnClick() {

		MainManager.instance.admobVideoManager.SetAction (GetMediationReward);

		Show ();
	}

	private void Show() {
		MainManager.instance.admobVideoManager.Show ();
	}

	private void GetMediationReward() {

		// The ticket is added before the UI changes and the logging.
		SaveData.instance.data.ticket++;

		rewardButton.SetActive (false);
		getWindow.Open ();

		// This endpoint takes a shorter payload: a category plus two fixed action_state values.
		string[] request = new string[] {
			"device_id", Global.deviceId,
			"action_category", "504",
			"action_state01", "4",
			"action_state02", "1",
		};

		JsonOperation insertHistory = JsonManager.Create ("https://api.example/history/insertUserAction_2", request);
		insertHistory.Start ();
	}
}
