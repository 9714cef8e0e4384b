// Stand-in for the Unity engine's SystemInfo (the engine is not available here).
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Phone"; } }

		// In the form the device reports, "Android OS <version> / API-<level>".
		public static string operatingSystem { get { return "Android OS 7.1.2 / API-25"; } }
	}
}
