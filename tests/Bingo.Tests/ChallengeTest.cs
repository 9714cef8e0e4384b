/*
 * Drives the challenge event through its menu: paying for a run or using the daily free play, the
 * roulette, retries, and a run played to its result. The constructor fixes the server clock on a
 * Wednesday. Start boots the game with a map that holds only the challenge menu. OpenMenu and
 * PlayAndSpin then run in that order before the roulette's Next starts the run. Play and Punchable
 * tap the card until the wanted number of sheets is cleared, and the tests read the score from the
 * labels, the save data and the server's weekly entries.
 */
using System;
using Player;
using UnityEngine;
using Xunit;

namespace Bingo.Tests
{
	public class ChallengeTest : ServerTest
	{
		public ChallengeTest()
		{
			// A Wednesday: the event is open (Sunday is the records day).
			server.Now = () => new DateTime(2024, 5, 15, 12, 0, 0);
		}

		/// <summary>
		/// The server's week number for its own clock. The player's challenge entries are stored
		/// under it, so tests use it both to seed them and to read them.
		/// </summary>
		int Week { get { return server.WeekId(server.Now()); } }

		// The map with its challenge menu only, one stage cleared.
		void Start(int coins)
		{
			Boot();
			// The map is replaced by a scene with only the challenge menu, so its labels and
			// windows can be found by name.
			EngineHost.RegisterScene("StageSelect000", () => Scenes.BuildChallengeMenu(new GameObject("StageSelectManager")));
			SaveData.instance.data.stageStars.Add(3);
			SaveData.instance.data.coinNum = coins;
		}

		static void OpenMenu()
		{
			Game.Load("StageSelect000");
			Game.Send("ChallengeMenu", "Open");
			Game.Wait(0.5f);
		}

		static void PlayAndSpin()
		{
			Game.Send("ChallengeInfo", "Play");
			Game.Send("ChallengeInfo", "CloseDialog");
			Game.Wait(2.5f);
		}

		static string Text(string name) { return Game.Get<UILabel>(name).text; }

		// Taps every cell the called balls allow until `sheets` sheets are cleared, then lets the
		// run's balls run out; the clock runs ten times as fast.
		static void Play(int sheets)
		{
			// Time runs ten times as fast, and the 30000 rounds bound the loop if the mode never
			// reaches End.
			Time.timeScale = 10f;
			var mode = Game.Get<ChallengeModeManager>("ChallengeModeManager");
			var card = Game.Get<ChallengeBlockManager>("ChallengeBlockManager");
			for (int i = 0; i < 30000 && ChallengeModeManager.gameMode != ChallengeModeManager.GameMode.End; i++)
			{
				bool tapped = false;
				// Cells are tapped only while fewer than the wanted sheets are cleared and the
				// mode is Ready. Otherwise the loop just waits, so the run's balls run out.
				if (mode.sheet < sheets && ChallengeModeManager.gameMode == ChallengeModeManager.GameMode.Ready)
				{
					foreach (ChallengeBlock b in card.blocks)
					{
						if (Punchable(b, card))
						{
							Game.Tap("ChallengeBlockManager/" + b.name);
							tapped = true;
							// One tap per round, because the card can change after a tap; the
							// search starts again next round.
							break;
						}
					}
				}
				if (!tapped) Game.Wait(0.1f);
			}
		}

		static bool Punchable(ChallengeBlock b, ChallengeBlockManager card)
		{
			// A number counts as called when it is among the first pushNum entries of ary2. With
			// pushNum 0, nothing counts.
			Func<int, bool> called = n => Array.IndexOf(card.ary2, n, 0, card.pushNum) >= 0;
			if (b.hole || b.type == ChallengeBlock.BlockType.AllShuffle) return false;
			if (b.type == ChallengeBlock.BlockType.Glass || b.type == ChallengeBlock.BlockType.Bomb) return true;
			if (b.type == ChallengeBlock.BlockType.Double)
				return called(b.BlockNum) && b.doubleholenum != 1 || called(b.BlockNum2) && b.doubleholenum != 2;
			return called(b.BlockNum);
		}

