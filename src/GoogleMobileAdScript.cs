/*
 * Holds shared static ad state; both ID strings are copied once, when the class is first
 * initialized.
 */
using UnityEngine;

public class GoogleMobileAdScript : MonoBehaviour
{
    public static int bannerCount;

    public static string AdMobMediationID = iOS.ID.AdMobMediationID;

    public static string AdMobInterstitialID = iOS.ID.AdMobInterstitialID;

    public static GoogleMobileAdScript instance;
}
