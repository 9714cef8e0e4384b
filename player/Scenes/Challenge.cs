// The host's part: the Challenge scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildChallenge()
		{
			var mode = Add<ChallengeModeManager>(Root("ChallengeModeManager"));
			var blocks = Add<ChallengeBlockManager>(Root("ChallengeBlockManager"));
			mode.blockManager = blocks;
			blocks.stageModeManager = mode;
			blocks.ballManager1 = Add<ChallengeBallManager>(Child(blocks.gameObject, "ballManager1"));
			// 25 blocks in row-major order, named Block plus row and column: y=1, x=2 gives
			// Block12 at (0, 60), and the grid spans -120 to 120 on both axes in steps of 60.
			for (int y = 0; y < 5; y++)
			{
				for (int x = 0; x < 5; x++)
				{
					var block = Add<ChallengeBlock>(Child(blocks.gameObject, "Block" + y + x));
					block.blockmanager = blocks;
					block.transform.localPosition = new Vector3(-120 + x * 60, 120 - y * 60, 0);
					blocks.blockList.Add(block);
				}
			}
		}
	}
}
