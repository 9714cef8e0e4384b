// The host's part: one builder a scene, creating its root objects as the scene file would.
using System.Linq;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		public const string Boot = "Boot";

		public static void RegisterAll()
		{
			EngineHost.RegisterScene(Boot, BuildBoot);
			EngineHost.RegisterScene("Title", BuildTitle);
			EngineHost.RegisterScene("StageSelect000", BuildStageSelect);
			EngineHost.RegisterScene("StageMap1", BuildStageMap1);
			EngineHost.RegisterScene("StageMapDifficult1", BuildStageMapDifficult1);
			EngineHost.RegisterScene("StageMapOld", BuildStageMapOld);
			EngineHost.RegisterScene("NewStage", BuildNewStage);
			EngineHost.RegisterScene("Battle", BuildBattle);
			EngineHost.RegisterScene("NewPartyBattle", BuildNewPartyBattle);
			EngineHost.RegisterScene("Challenge", BuildChallenge);
			EngineHost.RegisterScene("Cage", BuildCage);
			EngineHost.RegisterScene("Title_old", BuildTitle_old);
			EngineHost.RegisterScene("Stage", BuildStage);
			EngineHost.RegisterScene("Slot", BuildSlot);
			EngineHost.RegisterScene("Party", BuildParty);
		}

		static GameObject Root(string name) { return new GameObject(name); }

		static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

		/// <summary>A component the scene already holds, active or not.</summary>
		static T InScene<T>() where T : Component
		{
			return EngineHost.AllObjects().Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
		}

		/// <summary>A MessageWindow on go, with its body as a child named "window".</summary>
		static MessageWindow Window(GameObject go)
		{
			GameObject body = Child(go, "window");
			var window = Add<MessageWindow>(go);
			window.window = body;
			return window;
		}

		/// <summary>A MessageWindow on a new child named name; its closing sends method to target when one is given.</summary>
		static MessageWindow Window(GameObject parent, string name, GameObject target = null, string method = null)
		{
			MessageWindow window = Window(Child(parent, name));
			if (target != null) window.closeFinishMethodList.Add(Call(target, method));
			return window;
		}

		/// <summary>A MessageWindow on a new child whose body starts hidden.</summary>
		static MessageWindow ClosedWindow(GameObject parent, string name)
		{
			MessageWindow window = Window(parent, name);
			window.window.SetActive(false);
			return window;
		}

		static CallMethod Call(GameObject target, string method)
		{
			return new CallMethod() { sendObject = target, methodName = method };
		}

		/// <summary>A button wired to send method (with arg) to target when tapped.</summary>
		static TouchMessage Message(GameObject button, GameObject target, string method, string arg = null)
		{
			return Send(Add<TouchMessage>(button), target, method, arg);
		}

		/// <summary>One more message the button sends when tapped.</summary>
		static TouchMessage Send(TouchMessage message, GameObject target, string method, string arg = null)
		{
			message.sendObjects.Add(new TouchMessage.SendObject { sendObject = target, methodName = method, stringParam = arg });
			return message;
		}

		/// <summary>A new child named name, a button that sends method (with arg) to target.</summary>
		static GameObject Button(GameObject parent, string name, GameObject target, string method, string arg = null)
		{
			GameObject button = Child(parent, name);
			Message(button, target, method, arg);
			return button;
		}

		static GameObject Hidden(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			go.SetActive(false);
			return go;
		}

		/// <summary>
		/// References that the scene file leaves empty unless the builder sets them. The engine stand-in
		/// fills every empty reference after the builder, so the objects it made for these are removed
		/// again when the object wakes, before any Start.
		/// </summary>
		static void LeaveEmpty(Component target, params string[] fields)
		{
			var empty = Add<EmptyFields>(target.gameObject);
			empty.target = target;
			empty.fields = fields;
		}

		class EmptyFields : MonoBehaviour
		{
			internal Component target;
			internal string[] fields;

			void Awake()
			{
				foreach (string name in fields)
				{
					var field = target.GetType().GetField(name);
					var value = field.GetValue(target) as Component;
					if (value == null || value.transform.parent != target.transform) continue;
					DestroyImmediate(value.gameObject);
					field.SetValue(target, null);
				}
			}
		}

		/// <summary>Sets a private [SerializeField] field (its own or a base class's), as the scene file does.</summary>
		static void Set(object component, string field, object value)
		{
			System.Type t = component.GetType();
			System.Reflection.FieldInfo f = null;
			for (; f == null && t != null; t = t.BaseType) f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
			f.SetValue(component, value);
		}
	}
}
