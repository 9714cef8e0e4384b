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

		/// <summary>A MessageWindow on a new child, with its body as a child named "window".</summary>
		static MessageWindow Window(GameObject parent, string name)
		{
			var window = Add<MessageWindow>(Child(parent, name));
			window.window = Child(window.gameObject, "window");
			return window;
		}
	}
}
