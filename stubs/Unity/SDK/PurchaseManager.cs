// Stand-in for the CF.Purchase in-app billing library: the store is ready, but nothing is ever bought (the library is not available here).
namespace CF.Purchase
{
	public static class PurchaseManager
	{
		public enum InitializeStatus { None, Complete }

		public static InitializeStatus IsInitialized = InitializeStatus.Complete;
	}
}
