// Stand-in for the Unity engine's Rect (the engine is not available here).
namespace UnityEngine
{
	public struct Rect { }
}
