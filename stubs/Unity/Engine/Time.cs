// Stand-in for the Unity engine's Time, on simulated time: each frame adds a fixed step (the engine is not available here).
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			unscaledDeltaTime = EngineHost.FrameStep;
			deltaTime = EngineHost.FrameStep * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			frameCount++;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			deltaTime = unscaledDeltaTime = time = timeSinceLevelLoad = 0f;
		}
	}
}
