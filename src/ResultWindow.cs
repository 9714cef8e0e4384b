using UnityEngine;

/// <summary>
/// The result window of a play: a MessageWindow shown at the end; rankingSendFlag tells whether
/// the play's score has gone to the ranking.
/// </summary>
public class ResultWindow : MonoBehaviour
{
	public MessageWindow messageWindow;
	public bool rankingSendFlag;

	public void Open()
	{
		messageWindow.Open();
	}

	public void InitOpenAnimation()
	{
		messageWindow.Close();
	}
}
