using UnityEngine;

/// <summary>
/// The result window of a stage or a battle: it opens with the window's tween, whose finish the
/// scene hands on (the stars and the level meter).
/// </summary>
public class ResultWindow : MonoBehaviour {

	public Window window;

	// リトライボタンのロゴ
	public UISprite retryLogo;

	// ランキングを送るか
	public bool rankingSendFlag;

	public void Open() {
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
		window.Open();
	}

	/// <summary>
	/// Closed again at once, so that the next result opens it with its tween.
	/// </summary>
	public void InitOpenAnimation() {
		window.openFlag = false;
		window.Init();
	}
}
