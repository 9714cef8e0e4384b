// The host's part: the stage map scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildStageSelect()
		{
			BuildDeviceChange(null);
			Add<AndroidBackButtonCustom>(Root("AndroidBackButton"));
		}
	}
}
