// Stand-in for NGUI's UIDragScrollView (the NGUI kit is not available here).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
