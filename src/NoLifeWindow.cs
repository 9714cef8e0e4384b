using UnityEngine;

/// <summary>
/// The window that opens when a stage is played with no life left (the life purchase window). While
/// it shows, its label counts down to the next life as the header does.
/// </summary>
public class NoLifeWindow : MonoBehaviour
{
	// ウィンドウ本体
	public GameObject noLifeWindow;

	public Header header;
	public UILabel timerLabel;

	void Update()
	{
		if(noLifeWindow.activeInHierarchy)
		{
			header.UpdateLife(timerLabel);
		}
	}
}
