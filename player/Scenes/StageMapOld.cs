// The host's part: the StageMapOld scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildStageMapOld()
		{
		}
	}
}
