// Stand-in for the Unity engine's TextMesh (the engine is not available here).
namespace UnityEngine
{
	public class TextMesh : Component
	{
	}
}
