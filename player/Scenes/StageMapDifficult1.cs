// The host's part: the StageMapDifficult1 scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildStageMapDifficult1()
		{
		}
	}
}
