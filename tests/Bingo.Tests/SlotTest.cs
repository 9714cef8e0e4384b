/*
 * Plays the slot scene and checks that each spin takes the bet and adds the win that Pay computes
 * from the stopped reels. Credits live in SaveData2's point2, and the bet is capped at three. The
 * other cases cover a max-bet spin with two credits and the no-credit window, which stays until
 * credits are given back.
 */
using Player;
using UnityEngine;
using Xunit;

namespace Bingo.Tests
{
	public class SlotTest : GameTest
	{
		// GameSystem's pay table for bet 1 (bet 2 and 3 pay two and three times as much).
		static int Pay(int l, int c, int r)
		{
			// Three equal numbers from 1 to 5 pay from the table, for example 2,2,2 pays 500. Any
			// other mix of 3, 4 and 5 pays 5, such as 3,5,4. Otherwise each 6 counts: 6,1,6 pays 5
			// and 6,6,6 pays 10.
			if (l == c && c == r && l <= 5) return new[] { 0, 5000, 500, 40, 25, 10 }[l];
			if (l >= 3 && l <= 5 && c >= 3 && c <= 5 && r >= 3 && r <= 5) return 5;
			int sixes = (l == 6 ? 1 : 0) + (c == 6 ? 1 : 0) + (r == 6 ? 1 : 0);
			return new[] { 0, 2, 5, 10 }[sixes];
		}

		[Fact]
		public void SpinsTakeTheBetAndAddTheJudgedWin()
		{
			Boot();
			Game.Load("Slot");
			Random.InitState(7);
			var game = Game.Get<GameSystem>("GameSystem");
			int wins = 0;
			for (int spin = 0; spin < 20; spin++)
			{
				int before = SaveData2.instance.data.point2;
				// Four bet taps take only 3 credits, so the bet stops at three.
				for (int i = 0; i < 4; i++) Game.Tap("betButton");
				Assert.Equal(before - 3, SaveData2.instance.data.point2);
				Game.Tap("spinButton");
				// Steps single frames, up to 180, until a win starts counting. A spin with no win
				// reaches the limit.
				for (int frame = 0; frame < 180 && game.pay <= 0f; frame++) Game.Wait(0f);
				// A bet tapped while a win counts up changes nothing.
				if (game.pay > 0f) Game.Tap("betButton");
				Game.Wait(3f);
				Assert.Equal(ReelLeft.Mode.Stop, game.reelLeft.mode);
				Assert.Equal(ReelCenter.Mode.Stop, game.reelCenter.mode);
				Assert.Equal(ReelRight.Mode.Stop, game.reelRight.mode);
				// The bet is 3, so the win is three times the bet-1 pay.
				int win = 3 * Pay(game.reelLeft.GetNumber(), game.reelCenter.GetNumber(), game.reelRight.GetNumber());
				Assert.Equal(before - 3 + win, SaveData2.instance.data.point2);
				Assert.Equal(SaveData2.instance.data.point2.ToString(), game.creditLabel.text);
				if (win > 0) wins++;
			}
			Assert.True(wins > 0);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void MaxBetSpinBetsTheLastCreditsAndSpins()
		{
			Boot();
			// With only two credits, max bet spins with a bet of 2 and leaves 0, so the result is
			// the win times two.
			SaveData2.instance.data.point2 = 2;
			Game.Load("Slot");
			var game = Game.Get<GameSystem>("GameSystem");
			Game.Tap("maxBetspinButton");
			Game.Wait(0.5f);
			Assert.Equal(0, SaveData2.instance.data.point2);
			Assert.True(game.spinFlg);
			Game.Wait(6f);
			int win = 2 * Pay(game.reelLeft.GetNumber(), game.reelCenter.GetNumber(), game.reelRight.GetNumber());
			Assert.Equal(win, SaveData2.instance.data.point2);
		}

		[Fact]
		public void BettingTheLastCreditShowsTheNoCreditScreen()
		{
			Boot();
			// Betting the last credit leaves 0 and opens the no-credit window at once.
			SaveData2.instance.data.point2 = 1;
			Game.Load("Slot");
			Assert.Null(Game.Find("noCoinWindow"));
			Game.Tap("betButton");
			Assert.Equal(0, SaveData2.instance.data.point2);
			Assert.NotNull(Game.Find("noCoinWindow"));
		}

		[Fact]
		public void WithoutCreditsTheTimerWaitsUntilCreditsComeBack()
		{
			Boot();
			SaveData2.instance.data.point2 = 0;
			Game.Load("Slot");
			Game.Tap("betButton");
			// With no credits the bet stays at 0. After three seconds the scene is still Slot and
			// the window is still open, and it closes once credits are given.
			Assert.Equal("0", Game.Get<GameSystem>("GameSystem").betLabel.text);
			Assert.NotNull(Game.Find("noCoinWindow"));
			Game.Wait(3f);
			Assert.Equal("Slot", Game.Scene);
			Assert.NotNull(Game.Find("noCoinWindow"));
			SaveData2.instance.data.point2 = 10;
			Game.Wait(3f);
			Assert.Null(Game.Find("noCoinWindow"));
			Assert.Equal("10", Game.Get<GameSystem>("GameSystem").creditLabel.text);
		}
	}
}
