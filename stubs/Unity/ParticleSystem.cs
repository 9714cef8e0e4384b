// Stand-in for the Unity engine's ParticleSystem: nothing is drawn (the engine is not available here).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public void Play() { }
	}
}
