// Stand-in for the Vungle ads SDK: a played ad reports at once that it finished (the SDK is not available here).
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs : EventArgs
{
}

public static class Vungle
{
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

	public static void init(string androidAppId, string iosAppId, string winAppId)
	{
	}

	public static void playAdWithOptions(Dictionary<string, object> options)
	{
		if (onAdFinishedEvent != null) onAdFinishedEvent(new AdFinishedEventArgs());
	}
}
