using UnityEngine;

/// <summary>
/// The result window of a play. It opens with its Window's tween, whose listeners start the
/// result's animations; rankingSendFlag tells whether the play's score has gone to the ranking.
/// </summary>
public class ResultWindow : MonoBehaviour
{
	public Window window;
	public bool rankingSendFlag;

	public void Open()
	{
		window.Open();
	}

	public void InitOpenAnimation()
	{
		window.Init();
	}
}
