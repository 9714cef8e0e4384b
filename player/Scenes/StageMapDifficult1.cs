// The host's part: the StageMapDifficult1 scene, the difficult world's map (loaded over StageSelect000).
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildStageMapDifficult1()
		{
			BuildStageMap("StageMapDifficult1", true);
		}
	}
}
