// Stand-in for the Unity engine's Random, on a seedable System.Random (the engine is not available here).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed) { generator = new System.Random(seed); }

		// 0 to 1, both ends included.
		public static float value { get { return (float)(generator.Next(0, 16777217) / 16777216.0); } }

		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max is excluded; max <= min gives min.
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
	}
}
