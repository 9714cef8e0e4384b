using UnityEngine;

namespace Cross.Android {
	/// <summary>
	/// Sends message through the LINE app; the app's answer comes back as LineResult.
	/// </summary>
	public class LineSendMessageButton : MonoBehaviour {
		public string message = string.Empty;

		protected void OnClick() {
			LineManager.SendMessage(message, gameObject, "LineResult");
		}
	}
}
