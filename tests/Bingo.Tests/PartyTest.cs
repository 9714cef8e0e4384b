/*
 * Drives the new party battle from the map's lobby: asking for a battle with one or two cards,
 * playing it to the result, and returning to the lobby. The constructor boots and opens the map
 * before every test. PlayTwoCards sets the tickets and clears the login bonus flag before asking
 * for a battle, and PlayToResult taps every called cell until the mode reaches Clear. The tests
 * compare the scored points, tickets and rewards with the server's player record, including
 * refusals that must cost nothing.
 */
using System;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Bingo.Tests
{
	public class PartyTest : ServerTest
	{
		public PartyTest()
		{
			Boot();
			Game.Wait(3f);
			Game.Load("StageSelect000");
			Game.Wait(1f);
		}

		static NewPartyBattleInfoManager Lobby { get { return Game.Get<NewPartyBattleInfoManager>("NewPartyBattleInfoManager"); } }

		// Taps every cell of the player's cards whose ball has been called, until the battle's result.
		static void PlayToResult()
		{
			var blocks = Game.Get<NewPartyBattleBlockManager>("NewPartyBattleBlockManager");
			// At most 400 rounds of half a second, ending early once the mode reaches Clear.
			for (int t = 0; t < 400 && NewPartyBattleModeManager.gameMode != NewPartyBattleModeManager.GameMode.Clear; t++)
			{
				// The called balls are the first pushNum entries of ary2. Each cell is tapped by
				// its parent's name and its own name.
				var called = blocks.ary2.Take(blocks.pushNum).ToList();
				foreach (NewPartyBattleBlock cell in blocks.GetComponentsInChildren<NewPartyBattleBlock>())
					if (!cell.hole && called.Contains(cell.BlockNum)) Game.Tap(cell.transform.parent.name + "/" + cell.name);
				Game.Wait(0.5f);
			}
			Game.Wait(2f);
		}

		// With the given tickets and no free play of the day, asks for a party with two cards.
		static void PlayTwoCards(int tickets)
		{
			SaveData.instance.data.ticket = tickets;
			NewPartyBattleInfoManager.ticketLoginBonusFlag = 0;
			Game.Send("NewPartyBattleInfoManager", "OpenCardSelect");
			Game.Send("NewPartyBattleInfoManager", "PlayBattle", "2");
			Game.Wait(7f);
		}

		[Fact]
		public void BattleSendsTheRankPointsAndTheLobbyShowsThem()
		{
			// The map's daily login bonus: the first party of the day is free and earns the day's tickets.
			NewPartyBattleInfoManager.ticketLoginBonusFlag = 1;
			Assert.Equal("0pt", Lobby.currentScoreLabel.text);
			Game.Send("NewPartyBattleInfoManager", "Open");
			Game.Send("NewPartyBattleInfoManager", "OpenCardSelect");
			Game.Send("NewPartyBattleInfoManager", "PlayBattle", "1");
			Game.Wait(7f);
			Assert.Equal("NewPartyBattle", Game.Scene);
			// The free first party costs no ticket, so ticket and freeticket together stay 0.
			Assert.Equal(0, SaveData.instance.data.ticket + SaveData.instance.data.freeticket);

			PlayToResult();
			var mode = Game.Get<NewPartyBattleModeManager>("NewPartyBattleModeManager");
			var card = mode.blockManager.bingoCardList[0];
			Assert.True(card.bingoFlag || card.missFlag);
			// For a bingo at rank 1 to 4 the points are multiplied by 2.0, 1.5, 1.2 or 1.0; a miss
			// or a lower rank keeps them as they are. For example, 30 points at rank 2 give 45,
			// and the int cast drops any fraction.
			float[] magnification = { 2.0f, 1.5f, 1.2f, 1.0f };
			float m = card.bingoFlag && card.ranking <= 4 ? magnification[card.ranking - 1] : 1f;
			int expected = (int)(mode.point * m);
			Assert.True(expected > 0);
			Assert.Equal(expected, server.FindPlayer(Global.deviceId).partyScore);
			Assert.Equal(expected.ToString(), mode.getPointLabel.text);

			Game.Send("NewPartyBattleModeManager", "MoveStageSelect");
			Game.Wait(2f);
			Assert.Equal("StageSelect000", Game.Scene);
			// The map is loaded again so the lobby's label is read as a freshly loaded map shows
			// it.
			Game.Load("StageSelect000");
			Game.Wait(1f);
			Assert.Equal(expected + "pt", Lobby.currentScoreLabel.text);
			// Back from the battle the lobby opens by itself and gives the day's tickets (1 at rank 0),
			// and a first rank-up (20 points reach rank 1) adds 2.
			Assert.Equal(0, NewPartyBattleInfoManager.ticketLoginBonusFlag);
			Assert.Equal(1 + (expected >= 20 ? 2 : 0), SaveData.instance.data.freeticket);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void ThePartyEndsWhenAllThePlayersCardsHaveTheirBingo()
		{
			// Seeding Unity's random generator with 3 keeps the draws the same from run to run.
			UnityEngine.Random.InitState(3);
			PlayTwoCards(2);
			Assert.Equal("NewPartyBattle", Game.Scene);

			PlayToResult();
			var mode = Game.Get<NewPartyBattleModeManager>("NewPartyBattleModeManager");
			Assert.All(mode.blockManager.bingoCardList, card => Assert.True(card.bingoFlag));
			// The rivals are still playing and balls are left.
			Assert.True(mode.currentBingoNumber < mode.totalBingoNumber);
			Assert.True(mode.zanki > 0);
		}

		[Fact]
		public void TooFewTicketsIsRefusedAndCostsNothing()
		{
			// Two cards need two tickets. With only one, the shop window opens in place of
			// matching and the ticket is kept.
			PlayTwoCards(1);
			Assert.Equal("StageSelect000", Game.Scene);
			Assert.True(Lobby.diamondshopWindow.openFlag);
			Assert.False(Lobby.matchingWindow.openFlag);
			Assert.Equal(1, SaveData.instance.data.ticket);
			Assert.Equal(0, SaveData.instance.data.freeticket);
		}

		[Fact]
		public void AFailedMatchingCostsNothingAndCanBeTriedAgain()
		{
			// While the server is down, matching fails with ConnectionError and both tickets stay.
			// After serverUp the same request starts the battle and takes both tickets.
			Action serverUp = ServerDown();
			PlayTwoCards(2);
			Assert.Equal("StageSelect000", Game.Scene);
			Assert.Equal("ConnectionError", Lobby.errorLabel.text);
			Assert.Equal(2, SaveData.instance.data.ticket);
			serverUp();
			PlayTwoCards(2);
			Assert.Equal("NewPartyBattle", Game.Scene);
			Assert.Equal(0, SaveData.instance.data.ticket);
		}

		[Fact]
		public void LastWeeksRankRewardIsGivenOnce()
		{
			DateTime now = server.Now();
			var player = server.FindPlayer(Global.deviceId);
			player.partyRank = 8;
			player.party[server.WeekId(now)] = new GameServer.EventEntry() { point = 100 };
			// Rank 8 with 100 points is stored for the current week, and then the clock moves 7
			// days ahead, so that week's reward becomes last week's.
			server.Now = () => now.AddDays(7);
			int diamonds = SaveData.instance.data.diamondPoint;
			Game.Load("StageSelect000");
			Game.Wait(1f);
			Game.Send("NewPartyBattleInfoManager", "Open");
			Assert.True(Lobby.rewardWindow.openFlag);
			// Rank 8's reward shows 3. Taking it adds 3 free tickets and 2 diamonds and sets the
			// server's partyReward to 0, so the next opening shows no window.
			Assert.Equal("3", Lobby.reward1Label.text);
			Game.Send("NewPartyBattleInfoManager", "GetReward");
			Game.Wait(0.5f);
			Assert.False(Lobby.rewardWindow.openFlag);
			Assert.Equal(3, SaveData.instance.data.freeticket);
			Assert.Equal(diamonds + 2, SaveData.instance.data.diamondPoint);
			Assert.Equal(0, player.partyReward);

			Game.Load("StageSelect000");
			Game.Wait(1f);
			Game.Send("NewPartyBattleInfoManager", "Open");
			Assert.False(Lobby.rewardWindow.openFlag);
			Assert.Equal(3, SaveData.instance.data.freeticket);
		}
	}
}
