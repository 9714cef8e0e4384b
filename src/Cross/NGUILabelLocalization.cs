using UnityEngine;

namespace Cross {
	/// <summary>
	/// Gives the label on this object the text of the chosen language (of the buttons, with button).
	/// </summary>
	public class NGUILabelLocalization : MonoBehaviour {
		public string japanese = string.Empty;
		public string english = string.Empty;
		public bool button;

		void Start() {
			Set();
		}

		public void Set() {
			UILabel label = GetComponent<UILabel>();
			if(label != null) {
				label.text = MainManager.Japanese(button) ? japanese : english;
			}
		}
	}
}
