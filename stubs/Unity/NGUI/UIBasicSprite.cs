// Stand-in for NGUI's UIBasicSprite (the NGUI kit is not available here).
public class UIBasicSprite : UIWidget
{
	public float fillAmount = 1f;
}
