// The host's part: the NewPartyBattle scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildNewPartyBattle()
		{
		}
	}
}
