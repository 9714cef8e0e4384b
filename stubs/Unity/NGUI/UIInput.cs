// Stand-in for NGUI's UIInput: plain state, no keyboard (the NGUI kit is not available here).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = "";
	public string defaultText = "";

	// The label that shows the text; typing writes to it too.
	public UILabel label;

	// The older name of value.
	public string text
	{
		get { return value; }
		set { this.value = value; }
	}

	// The text the phone's keyboard hands back once the player has typed into the field (it replaces
	// what was there); the host sends it with `send FIELD OnInput TEXT`.
	void OnInput(string input)
	{
		value = input ?? "";
		if (label != null) label.text = value;
	}
}
