// Stand-in for the Unity engine's Camera (the engine is not available here).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
	}
}
