// Stand-in for NGUI's UIPopupList: the list is not drawn, a pick comes as a message (the NGUI kit is not available here).
using System.Collections.Generic;

public class UIPopupList : UIWidgetContainer
{
	public List<string> items = new List<string>();

	// The label that shows the pick: the list's change notice writes the picked item there.
	public UILabel textLabel;

	public static bool isOpen { get { return false; } }

	// A tap on an item of the open list; the host sends it with `send LIST Select ITEM`.
	void Select(string item)
	{
		if (items.Contains(item) && textLabel != null) textLabel.text = item;
	}
}
