/*
 * Drives the map's battle window into the Battle scene and plays rounds through the Game helper,
 * then checks coins, saved counts and the server's score for each outcome. EnterBattle sets the
 * coins and the rivals' pace only after the map has loaded, then taps through to Battle.
 * PlayToResult then taps every called number until the mode reaches Clear. The tests share the
 * static SaveData.instance and DiamondShop values, so each test sets what it needs after Boot.
 */
using Player;
using UnityEngine;
using Xunit;

namespace Bingo.Tests
{
	/// <summary>
	/// The server that ServerTest provides keeps the player's scores, which one test reads back
	/// under Global.deviceId.
	/// </summary>
	public class BattleTest : ServerTest
	{
		// The map's battle window: the cards are paid there, and the connect window's end loads Battle.
		// The rivals open a cell every bingoSecond / 10 seconds (set after the map has read the server's).
		// The coins are set once the map has given the day's login bonus.
		static void EnterBattle(int cards, int bingoSecond)
		{
			Game.Load("StageSelect000");
			Game.Wait(1f);
			SaveData.instance.data.coinNum = 500;
			// Both bounds get the same value, so the pace is fixed: 5000 gives a cell every 500
			// seconds, and 1 gives a cell every 0.1 seconds.
			DiamondShop.BingoSecondMIN = DiamondShop.BingoSecondMAX = bingoSecond;
			Game.Tap("battleButton");
			Game.Tap("battleCard" + cards);
			// This polls at most 100 times, 0.1 seconds apart, so ten seconds of game time pass
			// before the assert below fails.
			for (int i = 0; i < 100 && Game.Scene != "Battle"; i++) Game.Wait(0.1f);
			Assert.Equal("Battle", Game.Scene);
		}

		// Plays as a quick player: every called number on every card is tapped, and no continue is bought.
		static void PlayToResult()
		{
			var blocks = Game.Get<BattleBlockManager>("BattleBlockManager");
			var mode = Game.Get<BattleModeManager>("BattleModeManager");
			// This allows at most 400 passes of taps and half-second waits, 200 seconds of game
			// time, before the final assert fails.
			for (int i = 0; i < 400 && BattleModeManager.gameMode != BattleModeManager.GameMode.Clear; i++)
			{
				// Button names count cards from 1, while bingoCardList is indexed from 0, hence
				// card - 1.
				for (int card = 1; card <= blocks.bingoCardList.Count; card++)
				{
					Game.Tap("cardButton" + card);
					foreach (BattleBlock cell in blocks.bingoCardList[card - 1].GetComponentsInChildren<BattleBlock>())
					{
						// Cells with hole set are skipped, and only cells whose BlockNum is
						// already in countNumList are tapped.
						if (!cell.hole && blocks.countNumList.Contains(cell.BlockNum)) Game.Tap(cell.name);
					}
				}
				// Declining each time the window opens lets the round end instead of waiting on
				// the window.
				if (mode.continueWindow.openFlag) Game.Tap("continueNoButton");
				Game.Wait(0.5f);
			}
			Assert.Equal(BattleModeManager.GameMode.Clear, BattleModeManager.gameMode);
		}

		[Fact]
		public void BattlePlayedToEndPaysRankCoinsAndSavesThem()
		{
			Boot();
			// A fixed seed makes the calls and the cards the same on every run.
			UnityEngine.Random.InitState(7);
			// Slow rivals: the player's bingos come first.
			EnterBattle(2, 5000);
			// The two cards are paid on entering, so 500 - 2 × BingoCardPrice is left before any
			// win.
			int left = 500 - 2 * DiamondShop.BingoCardPrice;
			Assert.Equal(left, SaveData.instance.data.coinNum);
			// This is set once Battle is up, because the manager only exists after EnterBattle
			// returns.
			Game.Get<BattleBlockManager>("BattleBlockManager").pushTime = 0.5f;

			PlayToResult();
			Game.Wait(1f);

			var blocks = Game.Get<BattleBlockManager>("BattleBlockManager");
			int bingos = blocks.bingoCardList.FindAll(c => c.bingoFlag).Count;
			Assert.True(bingos > 0);
			// With slow rivals, no rival bingo comes before the player's, so each player's bingo
			// ranks within 1..bingos.
			Assert.All(blocks.bingoCardList.FindAll(c => c.bingoFlag), c => Assert.True(c.ranking <= bingos));
			// Each bingo pays BattleGetCoin1, so two bingos must show 2 × BattleGetCoin1 on the
			// label, added to the coins, and as the server's c3 score.
			int paid = bingos * DiamondShop.BattleGetCoin1;
			Assert.Equal(paid.ToString(), Game.Get<UILabel>("getCoinLabel").text);
			Assert.Equal(left + paid, SaveData.instance.data.coinNum);
			Assert.Equal(bingos, SaveData.instance.data.my_BattleBingoNum);
			Assert.Equal(paid, server.GetPlayer(Global.deviceId).scores["c3"]);
			Assert.Equal(0, EngineHost.exceptionCount);

			Assert.True(Game.Tap("retryButton"));
			Game.Wait(2f);
			Assert.Equal("StageSelect000", Game.Scene);
			Assert.True(Game.Get<StageSelectManager>("StageSelectManager").battleWindow.openFlag);

			// Restarting the game and reading the same values shows they were saved, not only held
			// in memory.
			Game.Boot();
			Game.Wait(0.2f);
			Assert.Equal(left + paid, SaveData.instance.data.coinNum);
			Assert.Equal(1, SaveData.instance.data.my_BattleNum);
			// my_BattleCardNum counts the two cards bought for the single battle.
			Assert.Equal(2, SaveData.instance.data.my_BattleCardNum);
		}

