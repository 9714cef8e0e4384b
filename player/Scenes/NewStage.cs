// The host's part: the NewStage scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildNewStage()
		{
		}
	}
}
