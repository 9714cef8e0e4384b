// Stand-in for the Unity engine's Application: scenes come from builders the host registered (the engine is not available here).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string dataPath;

		public static string loadedLevelName { get; internal set; } = "";
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static string version { get { return "1.0"; } }
		public static int targetFrameRate { get; set; }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		/// <summary>BINGO_DATA_DIR, or .bingo-data under the working folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
				{
					string dir = Environment.GetEnvironmentVariable("BINGO_DATA_DIR");
					dataPath = Path.GetFullPath(string.IsNullOrEmpty(dir) ? ".bingo-data" : dir);
					Directory.CreateDirectory(dataPath);
				}
				return dataPath;
			}
		}

		/// <summary>For a host that changes BINGO_DATA_DIR within one process.</summary>
		public static void ResetDataPath() { dataPath = null; }

		public static void LoadLevel(string name) { EngineHost.RequestLoad(name, false, null); }
		public static void LoadLevelAdditive(string name) { EngineHost.RequestLoad(name, true, null); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			EngineHost.RequestLoad(name, false, op);
			return op;
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		public static void Quit() { EngineHost.quitRequested = true; }
	}
}
