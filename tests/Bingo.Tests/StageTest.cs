/*
 * Exercises the bingo stage scene end to end through a booted server test harness, checking game
 * mode, save data, coins and server records after scripted play. The constructor boots the harness
 * and seeds Unity's random generator before every test. StartStage must run first in each test
 * because it selects the world and stage, loads the scene and waits out the opening. PlayOut then
 * drives play until the mode leaves Ready and Bingo, and the tests read the shared static managers
 * and SaveData.instance to check the outcome.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Bingo.Tests
{
	public class StageTest : ServerTest
	{
		public StageTest()
		{
			Boot();
			// A fixed seed makes anything drawn from Unity's random generator repeat from run to
			// run.
			UnityEngine.Random.InitState(6);
		}

		/// <summary>
		/// Looked up by name on every access, so it always reflects the currently loaded scene.
		/// </summary>
		static NewStageModeManager Mode { get { return Game.Get<NewStageModeManager>("NewStageModeManager"); } }
		static NewBlockManager Blocks { get { return Mode.blockManager; } }

		/// <summary>Loads the stage as the map would leave it, then waits out the start window and the countdown.</summary>
		static void StartStage(WorldManager.Mode world, int stage)
		{
			WorldManager.SetWorld(world);
			WorldManager.SetStageNumber(stage);
			Game.Load("NewStage");
			// Set after Game.Load so the value lands on the freshly loaded scene's block manager.
			Blocks.pushTime = 1f;
			Game.Wait(5.5f);
		}

		/// <summary>
		/// Only Ready and Bingo count as playing, so any other mode, such as Miss, End, Clear or
		/// GameOver, stops the loops that test it.
		/// </summary>
		static bool Playing { get { return NewStageModeManager.gameMode == NewStageModeManager.GameMode.Ready || NewStageModeManager.gameMode == NewStageModeManager.GameMode.Bingo; } }

		/// <summary>Plays until the goals are met or the balls run out (the continue is declined), tapping each called ball's cell when tap is set.</summary>
		static void PlayOut(bool tap)
		{
			// Capped at 2000 passes; without taps each pass waits 0.5 seconds, so at most 1000
			// seconds of game time.
			for (int i = 0; i < 2000 && Playing; i++)
			{
				// The cell is found by the name "Block" plus the ball just called, and is null
				// when that number has no cell on this board.
				NewBlock cell = Game.Get<NewBlock>("Block" + Blocks.ballManager1.num);
				// Taps only while Ready and only on an unopened cell; every other pass just waits.
				if (tap && NewStageModeManager.gameMode == NewStageModeManager.GameMode.Ready && cell != null && !cell.hole) Game.Tap(cell.name);
				else Game.Wait(0.5f);
			}
			Game.Wait(0.5f);
			// End is the continue offer, and tapping its close button declines it so the stage can
			// settle on its result.
			if (NewStageModeManager.gameMode == NewStageModeManager.GameMode.End) Assert.True(Game.Tap("continueCloseButton"));
			Game.Wait(5f);
		}

		[Fact]
		public void CalledCellsClearTheStageAndTheMapOpensTheNext()
		{
			int coins = SaveData.instance.data.coinNum;
			Mst_Level next = SaveData.instance.nextLevel;
			StartStage(WorldManager.Mode.Normal, 1);
			Assert.Equal(1, Blocks.pushNum);
			PlayOut(true);

			Assert.Equal(NewStageModeManager.GameMode.Clear, NewStageModeManager.gameMode);
			int stars = SaveData.instance.data.stageStars.Single();
			Assert.InRange(stars, 1, 3);
			// Example: if next.star is 2 and the stage earned 3 stars, the level goes from 1 to 2.
			bool levelUp = stars >= next.star;
			Assert.Equal(levelUp ? 2 : 1, SaveData.instance.data.level);
			int levelCoins = levelUp && next.item_type == (int)ORMAccessMst.ItemType.Coin ? next.item_num : 0;
			// Coins grow by the stage reward for these stars plus the level reward, which counts
			// only on a level up whose item is coins.
			Assert.Equal(coins + SaveData.instance.GetStageCoinNum(1, stars) + levelCoins, SaveData.instance.data.coinNum);
			Assert.True(SaveData.instance.GetStageCoinNum(1, stars) > 0);
			Assert.Equal(2, WorldManager.GetStageNumber());
			Assert.Equal(1, server.HistoryCount(Global.deviceId, "history/insertUserAction2_2"));
			Assert.Equal(stars, server.GetPlayer(Global.deviceId).scores["c1"]);

			if (levelUp) Assert.True(Game.Tap("levelUpOkButton"));
			Game.Wait(1f);
			Assert.True(Game.Tap("retryButton"));
			Game.Wait(3f);
			Assert.Equal("StageSelect000", Game.Scene);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void BallsRunningOutWithoutAGoalLoseAndPayNothing()
		{
			int coins = SaveData.instance.data.coinNum;
			StartStage(WorldManager.Mode.Normal, 1);
			PlayOut(false);

			Assert.Equal(NewStageModeManager.GameMode.GameOver, NewStageModeManager.gameMode);
			Assert.Equal(0, Mode.score.currentValue);
			Assert.Empty(SaveData.instance.data.stageStars);
			Assert.Equal(coins, SaveData.instance.data.coinNum);
			Assert.Equal(1, WorldManager.GetStageNumber());
		}

		[Fact]
		public void ATapOnANumberNotCalledOpensNothing()
		{
			StartStage(WorldManager.Mode.Normal, 1);
			int[] called = Blocks.ary2.Take(Blocks.pushNum).ToArray();
			// Picks the first unopened cell whose number is not among the first pushNum entries of
			// ary2.
			NewBlock cell = Blocks.blocks.Cast<NewBlock>().First(b => !b.hole && !called.Contains(b.BlockNum));

			Game.Tap(cell.name);
			Assert.False(cell.hole);
			// A wrong tap leaves the cell closed and shows Miss; after two seconds play is back in
			// Ready.
			Assert.Equal(NewStageModeManager.GameMode.Miss, NewStageModeManager.gameMode);
			Game.Wait(2f);
			Assert.Equal(NewStageModeManager.GameMode.Ready, NewStageModeManager.gameMode);
			Assert.Equal(0, Mode.clearMath);
		}

		[Fact]
		public void ASkillBoughtForDiamondsIsUsedAndTheBallsGoOn()
		{
			SaveData.instance.data.diamondPoint = 100;
			StartStage(WorldManager.Mode.Normal, 1);
			Assert.True(Game.Tap("freeSkillButton"));
			Assert.True(Mode.buyItemWindow.openFlag);
			Assert.True(Game.Tap("buyButton"));
			Assert.Equal(100 - Mode.freePrice, SaveData.instance.data.diamondPoint);

			// The free skill opens a cell whose number was not called.
			int[] called = Blocks.ary2.Take(Blocks.pushNum).ToArray();
			NewBlock cell = Blocks.blocks.Cast<NewBlock>().First(b => !b.hole && !called.Contains(b.BlockNum));
			Game.Tap(cell.name);
			Assert.True(cell.hole);
			int pushed = Blocks.pushNum;
			Game.Wait(1.5f);
			// At least one more ball has been called within 1.5 seconds of the tap.
			Assert.True(Blocks.pushNum > pushed);
		}

		[Fact]
		public void TheTimeSkillEndsWithTheNextBallAndTheStageReachesItsResult()
		{
			SaveData.instance.data.bombPoint = 1;
			StartStage(WorldManager.Mode.Normal, 1);
			int pushed = Blocks.pushNum;
			Assert.True(Game.Tap("timeSkillButton"));
			Assert.True(Mode.timeSkillFlag);
			// Polls in 0.1 second steps for up to 10 seconds until the next ball is called.
			for (int i = 0; i < 100 && Blocks.pushNum == pushed; i++) Game.Wait(0.1f);
			Assert.Equal(pushed + 1, Blocks.pushNum);
			Assert.False(Mode.timeSkillFlag);

			PlayOut(false);
			Assert.Equal(NewStageModeManager.GameMode.GameOver, NewStageModeManager.gameMode);
		}

		[Fact]
		public void ADifficultStageReadsItsBoardAndGoals()
		{
			StartStage(WorldManager.Mode.Difficult, 1);
			string board = DifficultStageData.Get(0, StageData.DataOffset.Blocks);

			Assert.Equal(int.Parse(DifficultStageData.Get(0, StageData.DataOffset.TouchTotal)), Mode.maxball);
			Assert.Equal(NewStageModeManager.ClearTarget.ClearALL, Mode.star3Target);
			// The goal count equals the board characters that are '1' or uppercase, and each 'f'
			// gives one free cell that starts opened.
			Assert.Equal(board.Count(c => c == '1' || char.IsUpper(c)), Blocks.clearMathMax);
			Assert.Equal(board.Count(c => c == 'f'), Blocks.blocks.Cast<NewBlock>().Count(b => b.free && b.hole));
			Assert.Equal(NewBlock.BlockType.Double, Blocks.blocks[0, 2].type);

			// Stage 574 plays its own board and ball count too.
			StartStage(WorldManager.Mode.Difficult, 574);
			Assert.Equal(47, Mode.maxball);
			Assert.Equal(NewBlock.BlockType.Close, Blocks.blocks[0, 2].type);
		}

		[Fact]
		public void AContinueTicketAddsFiveBalls()
		{
			SaveData.instance.data.continuePoint = 1;
			StartStage(WorldManager.Mode.Normal, 1);
			// Waits without tapping until play stops, which leaves the continue offer open.
			for (int i = 0; i < 2000 && Playing; i++) Game.Wait(0.5f);
			Game.Wait(0.5f);

			int balls = Mode.maxball;
			Assert.True(Game.Tap("continueTicketButton"));
			Assert.Equal(0, SaveData.instance.data.continuePoint);
			// The ticket is spent, five balls are added and one more ball has already been called.
			Assert.Equal(balls + 5, Mode.maxball);
			Assert.Equal(4, Mode.zanki);
			Assert.Equal(balls + 1, Blocks.pushNum);
		}
	}
}
