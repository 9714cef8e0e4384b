// Stand-in for the Unity engine's SystemInfo (the engine is not available here).
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string idPath;
		static string id;

		public static string deviceModel { get { return "Stand-in Phone"; } }

		// In the form the device reports, "Android OS <version> / API-<level>".
		public static string operatingSystem { get { return "Android OS 7.1.2 / API-25"; } }

		// Made once and kept in a file under the data folder, so it survives restarts.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "device_id");
				if (path == idPath) return id;
				if (File.Exists(path))
				{
					id = File.ReadAllText(path).Trim();
				}
				if (!File.Exists(path) || id.Length == 0)
				{
					id = Guid.NewGuid().ToString("N");
					Directory.CreateDirectory(Application.persistentDataPath);
					File.WriteAllText(path, id);
				}
				idPath = path;
				return id;
			}
		}
	}
}
