/*
 * Lets a button play a rewarded AdColony video for the zone in AdColonyManager.ZoneId. On a shown
 * ad or a successful reward, it raises the saved unityAdsHeartNum and posts the updated counters
 * to the game server as a user action. The posted user_state02 is unityAdsDaily plus one, but that
 * increment is never stored.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

public class AdColonyButton : MonoBehaviour {

    // Use this for initialization
    void Start () {
    
    }
    
    public void PlayAVideo () {
        // The video is shown only when the zone reports one ready; otherwise a log line is the
        // only result.
        if(AdColony.IsV4VCAvailable (AdColonyManager.ZoneId)){
            AdColony.ShowV4VC (false, AdColonyManager.ZoneId);
        }else{
            Debug.Log("Video Not Available");
        }
    }
    /// <summary>
    /// Adds exactly one heart per shown ad; an unshown ad changes nothing and sends nothing.
    /// </summary>
    public void OnVideoFinished (bool ad_was_shown) {
        if (ad_was_shown) {
            SaveData.instance.data.unityAdsHeartNum++;
            JsonOperation op = JsonManager.Create ("https://game-server.example/history/insertUserAction", 
                "device_id",Global.deviceId,
                "action_state01",(DiamondShop.UnityAdsHeartMaxNum).ToString(),
                "action_state02",SaveData.instance.data.unityAdsHeartNum.ToString(),
                "action_state03",SaveData.instance.data.chancePoint.ToString(),
                "user_state01",DiamondShop.UnityAdsDailyDispNum.ToString(),
                "user_state02",(SaveData.instance.data.unityAdsDaily + 1).ToString(),
                "user_state03",SaveData.instance.data.diamondPoint.ToString(),
                "action_category","107",
                "app_ver","2"
            );
            // Start runs the request; its response is not read here.
            op.Start ();
        }
    }
    public void OnV4VCResult(bool success,string name,int amount){
        if(success == true){
            // Adds the reported amount, so a result of 3 raises unityAdsHeartNum by 3.
            SaveData.instance.data.unityAdsHeartNum += amount;
            JsonOperation op = JsonManager.Create ("https://game-server.example/history/insertUserAction",
                "device_id",Global.deviceId,
                "action_state01",(DiamondShop.UnityAdsHeartMaxNum).ToString(),
                "action_state02",SaveData.instance.data.unityAdsHeartNum.ToString(),
                "action_state03",SaveData.instance.data.chancePoint.ToString(),
                "user_state01",DiamondShop.UnityAdsDailyDispNum.ToString(),
                "user_state02",(SaveData.instance.data.unityAdsDaily + 1).ToString(),
                "user_state03",SaveData.instance.data.diamondPoint.ToString(),
                "action_category","107",
                "app_ver","2"
            );
            op.Start ();
        } else {
            Debug.LogWarning ("V4VC FAILED!");
        }
    }
}
