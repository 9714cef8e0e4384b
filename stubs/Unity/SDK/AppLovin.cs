// Stand-in for the AppLovin ads SDK: an interstitial shows nothing and logs that it was shown (the SDK is not available here).
public static class AppLovin
{
	public static void PreloadInterstitial(string placement)
	{
	}

	public static void ShowInterstitial()
	{
		UnityEngine.Debug.Log("AppLovin : interstitial");
	}

	public static void LoadRewardedInterstitial()
	{
	}
}
