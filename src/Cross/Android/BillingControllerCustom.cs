using UnityEngine;

namespace Cross.Android {
	/// <summary>
	/// A shop button's store purchase of one product.
	/// </summary>
	public class BillingControllerCustom : MonoBehaviour {
		public BillingProductId BillingProductId;

		public void OnClickExecuteOnCode() {
		}
	}
}
