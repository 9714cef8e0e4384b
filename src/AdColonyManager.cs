/*
 * On scene start, passes the static AppId and an array holding ZoneId to AdColony.Configure.
 */
using UnityEngine;

public class AdColonyManager : MonoBehaviour
{
    public static string AppId = "YOUR_ADCOLONY_APP_ID";

    public static string ZoneId = "YOUR_ADCOLONY_ZONE_ID";

    private void Start()
    {
        AdColony.Configure("version:1.3.9,store:google", AppId, new string[]
        {
            ZoneId,
            ZoneId
        });
    }
}
