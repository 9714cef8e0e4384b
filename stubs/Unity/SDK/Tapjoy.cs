// Stand-in for the Tapjoy offer-wall SDK: there is no currency balance to ask for, and the offer wall only reports that it was asked for (the SDK is not available here).
namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static void GetCurrencyBalance()
		{
		}
	}
}

public static class TapjoyPlacement
{
	public static void ShowWall()
	{
		UnityEngine.Debug.Log("Tapjoy: offer wall requested");
	}
}
