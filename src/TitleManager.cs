using UnityEngine;

/// <summary>
/// The title screen: a tap anywhere goes on to the stage map.
/// </summary>
public class TitleManager : MonoBehaviour
{
	void OnClick()
	{
		SceneManager2.instance.Load("StageSelect000");
	}
}
