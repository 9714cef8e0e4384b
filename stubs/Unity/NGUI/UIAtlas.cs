// Stand-in for NGUI's UIAtlas (the NGUI kit is not available here).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
