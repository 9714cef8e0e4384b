using UnityEngine;

namespace Cross.Android {
	/// <summary>
	/// A button that asks in a dialog whether to quit; its yes calls Positive on this object.
	/// </summary>
	public class AndroidButtonDialogQuit : MonoBehaviour {
		protected void OnClick() {
			bool japanese = MainManager.Japanese(true);
			AlertDialog.Show(new AlertDialog.Paramater(R.drawable.ic_dialog_alert, string.Empty,
				japanese ? "ゲームを終了しますか？" : "Quit the game?",
				new AlertDialog.Paramater.Button(japanese ? "終了する" : "Quit", gameObject, "Positive", string.Empty),
				null,
				new AlertDialog.Paramater.Button(japanese ? "キャンセル" : "Cancel", null, string.Empty, string.Empty)));
		}
	}
}
