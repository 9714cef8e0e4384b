using UnityEngine;
using CF.Purchase;

namespace Cross.Android {
	/// <summary>
	/// A shop button's store purchase of one product. Only a purchase the store answers as paid is
	/// recorded on the server and granted; an unpaid answer changes nothing.
	/// </summary>
	public class BillingControllerCustom : MonoBehaviour {
		public BillingProductId BillingProductId;

		void OnClick() {
			OnClickExecuteOnCode();
		}

		public void OnClickExecuteOnCode() {
			if (PurchaseManager.IsInitialized != PurchaseManager.InitializeStatus.Complete) {
				return;
			}
			PurchaseManager.Purchase(BillingProductId.ToString(), Purchased);
		}

		void Purchased(string productId, bool paid) {
			if (!paid) {
				return;
			}
			JsonManager.Create(Url.ReflectPurchase, null, null, null
				, "device_id", Global.deviceId
				, "product_id", productId
			).Start();
			DiamondShop.BuySuccessDiamond(productId);
		}
	}
}
