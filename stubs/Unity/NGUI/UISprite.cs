// Stand-in for NGUI's UISprite (the NGUI kit is not available here).
public class UISprite : UIBasicSprite
{
	public string spriteName = "";

	UIAtlas mAtlas;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}
}
