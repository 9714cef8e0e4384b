// Stand-in for the Unity engine's PlayerPrefs, kept in a JSON file in the data folder (the engine is not available here).
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			WriteIndented = true,
			NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
		};

		static string loadedPath;
		static Store store;

		// Loaded on first use, and again when the data folder changes (each test has its own).
		static Store Current
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (path != loadedPath)
				{
					store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) : new Store();
					loadedPath = path;
				}
				return store;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Current.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Current.floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Current.strings.TryGetValue(key, out string v) ? v : defaultValue; }

		public static bool HasKey(string key)
		{
			Store s = Current;
			return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
		}

		public static void SetInt(string key, int value) { Set(Current.ints, key, value); }
		public static void SetFloat(string key, float value) { Set(Current.floats, key, value); }
		public static void SetString(string key, string value) { Set(Current.strings, key, value ?? ""); }

		// A key holds one value of one kind, so setting it drops a value of another kind.
		static void Set<T>(Dictionary<string, T> values, string key, T value)
		{
			Store s = Current;
			bool changed = !values.TryGetValue(key, out T old) || !EqualityComparer<T>.Default.Equals(old, value);
			if (values != (object)s.ints) changed |= s.ints.Remove(key);
			if (values != (object)s.floats) changed |= s.floats.Remove(key);
			if (values != (object)s.strings) changed |= s.strings.Remove(key);
			values[key] = value;
			// Every changed value is written to disk at once, whereas Unity writes only on Save or
			// on quit.
			if (changed) Save();
		}

		public static void Save()
		{
			Store s = Current;
			Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
			string temp = loadedPath + ".tmp";
			File.WriteAllText(temp, JsonSerializer.Serialize(s, options));
			File.Move(temp, loadedPath, true);
		}
	}
}
