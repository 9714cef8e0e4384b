using UnityEngine;

/// <summary>
/// The result panel of a round. Only what the battle's result uses is here so far: Open plays the
/// window's open animation, InitOpenAnimation sets it back so that a later Open plays it again.
/// </summary>
public class ResultWindow : MonoBehaviour
{
	public Window window;

	// Whether the round's score has gone to the ranking; the mode manager clears it at each result.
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
