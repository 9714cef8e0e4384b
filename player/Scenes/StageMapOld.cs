// The host's part: the StageMapOld scene, the older map that scrolls up and down (loaded over StageSelect000).
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		const int OldMapTemplateCount = 10;

		static void BuildStageMapOld()
		{
			GameObject root = Root("StageMapOld");
			var map = Add<StageMapManager>(root);
			// This map has no camera to pan: the scene leaves touchMove empty.
			map.touchMove = Empty<TouchMove>();
			map.oldDraggablePanel = Add<UIPanel>(Child(root, "oldDraggablePanel"));
			map.oldDragUpper = Child(map.oldDraggablePanel.gameObject, "oldDragUpper");
			map.stageIconManager = Add<StageIconManager>(Child(map.oldDraggablePanel.gameObject, "stageIconManager"));
			var manager = EngineHost.Find("StageSelectManager", false).GetComponent<StageSelectManager>();
			for (int i = 0; i < OldMapTemplateCount; i++)
			{
				StageIcon icon = NewStageIcon(map.stageIconManager.gameObject, "StageIcon" + (i + 1), manager);
				icon.transform.localPosition = new Vector3((i % 2 == 0 ? -1 : 1) * 120, -250 + i * 56, 0);
				map.stageIconManager.stageIconList.Add(icon);
			}
		}
	}
}
