using System;
using Player;
using UnityEngine;
using Xunit;

namespace Bingo.Tests
{
	public class ChallengeTest : GameTest
	{
		readonly GameServer server;

		public ChallengeTest()
		{
			server = GameServer.Start(null);
			// A Wednesday: the event is open (Sunday is the records day).
			server.Now = () => new DateTime(2024, 5, 15, 12, 0, 0);
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
		}

		public override void Dispose()
		{
			base.Dispose();
			server.Stop();
		}

		// The map with its challenge menu only, one stage cleared, the menu opened.
		void OpenMenu(int coins)
		{
			Boot();
			EngineHost.RegisterScene("StageSelect000", () => Scenes.BuildChallengeMenu(new GameObject("StageSelectManager")));
			SaveData.instance.data.stageStars.Add(3);
			SaveData.instance.data.coinNum = coins;
			Game.Load("StageSelect000");
			Game.Send("ChallengeMenu", "Open");
			Game.Wait(0.5f);
		}

		static string Text(string name) { return Game.Get<UILabel>(name).text; }

		// Taps every cell the called balls allow until `sheets` sheets are cleared, then lets the
		// run's balls run out; the clock runs ten times as fast.
		static void Play(int sheets)
		{
			Time.timeScale = 10f;
			var mode = Game.Get<ChallengeModeManager>("ChallengeModeManager");
			var card = Game.Get<ChallengeBlockManager>("ChallengeBlockManager");
			for (int i = 0; i < 30000 && ChallengeModeManager.gameMode != ChallengeModeManager.GameMode.End; i++)
			{
				bool tapped = false;
				if (mode.sheet < sheets && ChallengeModeManager.gameMode == ChallengeModeManager.GameMode.Ready)
				{
					foreach (ChallengeBlock b in card.blocks)
					{
						if (Punchable(b, card))
						{
							Game.Tap("ChallengeBlockManager/" + b.name);
							tapped = true;
							break;
						}
					}
				}
				if (!tapped) Game.Wait(0.1f);
			}
		}

		static bool Punchable(ChallengeBlock b, ChallengeBlockManager card)
		{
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
			OpenMenu(500);
			Assert.Equal("x200", Text("coinLabel"));
			Game.Send("ChallengeInfo", "Play");
			Game.Send("ChallengeInfo", "CloseDialog");
			Game.Wait(2.5f);
			Assert.True(Game.Find("ChallengeRoulette/button") != null);
			Game.Send("ChallengeRoulette", "Next");
			Game.Wait(2f);
			Assert.Equal("Challenge", Game.Scene);
			Assert.Equal(300, SaveData.instance.data.coinNum);

			Play(2);
			Game.Wait(0.5f);
			Assert.Equal("2", Text("resultSheetLabel"));
			Assert.EndsWith("th", Text("resultRankLabel"));
			Game.Send("ChallengeModeManager", "StageSelect");
			Game.Wait(2f);
			Assert.Equal("StageSelect000", Game.Scene);
			Assert.Equal("2", Text("userScore"));
			Assert.EndsWith("th", Text("userRank"));
			Assert.Equal(2, server.GetPlayer(Global.deviceId).challenge[server.WeekId(server.Now())].point);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void PlayWithoutCoinsOpensCoinWindowAndTakesNothing()
		{
			OpenMenu(150);
			Game.Send("ChallengeInfo", "Play");
			Game.Send("ChallengeInfo", "CloseDialog");
			Game.Wait(0.5f);
			Assert.True(Game.Get<MessageWindow>("coinWindow").openFlag);
			Assert.Null(Game.Find("ChallengeRoulette/animator"));
			Assert.Equal(150, SaveData.instance.data.coinNum);
		}
	}
}
