// Stand-in for the Unity engine's Touch (the engine is not available here).
namespace UnityEngine
{
	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}
}
