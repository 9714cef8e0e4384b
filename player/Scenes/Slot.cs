// The host's part: the Slot scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildSlot()
		{
		}
	}
}
