/*
 * Plays the older party battle scene to its end, with a game server started only where one is
 * needed. The first test holes each called number on the card until the result and checks the
 * rank, the coin payout, the counters and one history posted to the server. The second test checks
 * that a wrong cell is only a miss, and that a free item bought with diamonds opens any cell once.
 */
using System;
using Player;
using Xunit;

namespace Bingo.Tests
{
	public class OldPartyTest : GameTest
	{
		/// <summary>
		/// Set only by the first test; the second plays without a server, so Dispose checks for
		/// null.
		/// </summary>
		GameServer server;

		public override void Dispose()
		{
			base.Dispose();
			if (server != null) server.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		}

		static int Coin(int rank)
		{
			// Index 0 also maps to Coin8, so a rank indexes the array directly: rank 1 gives
			// PartyBattleGetCoin1 and rank 8 gives PartyBattleGetCoin8.
			return new[] { DiamondShop.PartyBattleGetCoin8, DiamondShop.PartyBattleGetCoin1, DiamondShop.PartyBattleGetCoin2, DiamondShop.PartyBattleGetCoin3, DiamondShop.PartyBattleGetCoin4,
				DiamondShop.PartyBattleGetCoin5, DiamondShop.PartyBattleGetCoin6, DiamondShop.PartyBattleGetCoin7, DiamondShop.PartyBattleGetCoin8 }[rank];
		}

		[Fact]
		public void OpeningEachBallPlaysToTheResultAndPaysCoinsByRank()
		{
			server = GameServer.Start(null);
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
			Boot();
			Game.Load("Party");
			var party = Game.Get<PartyBattleModeManager>("PartyBattleModeManager");
			var card = party.blockManager.bingoCard;
			// At most 6000 rounds. Each round holes the cell bearing the current ball if the card
			// has it open; otherwise it lets a frame pass.
			for (int frame = 0; frame < 30 * 200 && !party.resultFlag; frame++)
			{
				int index = card.IndexOf(party.blockManager.num);
				if (index >= 0 && !card.holes[index]) Game.Send("PartyBattleBlockManager", "Hole", index.ToString());
				else Game.Wait(0f);
			}
			Assert.True(party.resultFlag);
			Assert.InRange(card.ranking, 1, 8);
			// A bingo counts only with no miss and at a rank no greater than currentBingoNumber.
			Assert.Equal(card.bingoFlag, !card.missFlag && card.ranking <= party.currentBingoNumber);
			// The coins equal exactly the payout for the rank reached.
			Assert.Equal(Coin(card.ranking), SaveData.instance.data.coinNum);
			Assert.Equal(1, SaveData.instance.data.my_PartyCount);
			Assert.Equal(card.ranking, SaveData.instance.data.my_PartyRankingCount);
			Game.Wait(0.5f);
			Assert.NotNull(Game.Find("PartyResultWindow/backButton"));
			Assert.Equal(1, server.HistoryCount(Global.deviceId, "history/insertUserAction_2"));
			Assert.Equal(0, UnityEngine.EngineHost.exceptionCount);
		}

		[Fact]
		public void AWrongCellIsAMissAndABoughtFreeItemOpensAnyCell()
		{
			Boot();
			SaveData.instance.data.diamondPoint = 7;
			Game.Load("Party");
			Game.Wait(3.5f);
			var party = Game.Get<PartyBattleModeManager>("PartyBattleModeManager");
			var card = party.blockManager.bingoCard;
			// The first cell whose number is neither 0 nor the current ball is a wrong tap.
			int wrong = Array.FindIndex(card.numbers, n => n != 0 && n != party.blockManager.num);
			Game.Send("PartyBattleBlockManager", "Hole", wrong.ToString());
			Assert.False(card.holes[wrong]);
			Assert.NotNull(Game.Find("missWindow/window"));
			Game.Wait(1.5f);
			Assert.Equal(PartyBattleModeManager.GameMode.Redy, PartyBattleModeManager.gameMode);

			// The free button stops the game while the item is offered. Buying spends all 7
			// diamonds and sets freeSkillFlag; the next hole on a wrong cell then succeeds and
			// clears the flag.
			Game.Tap("freeButton");
			Assert.Equal(PartyBattleModeManager.GameMode.Stop, PartyBattleModeManager.gameMode);
			Game.Tap("buyButton");
			Assert.Equal(0, SaveData.instance.data.diamondPoint);
			Assert.True(party.freeSkillFlag);
			Game.Wait(0.1f);
			Assert.Equal(PartyBattleModeManager.GameMode.Redy, PartyBattleModeManager.gameMode);
			wrong = Array.FindIndex(card.numbers, n => n != 0 && n != party.blockManager.num);
			Game.Send("PartyBattleBlockManager", "Hole", wrong.ToString());
			Assert.True(card.holes[wrong]);
			Assert.False(party.freeSkillFlag);
			Assert.Equal(1, party.freeSkillUseCount);
		}
	}
}
