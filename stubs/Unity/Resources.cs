// Stand-in for the Unity engine's Resources: only text/bytes assets from a "Resources" folder beside the program (the engine is not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		// Art is not here, so anything but a TextAsset whose file exists is null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance != typeof(TextAsset) && systemTypeInstance != typeof(Object)) return null;
			string file = FindFile(path);
			if (file == null) return null;
			var asset = new TextAsset(File.ReadAllBytes(file));
			asset.name = Path.GetFileName(path);
			return asset;
		}

		static string FindFile(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			if (File.Exists(full)) return full;
			return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
		}

		// Every live object of the type, inactive ones included.
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in EngineHost.AllObjects())
			{
				if (type == typeof(GameObject)) found.Add(go);
				else found.AddRange(go.GetComponents<Component>().Where(type.IsInstanceOfType));
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
	}
}
