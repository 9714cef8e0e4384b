using UnityEngine;

/// <summary>
/// The result window of a play: it opens with the window's tween, whose finish the scene hands on
/// (the stars and the level meter), and shows the logo the mode manager picks (clear, result or
/// game over) with the score.
/// </summary>
public class ResultWindow : MonoBehaviour {

	public Window window;

	// リトライボタンのロゴ
	public UISprite retryLogo;

	public UISprite resultLogo;
	public Score score;

	// ランキングを送るか
	public bool rankingSendFlag;

	public void Open() {
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
		window.Open();
		if (resultLogo != null) {
			resultLogo.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Closed again at once, so that the next result opens it with its tween.
	/// </summary>
	public void InitOpenAnimation() {
		window.openFlag = false;
		window.Init();
	}
}
