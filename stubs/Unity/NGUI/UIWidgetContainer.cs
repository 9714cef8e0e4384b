// Stand-in for NGUI's UIWidgetContainer (the NGUI kit is not available here).
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
