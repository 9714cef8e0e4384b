using UnityEngine;

/// <summary>
/// The result window of a play. It opens with its Window's tween, whose listeners start the
/// result's animations, and shows the logo the mode manager picks (clear, result or game over)
/// with the score; rankingSendFlag tells whether the play's score has gone to the ranking.
/// </summary>
public class ResultWindow : MonoBehaviour
{
	public Window window;
	public UISprite resultLogo;
	public Score score;
	public bool rankingSendFlag;

	public void Open()
	{
		gameObject.SetActive(true);
		window.Open();
		if(resultLogo != null)
		{
			resultLogo.gameObject.SetActive(true);
		}
	}

	public void InitOpenAnimation()
	{
		window.Init();
	}
}
