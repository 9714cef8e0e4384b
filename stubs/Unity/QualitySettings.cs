// Stand-in for the Unity engine's QualitySettings (the engine is not available here).
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}
}
