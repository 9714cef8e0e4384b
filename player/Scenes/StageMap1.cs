// The host's part: the StageMap1 scene, the normal world's map (loaded over StageSelect000).
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		const int MapIconCount = 50;

		static void BuildStageMap1()
		{
			BuildStageMap("StageMap1", false);
		}

		/// <summary>
		/// A map page: the background, the camera that pans and zooms over it, and one icon a stage
		/// laid out in rows of five from the bottom up.
		/// </summary>
		static StageMapManager BuildStageMap(string name, bool difficult)
		{
			GameObject root = Root(name);
			var map = Add<StageMapManager>(root);
			Set(map, "difficult", difficult);

			map.backgroundLoader = Add<BackgroundLoader>(Child(root, "background"));
			map.backgroundLoader.background = Add<UISprite>(map.backgroundLoader.gameObject);
			map.backgroundLoader.transform.localScale = new Vector3(960, 2000, 1);

			map.touchMove = Add<TouchMove>(Child(root, "touchMove"));
			map.touchMove.camera = Add<Camera>(Child(root, "camera"));
			map.touchMove.background = map.backgroundLoader.gameObject;

			map.stageIconManager = Add<StageIconManager>(Child(root, "stageIconManager"));
			// The icons' manager is the map scene's (StageMapManager hands it on again at Start).
			var manager = EngineHost.Find("StageSelectManager", false).GetComponent<StageSelectManager>();
			for (int i = 0; i < MapIconCount; i++)
			{
				StageIcon icon = NewStageIcon(map.stageIconManager.gameObject, "StageIcon" + (i + 1), manager);
				icon.transform.localPosition = new Vector3(((i / 5) % 2 == 0 ? i % 5 - 2 : 2 - i % 5) * 160, -900 + (i / 5) * 180, 0);
				map.stageIconManager.stageIconList.Add(icon);
			}
			// A treasure on the map's fifth stage: diamonds for its first clear.
			StageIcon treasure = map.stageIconManager.stageIconList[4];
			treasure.treasureFlag = true;
			treasure.treasureCategory = BuyDiamondWindow.Category.Cash;
			treasure.treasureNum = 3;

			map.catIcon = Add<CatManager>(Child(root, "catIcon"));
			map.catIcon.catSprite = Add<UISprite>(map.catIcon.gameObject);
			map.finger = Add<UISprite>(Child(root, "finger"));
			map.finger.gameObject.SetActive(false);
			map.lastStageParticle = Add<ParticleSystem>(Child(root, "lastStageParticle"));
			map.lastStageParticle.gameObject.SetActive(false);
			return map;
		}

		static StageIcon NewStageIcon(GameObject parent, string name, StageSelectManager manager)
		{
			var icon = Add<StageIcon>(Child(parent, name));
			icon.stageSelectManager = manager;
			icon.sprite = Add<UISprite>(Child(icon.gameObject, "sprite"));
			icon.lockIcon = Add<UISprite>(Child(icon.gameObject, "lockIcon"));
			icon.lockIcon.spriteName = "stage_lock";
			icon.stageLabel = Add<UILabel>(Child(icon.gameObject, "stageLabel"));
			for (int s = 0; s < 3; s++) icon.starList.Add(Add<UISprite>(Child(icon.gameObject, "star" + (s + 1))));
			icon.rivalObj = Child(icon.gameObject, "rival");
			icon.avatarIcon = Add<UISprite>(Child(icon.rivalObj, "avatarIcon"));
			return icon;
		}
	}
}
