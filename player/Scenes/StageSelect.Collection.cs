// The host's part: the map's collection shelf and scratch-card panels.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The collection and scratch panels under parent (the map), closed, with the buttons that
		/// open them (CollectionButton, ScratchButton).
		/// </summary>
		public static void BuildCollection(GameObject parent)
		{
			GameObject collectionPanel = Child(parent, "CollectionPanel");
			var collection = Add<CollectionManager>(collectionPanel);
			collection.rackBase = Add<Rack>(Child(collectionPanel, "rackBase"));
			collectionPanel.SetActive(false);

			GameObject scratchPanel = Child(parent, "ScratchPanel");
			var scratch = Add<ScratchManager>(scratchPanel);
			scratch.scratchBase = Add<ScratchObject>(Child(scratchPanel, "scratchBase"));
			scratch.scratchBase.manager = scratch;
			scratchPanel.SetActive(false);

			PanelButton(Child(parent, "CollectionButton"), collectionPanel);
			PanelButton(Child(parent, "ScratchButton"), scratchPanel);
		}

		static void PanelButton(GameObject go, GameObject panel)
		{
			// Opening is the panel's activation; the managers fill themselves in OnEnable.
			Message(go, panel, string.Empty).sendObjectActivate = true;
		}
	}
}
