// Stand-in for the AdColony ads SDK: no video is ever available here (the SDK is not available here).
public static class AdColony
{
	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return false;
	}

	public static bool ShowV4VC(bool popup, string zoneId)
	{
		return false;
	}
}
