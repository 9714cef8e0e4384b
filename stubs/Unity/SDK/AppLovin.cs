// Stand-in for the AppLovin ads SDK: interstitials show nothing (the SDK is not available here).
public static class AppLovin
{
	public static void PreloadInterstitial(string placement)
	{
	}

	public static void ShowInterstitial()
	{
	}

	public static void LoadRewardedInterstitial()
	{
	}
}
