// Stand-in for the Unity engine's Material (the engine is not available here).
namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;
		public int renderQueue = 3000;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			renderQueue = source.renderQueue;
		}
	}
}
