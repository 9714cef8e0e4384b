// Stand-in for NGUI's SpringPanel (the NGUI kit is not available here).
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
}
