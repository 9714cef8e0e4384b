// Stand-in for the Unity engine's Renderer (the engine is not available here).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material sharedMaterial;

		public Material material
		{
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}
	}
}
