// The host's part: the Slot scene (the older version's slot machine).
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds three separate roots. The machine's buttons send to the machine object itself,
		/// and maxBetButton and maxBetspinButton both send MaxBetSpin, so tapping either one runs
		/// the same method.
		/// </summary>
		static void BuildSlot()
		{
			Add<AndroidBackButtonCustom>(Root("AndroidBackButton"));
			GameObject root = Root("SlotModeManager");
			var slot = Add<SlotModeManager>(root);
			// A plain child, so the window object stays active at build, unlike the objects made
			// by Hidden.
			slot.noCoinWindow = Child(root, "noCoinWindow");
			Add<UpdateTimer2>(slot.noCoinWindow);

			GameObject machine = Root("GameSystem");
			var game = Add<GameSystem>(machine);
			game.rng1 = Add<Rng>(Child(machine, "rng1"));
			game.rng2 = Add<Rng>(Child(machine, "rng2"));
			game.rng3 = Add<Rng>(Child(machine, "rng3"));
			// Each reel gets its own component type on a child turned by Reel, so all three share
			// the same tilt.
			game.reelLeft = Add<ReelLeft>(Reel(machine, "ReelLeft"));
			game.reelCenter = Add<ReelCenter>(Reel(machine, "ReelCenter"));
			game.reelRight = Add<ReelRight>(Reel(machine, "ReelRight"));
			game.betButton = Button(machine, "betButton", machine, "Bet");
			game.maxBetButton = Button(machine, "maxBetButton", machine, "MaxBetSpin");
			game.spinButton = Button(machine, "spinButton", machine, "Spin");
			game.maxBetspinButton = Button(machine, "maxBetspinButton", machine, "MaxBetSpin");
		}

		// A reel lies on its side (z 90) and turns about its own up axis.
		static GameObject Reel(GameObject parent, string name)
		{
			GameObject reel = Child(parent, name);
			reel.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
			return reel;
		}
	}
}
