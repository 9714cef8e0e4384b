// Stand-in for NGUI's UIRect (the NGUI kit is not available here).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}
