// Stand-in for the Tapjoy offer-wall SDK: there is no currency balance to ask for (the SDK is not available here).
namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static void GetCurrencyBalance()
		{
		}
	}
}