		[Fact]
		public void PaidRunsSheetsBecomeTheEventScoreInTheMenu()
		{
			Start(500);
			OpenMenu();
			// A paid run costs 200, so after Next the 500 coins drop to 300.
			Assert.Equal("x200", Text("coinLabel"));
			PlayAndSpin();
			Assert.True(Game.Find("ChallengeRoulette/button") != null);
			Game.Send("ChallengeRoulette", "Next");
			Game.Wait(2f);
			Assert.Equal("Challenge", Game.Scene);
			Assert.Equal(300, SaveData.instance.data.coinNum);

			// Clearing two sheets makes the score 2 in the result, in the menu after returning,
			// and in the server's entry for this week.
			Play(2);
			Game.Wait(0.5f);
			Assert.Equal("2", Text("resultSheetLabel"));
			Assert.EndsWith("th", Text("resultRankLabel"));
			Game.Send("ChallengeModeManager", "StageSelect");
			Game.Wait(2f);
			Assert.Equal("StageSelect000", Game.Scene);
			Assert.Equal("2", Text("userScore"));
			Assert.EndsWith("th", Text("userRank"));
			Assert.Equal(2, server.GetPlayer(Global.deviceId).challenge[Week].point);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void PlayWithoutCoinsOpensCoinWindowAndTakesNothing()
		{
			Start(150);
			OpenMenu();
			PlayAndSpin();
			// 150 coins is below the 200 price, so the coin window opens in place of the roulette
			// and nothing is taken.
			Assert.True(Game.Get<MessageWindow>("coinWindow").openFlag);
			Assert.Null(Game.Find("ChallengeRoulette/animator"));
			Assert.Equal(150, SaveData.instance.data.coinNum);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void DailyFreePlayTakesNoCoinsAndIsUsedUp()
		{
			Start(0);
			// The stored flag 1 marks a free play left. The run then costs nothing and sets the
			// flag to 0.
			PlayerPrefs.SetInt(ChallengeInfo.ChallengeDailyFreeKey, 1);
			OpenMenu();
			PlayAndSpin();
			Game.Send("ChallengeRoulette", "Next");
			Game.Wait(2f);
			Assert.Equal("Challenge", Game.Scene);
			Assert.Equal(0, SaveData.instance.data.coinNum);
			Assert.Equal(0, PlayerPrefs.GetInt(ChallengeInfo.ChallengeDailyFreeKey, 0));
		}

		[Fact]
		public void RetryKeepsBackThePriceOfThePaidRun()
		{
			Start(270);
			OpenMenu();
			PlayAndSpin();
			// From 270 coins the first retry costs 50, leaving 220. The second retry is refused
			// with the coin window, as the price of the paid run stays held back. Next then takes
			// 200, leaving 20.
			Game.Send("ChallengeRoulette", "Retry");
			Assert.Equal(220, SaveData.instance.data.coinNum);
			Game.Send("ChallengeRoulette", "Retry");
			Assert.True(Game.Get<MessageWindow>("coinWindow").openFlag);
			Game.Send("ChallengeRoulette", "Next");
			Game.Wait(2f);
			Assert.Equal(20, SaveData.instance.data.coinNum);
		}

		[Fact]
		public void LastWeeksTrophyIsGrantedOnce()
		{
			Start(0);
			// Last week's entry (30 points, 60 in value2) is not yet rewarded. Opening the menu
			// grants 3 small gold trophies and marks it rewarded, so the second opening grants
			// none.
			server.GetPlayer(Global.deviceId).challenge[Week - 1] = new GameServer.EventEntry() { point = 30, value2 = 60 };
			OpenMenu();
			Assert.Equal(3, SaveData.instance.data.my_ChallengeTrophyGoldSmall);
			Assert.True(server.GetPlayer(Global.deviceId).challenge[Week - 1].rewarded);
			OpenMenu();
			Assert.Equal(3, SaveData.instance.data.my_ChallengeTrophyGoldSmall);
		}

		[Fact]
		public void MilestonesReachedStartTheRunFurther()
		{
			Start(200);
			// The saved event is this week's, with count 10 and arrival 12. With these values the
			// run starts at sheet 9.
			SaveData.instance.data.challengeEventId = Week;
			SaveData.instance.data.challengeEventCount = 10;
			SaveData.instance.data.challengeEventArrival = 12;
			OpenMenu();
			PlayAndSpin();
			Game.Send("ChallengeRoulette", "Next");
			Game.Wait(3f);
			var mode = Game.Get<ChallengeModeManager>("ChallengeModeManager");
			Assert.Equal(9, mode.stageNumber);
			Assert.Equal("9", Text("sheetLabel"));
		}
	}
}
