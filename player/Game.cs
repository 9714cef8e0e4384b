// The host's part: what the engine's player does around the game's scripts (boot, frames, input, inspection).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static class Game
	{
		/// <summary>Builds the boot scene over a fresh engine state, as the game starts on a phone.</summary>
		public static void Boot()
		{
			Scenes.RegisterAll();
			EngineHost.Reset();
			Statics.Restore(typeof(MainManager).Assembly);
			Application.ResetDataPath();
			EngineHost.LoadNow(Scenes.Boot, false);
		}

		public static void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / EngineHost.FrameStep));
			for (int i = 0; i < frames && !EngineHost.quitRequested; i++) EngineHost.Frame();
		}

		public static string Scene { get { return Application.loadedLevelName; } }

		public static GameObject Find(string name) { return EngineHost.Find(name, true); }

		/// <summary>
		/// What NGUI does when an object is tapped: OnClick to that object, then a frame. An object
		/// whose collider is switched off can't be hit.
		/// </summary>
		public static bool Tap(string name)
		{
			GameObject go = Find(name);
			if (go == null) return false;
			Collider collider = go.GetComponent<Collider>();
			if (collider != null && !collider.enabled) return false;
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			EngineHost.ReleaseMouse();
			EngineHost.Frame();
			return true;
		}

		/// <summary>What a button or event trigger wired in a scene does: a named method on the object.</summary>
		public static bool Send(string name, string method, string arg = null)
		{
			GameObject go = Find(name);
			if (go == null) return false;
			go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
			EngineHost.Frame();
			return true;
		}

		/// <summary>The device's back key, held down for one frame.</summary>
		public static void Back()
		{
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Frame();
		}

		/// <summary>Starts in a scene, as the editor's Play button does for an open scene.</summary>
		public static void Load(string scene)
		{
			EngineHost.LoadNow(scene, false);
			EngineHost.Frame();
		}

		public static void Quit() { EngineHost.Quit(); }

		public static T Get<T>(string name) where T : Component
		{
			GameObject go = Find(name);
			return go == null ? null : go.GetComponent<T>();
		}

		public static bool Execute(string line, TextWriter output)
		{
			string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			switch (w[0])
			{
				case "wait":
					Wait(w.Length > 1 ? float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture) : 1f);
					output.WriteLine("scene " + Scene);
					break;
				case "tap":
					if (w.Length < 2 || !Tap(w[1])) output.WriteLine("no active object to tap: " + (w.Length > 1 ? w[1] : ""));
					break;
				case "send":
					if (w.Length < 3 || !Send(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null))
						output.WriteLine("no active object " + (w.Length > 1 ? w[1] : ""));
					break;
				case "show":
					output.Write(w.Length > 1 ? ShowObject(w[1]) : ShowScene());
					break;
				case "load":
					if (w.Length < 2 || !EngineHost.HasScene(w[1])) output.WriteLine("no scene " + (w.Length > 1 ? w[1] : ""));
					else Load(w[1]);
					break;
				case "back":
					Back();
					break;
				case "quit":
					return false;
				default:
					output.WriteLine("unknown command " + w[0]);
					break;
			}
			return !EngineHost.quitRequested;
		}

		/// <summary>The loaded scene and its active objects, with label texts and sprite names.</summary>
		public static string ShowScene()
		{
			var sb = new System.Text.StringBuilder();
			sb.AppendLine("scene " + Scene);
			foreach (GameObject root in EngineHost.Roots()) ShowTree(sb, root, 1);
			return sb.ToString();
		}

		static void ShowTree(System.Text.StringBuilder sb, GameObject go, int depth)
		{
			if (!go.activeInHierarchy) return;
			sb.Append(new string(' ', depth * 2)).Append(go.name);
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is Transform) continue;
				string detail = Value(c, "text") ?? Value(c, "spriteName");
				if (!string.IsNullOrEmpty(detail)) sb.Append(" [" + c.GetType().Name + " \"" + detail + "\"]");
			}
			sb.AppendLine();
			foreach (Transform child in go.transform) ShowTree(sb, child.gameObject, depth + 1);
		}

		static string Value(object o, string member)
		{
			Type t = o.GetType();
			PropertyInfo p = t.GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
			if (p != null && p.PropertyType == typeof(string)) return (string)p.GetValue(o);
			FieldInfo f = t.GetField(member, BindingFlags.Public | BindingFlags.Instance);
			return f != null && f.FieldType == typeof(string) ? (string)f.GetValue(o) : null;
		}

		/// <summary>One object with its components' public fields; plain data objects are opened one level.</summary>
		public static string ShowObject(string name)
		{
			GameObject go = EngineHost.Find(name, false);
			if (go == null) return "no object " + name + "\n";
			var sb = new System.Text.StringBuilder();
			sb.AppendLine(go.name + (go.activeInHierarchy ? "" : " (inactive)"));
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is Transform) continue;
				sb.AppendLine("  " + c.GetType().Name);
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					object v = f.GetValue(c);
					sb.AppendLine("    " + f.Name + " = " + Format(v));
					if (v != null && IsData(v.GetType()))
						foreach (FieldInfo g in v.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
							sb.AppendLine("      " + g.Name + " = " + Format(g.GetValue(v)));
				}
			}
			return sb.ToString();
		}

		static bool IsData(Type t)
		{
			return t.IsClass && t != typeof(string) && !typeof(UnityEngine.Object).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static string Format(object v)
		{
			if (v == null) return "null";
			if (v is UnityEngine.Object o) return o ? o.name : "null";
			if (v is string s) return "\"" + s + "\"";
			if (v is IEnumerable e && !(v is string))
			{
				var items = e.Cast<object>().ToList();
				return "[" + string.Join(", ", items.Take(30).Select(Format)) + (items.Count > 30 ? ", ... (" + items.Count + ")" : "") + "]";
			}
			if (v is IFormattable f) return f.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
			return IsData(v.GetType()) ? "{" + string.Join(", ", v.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(g => g.Name + "=" + Format(g.GetValue(v)))) + "}" : v.ToString();
		}
	}
}
