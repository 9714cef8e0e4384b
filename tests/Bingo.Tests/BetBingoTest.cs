/*
 * Plays the bet bingo of the Stage scene, whose points and bet limit live in SaveData2, checking
 * how a bet is raised, taken at Play and paid on a clear. Each test sets the points before or
 * while Stage is loaded, then taps the plus, minus and play buttons or the BlockManager until a
 * result.
 */
using Player;
using UnityEngine;
using Xunit;

namespace Bingo.Tests
{
	public class BetBingoTest : GameTest
	{
		[Fact]
		public void AClearPaysItsScoreTimesTheBet()
		{
			Boot();
			// A fixed seed makes the sequence of games the same on every run, so the loop reaches
			// a clear within its 300 tries.
			Random.InitState(3);
			bool cleared = false;
			for (int game = 0; game < 300 && !cleared; game++)
			{
				SaveData2.instance.data.point = 1000;
				Game.Load("Stage");
				Game.Tap("plusButton");
				Game.Tap("playButton");
				// After one plus tap the bet is 100, which Play takes: 1000 - 100 = 900.
				Assert.Equal(900, SaveData2.instance.data.point);
				var stage = Game.Get<StageModeManager>("StageModeManager");
				// This taps the BlockManager at most 200 times until the game reaches a result.
				for (int i = 0; i < 200 && !stage.resultFlag; i++) Game.Tap("BlockManager");
				Assert.True(stage.resultFlag);
				// When balls are left at the result, no cell may still have clearBlock set without
				// hole.
				Assert.Equal(0, stage.zanki == 0 ? 0 : CountLitClosed(stage));
				cleared = stage.gameMode == StageModeManager.GameMode.Clear;
				int lines = stage.score.currentValue / 25;
				// A clear pays score / 25 lines at the bet of 100 each. A score of 75 gives 3
				// lines, so 900 + 300 = 1200; any other end leaves 900.
				Assert.Equal(cleared ? 900 + lines * 100 : 900, SaveData2.instance.data.point);
				// The logo shown depends on the end: a clear shows clearLogo, resultflg shows
				// resultLogo, and otherwise gameOverLogo appears.
				Assert.NotNull(Game.Find(cleared ? "clearLogo" : stage.blockManager.resultflg ? "resultLogo" : "gameOverLogo"));
			}
			Assert.True(cleared);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		static int CountLitClosed(StageModeManager stage)
		{
			int n = 0;
			foreach (BlockManager.Cell cell in stage.blockManager.blocks) if (cell.clearBlock && !cell.hole) n++;
			return n;
		}

		[Fact]
		public void BetsGoInFiftiesUpToTheLimitAndThePoints()
		{
			Boot();
			SaveData2.instance.data.point = 170;
			SaveData2.instance.data.betLimit = 1000;
			Game.Load("Stage");
			for (int i = 0; i < 5; i++) Game.Tap("plusButton");
			var stage = Game.Get<StageModeManager>("StageModeManager");
			// With 170 points, five taps stop at 150, the highest fifty the points cover.
			Assert.Equal(150, stage.bet);
			SaveData2.instance.data.point = 1000;
			SaveData2.instance.data.betLimit = 200;
			for (int i = 0; i < 5; i++) Game.Tap("plusButton");
			// Now the limit of 200 caps the bet although 1000 points would allow more; one minus
			// tap brings it to 150, and Play takes that: 1000 - 150 = 850.
			Assert.Equal(200, stage.bet);
			Game.Tap("minusButton");
			Game.Tap("playButton");
			Assert.Equal(850, SaveData2.instance.data.point);
			Assert.Equal(40 + SaveData2.instance.data.addBall, stage.zanki);
		}

		[Fact]
		public void OutOfPointsTheTimerWaitsAndReturnsToStage()
		{
			Boot();
			SaveData2.instance.data.point = 0;
			Game.Load("Stage");
			// With no points, the timer is shown in place of the play button.
			Game.Wait(3f);
			Assert.NotNull(Game.Find("UpdateTimer"));
			Assert.Null(Game.Find("playButton"));
			SaveData2.instance.data.point = 100;
			Game.Wait(3f);
			// Once points exist, the scene stays Stage, the timer goes and Play comes back.
			Assert.Equal("Stage", Game.Scene);
			Assert.Null(Game.Find("UpdateTimer"));
			Assert.NotNull(Game.Find("playButton"));
		}
	}
}
