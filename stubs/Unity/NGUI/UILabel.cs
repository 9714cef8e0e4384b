// Stand-in for NGUI's UILabel (the NGUI kit is not available here).
public class UILabel : UIWidget
{
	public string text = "";
	public int maxLineCount;
}
