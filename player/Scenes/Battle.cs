// The host's part: the Battle scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildBattle()
		{
		}
	}
}
