using UnityEngine;

/// <summary>
/// The map's background: the image named bgName + bgNo, for example "bg_s_1". Its scale is the
/// map's size.
/// </summary>
public class BackgroundLoader : MonoBehaviour
{
	public string bgName;
	public int bgNo;
	public UISprite background;

	public void Set()
	{
		background.spriteName = bgName + bgNo;
	}
}
