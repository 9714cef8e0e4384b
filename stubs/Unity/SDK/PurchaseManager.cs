// Stand-in for the CF.Purchase in-app billing library: the store is ready, but it answers every purchase unpaid unless a test sets paid (the library is not available here).
using System;

namespace CF.Purchase
{
	public static class PurchaseManager
	{
		public enum InitializeStatus { None, Complete }

		public static InitializeStatus IsInitialized = InitializeStatus.Complete;

		/// <summary>How the store answers a purchase. Only a test's own call sets it.</summary>
		public static bool paid;

		/// <summary>Asks the store for one product; finished gets the product id and whether it was paid.</summary>
		public static void Purchase(string productId, Action<string, bool> finished)
		{
			UnityEngine.Debug.Log("Purchase " + productId + ": " + (paid ? "paid" : "unpaid"));
			finished(productId, paid);
		}
	}
}
