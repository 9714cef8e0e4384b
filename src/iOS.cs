/// <summary>
/// The ad unit ids of the app; no real ids are kept here.
/// </summary>
public static class iOS
{
	public static class ID
	{
		public const string AdMobMediationID = "YOUR_ADMOB_MEDIATION_ID";

		public const string AdMobInterstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";
	}
}