		[Fact]
		public void RoomReachingItsBingoLimitEndsTheRoundAndPaysNoCardWithoutBingo()
		{
			Boot();
			// Fast rivals: the room's bingos reach its limit during the countdown.
			EnterBattle(1, 1);
			int left = SaveData.instance.data.coinNum;

			// Five seconds untouched is enough for the rivals' bingos to reach totalBingoNumber.
			Game.Wait(5f);

			var mode = Game.Get<BattleModeManager>("BattleModeManager");
			Assert.Equal(BattleModeManager.GameMode.Clear, BattleModeManager.gameMode);
			Assert.True(mode.currentBingoNumber >= mode.totalBingoNumber);
			Assert.Equal("card_notbingo", mode.resultBingoCard1.spriteName);
			Assert.Equal("0", mode.getCoinLabel.text);
			// A card without bingo pays nothing, so the coins stay as they were after paying for
			// the card.
			Assert.Equal(left, SaveData.instance.data.coinNum);
		}
	

		[Fact]
		public void BallsRunningOutOfferTheContinueForTenDiamonds()
		{
			Boot();
			// Five diamonds is fewer than the ten a continue costs.
			SaveData.instance.data.diamondPoint = 5;
			EnterBattle(1, 5000);
			var mode = Game.Get<BattleModeManager>("BattleModeManager");
			var blocks = Game.Get<BattleBlockManager>("BattleBlockManager");
			// With two balls left and no taps, nine seconds push both (pushNum 2) and the mode
			// reaches End.
			mode.zanki = 2;

			Game.Wait(9f);
			Assert.Equal(BattleModeManager.GameMode.End, BattleModeManager.gameMode);
			Assert.True(mode.continueWindow.openFlag);
			Assert.Equal(2, blocks.pushNum);

			// Short of diamonds, Yes opens the diamond window and takes nothing, while zanki stays
			// 0.
			Game.Tap("continueYesButton");
			Assert.True(mode.diamondWindow.openFlag);
			Assert.Equal(5, SaveData.instance.data.diamondPoint);
			Assert.Equal(0, mode.zanki);

			Game.Tap("diamondCloseButton");
			SaveData.instance.data.diamondPoint = 10;
			// With exactly ten diamonds, the continue takes all ten and raises maxball to 65.
			Game.Tap("continueYesButton");
			Assert.Equal(0, SaveData.instance.data.diamondPoint);
			Assert.Equal(65, mode.maxball);
			Game.Wait(3f);
			Assert.Equal(BattleModeManager.GameMode.Redy, BattleModeManager.gameMode);
			Assert.True(blocks.pushNum > 2);
			// Five balls are gained: those still left plus those pushed since the continue. If
			// pushNum is 4, zanki must be 3.
			Assert.Equal(5, mode.zanki + blocks.pushNum - 2);
		}

		[Fact]
		public void BattleWithoutCoinsForTheCardsIsRefusedAndCostsNothing()
		{
			Boot();
			Game.Load("StageSelect000");
			Game.Wait(1f);
			// Coins one short of two cards.
			int coins = 2 * DiamondShop.BingoCardPrice - 1;
			SaveData.instance.data.coinNum = coins;
			Game.Tap("battleButton");
			Game.Tap("battleCard2");
			// Ten seconds cover the wait EnterBattle allows, so staying on the map means the
			// battle was refused.
			Game.Wait(10f);
			Assert.Equal("StageSelect000", Game.Scene);
			Assert.Equal(coins, SaveData.instance.data.coinNum);
			Assert.Equal(0, EngineHost.exceptionCount);
		}
	}
}
