// Stand-in for NGUI's UIPopupList: the list never opens here (the NGUI kit is not available here).
using System.Collections.Generic;

public class UIPopupList : UIWidgetContainer
{
	public List<string> items = new List<string>();

	public static bool isOpen { get { return false; } }
}
