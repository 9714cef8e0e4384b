// The host's part: the Cage scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildCage()
		{
		}
	}
}
