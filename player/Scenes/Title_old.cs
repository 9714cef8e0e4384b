// The host's part: the Title_old scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildTitle_old()
		{
		}
	}
}
