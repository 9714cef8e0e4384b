// The host's part: the Stage scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildStage()
		{
		}
	}
}
