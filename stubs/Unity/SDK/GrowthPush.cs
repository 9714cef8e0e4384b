// Stand-in for the GrowthPush notification SDK: calls are logged, nothing is sent (the SDK is not available here).
using UnityEngine;

public static class GrowthPush
{
	public enum Environment { Development = 1, Production = 2 }

	public static void Initialize(int applicationId, string credentialId, Environment environment, bool debug, string senderId)
	{
		Debug.Log("GrowthPush.Initialize " + applicationId + " " + environment);
	}

	public static void TrackEvent(string name)
	{
		Debug.Log("GrowthPush.TrackEvent " + name);
	}

	public static void SetDeviceTags()
	{
	}

	public static void ClearBadge()
	{
	}
}
