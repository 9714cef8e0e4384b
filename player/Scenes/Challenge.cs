// The host's part: the Challenge scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildChallenge()
		{
		}
	}
}
