// The host's part: the Title_old scene (the older version's title).
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildTitle_old()
		{
			Add<AndroidBackButtonCustom>(Root("AndroidBackButton"));
			GameObject root = Root("ModeSelectManager");
			var title = Add<ModeSelectManager>(root);
			title.stageButton = Add<TouchMessage>(Child(root, "stageButton"));
			title.stageButton.nextSceneName = "StageSelect000";
			title.window = Add<MessageWindow>(Child(root, "window"));
		}
	}
}
