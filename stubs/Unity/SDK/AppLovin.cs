// Stand-in for the AppLovin ads SDK: a preloaded interstitial shows nothing and logs that it was shown (the SDK is not available here).
public static class AppLovin
{
	static bool loaded;

	public static void PreloadInterstitial(string placement)
	{
		loaded = true;
	}

	public static void ShowInterstitial()
	{
		if (!loaded) return;
		loaded = false;
		UnityEngine.Debug.Log("AppLovin : interstitial");
	}

	public static void LoadRewardedInterstitial()
	{
	}
}
