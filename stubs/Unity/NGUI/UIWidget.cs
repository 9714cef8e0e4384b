// Stand-in for NGUI's UIWidget: plain state, nothing is drawn (the NGUI kit is not available here).
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// The size would come from the sprite or font, which are not here, so it stays as it is.
	public void MakePixelPerfect()
	{
	}
}
