// Stand-in for the Unity engine's Collider and BoxCollider (the engine is not available here).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
	}
}
