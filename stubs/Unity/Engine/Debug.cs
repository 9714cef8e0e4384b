// Stand-in for the Unity engine's Debug: the log goes to standard error (the engine is not available here).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool quiet = Environment.GetEnvironmentVariable("BINGO_QUIET_LOG") == "1";

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception e) { Write("Exception: ", e); }

		static void Write(string kind, object message)
		{
			if (!quiet) Console.Error.WriteLine(kind + message);
		}
	}
}
