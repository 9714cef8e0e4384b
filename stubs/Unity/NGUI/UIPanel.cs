// Stand-in for NGUI's UIPanel: plain state, nothing is drawn (the NGUI kit is not available here).
using UnityEngine;

public class UIPanel : UIRect
{
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;
	public int startingRenderQueue = 3000;

	[SerializeField] float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
