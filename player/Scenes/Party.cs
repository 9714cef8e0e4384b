// The host's part: the Party scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildParty()
		{
		}
	}
}
