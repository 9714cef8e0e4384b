// The host's part: the map's collection shelf and scratch-card panels.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The collection and scratch panels under parent (the map), closed, with the buttons that
		/// open them (CollectionButton, ScratchButton) and their own closeButton.
		/// </summary>
		public static void BuildCollection(GameObject parent)
		{
			GameObject collectionPanel = Panel(parent, "CollectionPanel", "CollectionButton");
			var collection = Add<CollectionManager>(collectionPanel);
			collection.rackBase = Add<Rack>(Child(collectionPanel, "rackBase"));

			GameObject scratchPanel = Panel(parent, "ScratchPanel", "ScratchButton");
			var scratch = Add<ScratchManager>(scratchPanel);
			scratch.scratchBase = Add<ScratchObject>(Child(scratchPanel, "scratchBase"));
			scratch.scratchBase.manager = scratch;
		}

		/// <summary>
		/// A closed panel, the body of a window that button opens and the panel's closeButton closes;
		/// the managers fill themselves in OnEnable, each time the panel opens.
		/// </summary>
		static GameObject Panel(GameObject parent, string name, string button)
		{
			GameObject go = Child(parent, name + "Window");
			var window = Add<MessageWindow>(go);
			window.window = Hidden(go, name);
			Button(parent, button, go, "Open");
			Button(window.window, "closeButton", go, "Close");
			return window.window;
		}
	}
}
