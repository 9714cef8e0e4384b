// Stand-in for the Unity engine's AudioSource: no sound is played (the engine is not available here).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public void Play() { }
		public void Stop() { }
	}
}
