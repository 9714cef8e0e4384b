using System;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Bingo.Tests
{
	/// <summary>The video buttons on the map and in the party battle, over the rewarded-video stand-in.</summary>
	public class RewardedVideoTest : ServerTest
	{
		public RewardedVideoTest()
		{
			Boot();
			Game.Wait(3f);
			Game.Load("StageSelect000");
			Game.Wait(1f);
		}

		public override void Dispose()
		{
			Advertisement.nextResult = ShowResult.Finished;
			NewStageModeManager.dailyMission = NewStageModeManager.dailyMissionRetry = false;
			base.Dispose();
		}

		static SaveData.Data Save { get { return SaveData.instance.data; } }

		GameServer.History[] Histories(string path)
		{
			return server.histories.Where(h => h.deviceId == Global.deviceId && h.path.EndsWith(path)).ToArray();
		}

		static bool IsOpen(string window) { return Game.Get<MessageWindow>(window).GetWindowActiveInHierarchy(); }

		void WatchHeartVideo()
		{
			Assert.True(Game.Tap("watchVideoButton"));
			Game.Wait(2f);
		}

		/// <summary>The server asks 3 videos a life: each adds an ad heart and its history, the third fills the meter and gives the life.</summary>
		[Fact]
		public void HeartVideosAddTheirHeartsAndTheFullMeterGivesALife()
		{
			Save.chancePoint = 3;
			Game.Wait(0.1f);
			Assert.True(Game.Tap("heartVideoButton"));
			WatchHeartVideo();
			Assert.Equal(1, Save.unityAdsHeartNum);
			GameServer.History h = Histories("history/insertUserAction").Single();
			Assert.Equal(new[] { "120", "3", "1", "3" }, new[] { h.fields["action_category"], h.fields["action_state01"], h.fields["action_state02"], h.fields["action_state03"] });
			Assert.Equal("2more videos.", Game.Get<UILabel>("restNumLabel").text);

			WatchHeartVideo();
			WatchHeartVideo();
			Game.Wait(3f);
			Assert.Equal(3, Histories("history/insertUserAction").Length);
			Assert.Equal(4, Save.chancePoint);
			Assert.Equal(0, Save.unityAdsHeartNum);
			Assert.True(IsOpen("getItemWindow"));
			Assert.False(IsOpen("infoWindow"));
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Theory]
		[InlineData(ShowResult.Skipped)]
		[InlineData(ShowResult.Failed)]
		public void AVideoNotWatchedToTheEndGivesNothing(ShowResult result)
		{
			Save.chancePoint = 3;
			Advertisement.nextResult = result;
			Game.Wait(0.1f);
			Game.Tap("heartVideoButton");
			WatchHeartVideo();
			Assert.Equal(0, Save.unityAdsHeartNum);
			Assert.Empty(Histories("history/insertUserAction"));

			// The reward it would have given is not kept for the next video either.
			Advertisement.nextResult = ShowResult.Finished;
			WatchHeartVideo();
			Assert.Equal(1, Save.unityAdsHeartNum);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		/// <summary>With lives full the map hides the heart video.</summary>
		[Fact]
		public void FullLivesHideTheHeartVideo()
		{
			Assert.Equal(5, Save.chancePoint);
			Assert.Null(Game.Find("heartVideoButton"));
			Save.chancePoint = 4;
			Game.Wait(0.1f);
			Assert.NotNull(Game.Find("heartVideoButton"));
		}

		/// <summary>The server's condition (1 stage play) shows the bonus video; watched, it is granted once and the button greys out.</summary>
		[Fact]
		public void BonusCoinVideoGrantsTheNextClearsBonusOnce()
		{
			Assert.Null(Game.Find("bonusUnityAds"));
			DiamondShop.VideoRewardBonusCount = 1;
			Game.Load("StageSelect000");
			Game.Wait(0.5f);
			Assert.Equal("10%", Game.Get<UnityAdsButtonBonusCoin>("bonusUnityAds").upPercent.text);

			Assert.True(Game.Tap("bonusUnityAds"));
			Game.Wait(2f);
			Assert.True(DiamondShop.VideoRewardBonus);
			Assert.Equal(0, DiamondShop.VideoRewardBonusCount);
			Assert.Equal("121", Histories("history/insertUserAction").Single().fields["action_category"]);
			Assert.NotNull(Game.Find("bonusUnityAds/okLabel"));
			Assert.False(Game.Get<BoxCollider>("bonusUnityAds").enabled);

			Game.Tap("bonusUnityAds");
			Game.Wait(2f);
			Assert.Single(Histories("history/insertUserAction"));
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		/// <summary>
		/// With the server's settings kept from the first day and two cleared stages, the next day's login bonus
		/// offers the daily mission; it costs no life, and when it is lost its video restarts it, again without one.
		/// </summary>
		[Fact]
		public void DailyMissionStartsFromTheLoginBonusAndItsVideoRestartsItWithoutALife()
		{
			Save.stageStars.AddRange(new[] { 3, 3 });
			server.Now = () => DateTime.Now.AddDays(1);
			Game.Load("StageSelect000");
			Game.Wait(2f);
			int lives = Save.chancePoint;
			Assert.True(Game.Tap("dailyMissionButton"));
			Game.Wait(3f);
			Assert.Equal("NewStage", Game.Scene);
			Assert.True(NewStageModeManager.dailyMission);
			Assert.Equal(lives, Save.chancePoint);

			for (int i = 0; i < 600 && NewStageModeManager.gameMode != NewStageModeManager.GameMode.End; i++) Game.Wait(0.5f);
			Assert.True(Game.Tap("continueCloseButton"));
			Game.Wait(5f);
			Assert.True(Game.Tap("dailyMissionRetryButton"));
			Game.Wait(3f);
			Assert.Equal("NewStage", Game.Scene);
			Assert.True(NewStageModeManager.dailyMissionRetry);
			Assert.Null(Game.Find("resultWindow"));
			Assert.Equal(lives, Save.chancePoint);
			Assert.Equal("126", Histories("history/insertUserAction").Single().fields["action_category"]);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		/// <summary>With the day's free play used, the video gives a free play and a 12-hour cool-down.</summary>
		[Fact]
		public void ChallengeVideoGivesAFreePlay()
		{
			PlayerPrefs.SetInt(ChallengeInfo.ChallengeDailyFreeKey, 0);
			Game.Send("ChallengeMenu", "Open");
			Assert.True(Game.Get<BoxCollider>("UnityAdsButtonChallenge").enabled);
			Assert.True(Game.Tap("UnityAdsButtonChallenge"));
			Game.Wait(2f);
			Assert.Equal(1, DiamondShop.VideoRewardChallenge);
			Assert.InRange(Save.challengeRewardTimer, 43190f, 43200f);
			Assert.False(Game.Get<BoxCollider>("UnityAdsButtonChallenge").enabled);
			Assert.Equal("122", Histories("history/insertUserAction").Single().fields["action_category"]);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		/// <summary>The party lobby's video gives the server's tickets and starts its cool-down.</summary>
		[Fact]
		public void TicketVideoGivesTheTicketsAndStartsTheCoolDown()
		{
			Game.Send("NewPartyBattleInfoManager", "Open");
			Assert.True(Game.Tap("UnityAdsButtonTicket"));
			Game.Wait(2f);
			Assert.Equal(NewPartyBattleInfoManager.rewardGetTicket, Save.ticket + Save.freeticket);
			Assert.True(NewPartyBattleInfoManager.rewardGetTicket > 0);
			Assert.InRange(Save.rewardTicketCoolTimer, NewPartyBattleInfoManager.rewardCoolTime - 10, NewPartyBattleInfoManager.rewardCoolTime);
			Assert.True(IsOpen("ticketGetWindow"));
			GameServer.History h = Histories("history/insertUserAction_2").Single(x => x.fields["action_category"] == "504");
			Assert.Equal("2", h.fields["action_state01"]);
			Assert.False(Game.Get<BoxCollider>("UnityAdsButtonTicket").enabled);
			Assert.NotNull(Game.Find("UnityAdsButtonTicket/timerObj"));
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void RankUpVideoGivesATicketAndHidesItself()
		{
			Game.Load("NewPartyBattle");
			Game.Get<MessageWindow>("rankUpWindow").Open();
			Assert.True(Game.Tap("UnityAdsButtonRankUpTicket"));
			Game.Wait(2f);
			Assert.Equal(1, Save.ticket);
			Assert.Null(Game.Find("UnityAdsButtonRankUpTicket"));
			Assert.True(IsOpen("rankUpTicketGetWindow"));
			Assert.Equal("4", Histories("history/insertUserAction_2").Single(x => x.fields["action_category"] == "504").fields["action_state01"]);
		}
	}
}
