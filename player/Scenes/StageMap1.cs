// The host's part: the StageMap1 scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildStageMap1()
		{
		}
	}
}
