using UnityEngine;

/// <summary>
/// A cell of the old stage card; the scenes only read its shared mute setting.
/// </summary>
public class Block : MonoBehaviour
{
	public static bool muteFlag = false;
}
