using UnityEngine;

/// <summary>
/// The result screen at the end of a stage: the logo the mode manager picks (clear, result or
/// game over) and the stage's score.
/// </summary>
public class ResultWindow : MonoBehaviour
{
	public UISprite resultLogo;
	public Score score;
	public bool rankingSendFlag;

	public void Open()
	{
		gameObject.SetActive(true);
		if(resultLogo != null)
		{
			resultLogo.gameObject.SetActive(true);
		}
	}
}
