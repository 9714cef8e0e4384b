// Stand-in for NGUI's UIInput: plain state, no keyboard (the NGUI kit is not available here).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = "";
	public string defaultText = "";

	// The older name of value.
	public string text
	{
		get { return value; }
		set { this.value = value; }
	}
}
