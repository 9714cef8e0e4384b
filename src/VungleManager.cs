/*
 * Starts the Vungle ad SDK and, each time an ad finishes, counts one more ad-earned heart in the
 * save data and posts the player's ad and currency counters to a history endpoint. Show plays an
 * ad with the shared options dictionary, but the finish callback runs only after Start has
 * subscribed it.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW;
using ObveZa.MonoBehaviour.WWW.Json;


public class VungleManager : MonoBehaviour 
{
    static Dictionary<string, object> option = new Dictionary<string, object>();
	
	void Start () {
		Vungle.init( "YOUR_VUNGLE_APP_ID", string.Empty, string.Empty );

		// Add event callback
		Vungle.onAdFinishedEvent += OnMBEResultReceived;
    }
	public static void Show()
	{
		Vungle.playAdWithOptions( option );
	}

	static System.Action<AdFinishedEventArgs> OnMBEResultReceived = ( AdFinishedEventArgs OnMBEResultReceived ) => 
	{
		// Incremented before the request is built, so action_state02 carries the new count.
		SaveData.instance.data.unityAdsHeartNum++;
		ObveZa.MonoBehaviour.WWW.Json.JsonOperation json = JsonManager.Create("https://api.example/history/insertUserAction",
		                                                                          new string[]{"device_id",Global.deviceId,
			"action_state01",DiamondShop.UnityAdsHeartMaxNum.ToString(),
			"action_state02",SaveData.instance.data.unityAdsHeartNum.ToString(),
			"action_state03",SaveData.instance.data.chancePoint.ToString(),
			"user_state01",DiamondShop.UnityAdsDailyDispNum.ToString(),
			"user_state02",(SaveData.instance.data.unityAdsDaily+1).ToString(),
			"user_state03",SaveData.instance.data.diamondPoint.ToString(),
			"action_category","109","app_ver","2"
		});
		json.Start();
	};
}
