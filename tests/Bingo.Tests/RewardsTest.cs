using System;
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Bingo.Tests
{
	/// <summary>The rewards on the map: login bonus, last period's rewards, roulettes, rival chests, beginner missions, gifts, notices.</summary>
	public class RewardsTest : ServerTest
	{
		/// <summary>
		/// A fixed morning time, so the results do not depend on the real clock and stay outside
		/// the Sunday 23:00 hour that ServerTest's clock works around.
		/// </summary>
		DateTime today = new DateTime(2024, 5, 7, 10, 0, 0);

		public RewardsTest()
		{
			// The lambda reads the field on each call, so a later change to today moves the
			// server's day. It is set before Boot, so the requests made while booting already see
			// this day.
			server.Now = () => today;
			Boot();
		}

		static SaveData.Data Save { get { return SaveData.instance.data; } }

		static bool IsOpen(string window) { return EngineHost.Find(window, false).GetComponent<MessageWindow>().GetWindowActiveInHierarchy(); }

		/// <summary>From the title (which loads the missions' rewards) onto the map.</summary>
		void EnterMap()
		{
			Game.Wait(1f);
			// Tapping the title object starts the move to the map, and three seconds of game time
			// let the map load and its server answers arrive.
			Game.Tap("TitleManager");
			Game.Wait(3f);
			Assert.Equal("StageSelect000", Game.Scene);
		}

		static void ReenterMap()
		{
			// Unlike EnterMap, this skips the title and reloads the map scene directly.
			Game.Load("StageSelect000");
			// The bonus window opens once the logo has faded in (a second).
			Game.Wait(2f);
		}

		[Fact]
		public void FirstMapEntryOfADayGrantsTheDaysItemAndASecondGrantsNothing()
		{
			int coins = Save.coinNum;
			EnterMap();
			Assert.True(IsOpen("loginBonusDialog"));
			Assert.Equal("You got Coin x100!", Game.Get<UILabel>("itemLabel").text);
			Assert.Equal(coins + 100, Save.coinNum);
			Assert.Equal(1, Save.totalLoginDay);
			Assert.True(RouletteManager.RouletteBonusFlag);

			// Same day, second entry: no dialog, and the coin and login-day counts stay where the
			// first entry left them.
			ReenterMap();
			Assert.False(IsOpen("loginBonusDialog"));
			Assert.Equal(coins + 100, Save.coinNum);
			Assert.Equal(1, Save.totalLoginDay);

			// The next day is the second day in a row: its item is a life.
			int lives = Save.chancePoint;
			today = today.AddDays(1);
			ReenterMap();
			Assert.True(IsOpen("loginBonusDialog"));
			Assert.Equal(2, Save.continueLoginTotal);
			Assert.Equal(lives + 1, Save.chancePoint);
			// A fresh boot reads the save again, so the count of 2 must have been kept by the game
			// and not only by the old objects.
			Game.Boot();
			Assert.Equal(2, SaveData.instance.data.totalLoginDay);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void LastWeeksGroupRewardIsGrantedOnce()
		{
			GameServer.Player p = server.GetPlayer(Global.deviceId);
			// WeekId(today) - 1 is last week's slot; 100000 points with an update a week back
			// gives the player last week's first rank.
			p.group[server.WeekId(today) - 1] = new GameServer.EventEntry() { point = 100000, updated = today.AddDays(-7) };
			int diamonds = Save.diamondPoint;
			int coins = Save.coinNum;
			EnterMap();
			Assert.True(IsOpen("periodRewardWindow"));
			Assert.Equal("Ranking:1", Game.Get<UILabel>("groupRankLabel").text);
			// Rank 1: 10 diamonds, 1000 coins and 3 tickets, besides the day's 100 coins.
			Assert.Equal(diamonds + 10, Save.diamondPoint);
			// The total is 1100: 1000 from the rank reward plus the 100 coins of the day's login
			// bonus.
			Assert.Equal(coins + 1100, Save.coinNum);
			Assert.Equal(3, Save.ticket + Save.freeticket);
			Assert.True(p.group[server.WeekId(today) - 1].rewarded);

			// On the next day the server's rewarded flag stops the window and the diamonds from
			// coming again.
			today = today.AddDays(1);
			ReenterMap();
			Assert.False(IsOpen("periodRewardWindow"));
			Assert.Equal(diamonds + 10, Save.diamondPoint);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		/// <summary>
		/// Turns a prize category into the save counter it raises; tickets count paid and free
		/// together. An unlisted category throws, so an unexpected prize fails the test instead of
		/// comparing zeros.
		/// </summary>
		static int Count(BuyDiamondWindow.Category category)
		{
			switch (category) {
				case BuyDiamondWindow.Category.Coin: return Save.coinNum;
				case BuyDiamondWindow.Category.Diamond: return Save.diamondPoint;
				case BuyDiamondWindow.Category.Hammer: return Save.hammerPoint;
				case BuyDiamondWindow.Category.Rainbow: return Save.rainbowPoint;
				case BuyDiamondWindow.Category.Bomb: return Save.bombPoint;
				case BuyDiamondWindow.Category.ticket: return Save.ticket + Save.freeticket;
			}
			throw new ArgumentException(category.ToString());
		}

		[Theory]
		[InlineData("roulette")]
		[InlineData("ticketRoulette")]
		public void RouletteSpinGrantsThePrizeItLandsOn(string roulette)
		{
			DiamondShop.RouletteVideoPercentage = 0;
			EnterMap();
			// Builds the manager's object name from the theory data: "roulette" gives
			// "RouletteManager" and "ticketRoulette" gives "TicketRouletteManager".
			var manager = Game.Get<RouletteManager>(char.ToUpper(roulette[0]) + roulette.Substring(1) + "Manager");
			Assert.True(Game.Tap(roulette + "Button"));
			Game.Wait(3f);
			Assert.True(manager.rouletteOkFlag);
			// Counts are taken per slot in categoryList order, so index targetNo later gives the
			// landed prize's count before the spin.
			var before = manager.categoryList.Select(c => Count(c.category)).ToList();
			int histories = server.HistoryCount(Global.deviceId, "history/insertUserAction_2");

			Assert.True(Game.Tap(roulette + "StartButton"));
			// Twenty seconds of game time let the wheel stop, after which rouletteFlag is false.
			Game.Wait(20f);
			Assert.False(manager.rouletteFlag);
			RouletteManager.Category prize = manager.categoryList[manager.targetNo];
			Assert.Equal(manager.prizeNo, manager.targetNo);
			Assert.Equal(before[manager.targetNo] + prize.itemNum, Count(prize.category));
			Assert.True(IsOpen(roulette + "GetItemWindow"));
			Assert.Equal("x" + prize.itemNum, Game.Get<UILabel>(roulette + "GetItemNum").text);
			// The spin is used up: its button leaves the map.
			Assert.Null(Game.Find(roulette + "Button"));
			// Only the ticket roulette adds an insertUserAction_2 history; the coin roulette
			// leaves the count unchanged.
			Assert.Equal(histories + (roulette == "ticketRoulette" ? 1 : 0), server.HistoryCount(Global.deviceId, "history/insertUserAction_2"));
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void ReceivedPresentIsGrantedOnceAndLeavesTheList()
		{
			EnterMap();
			GameServer.Player p = server.GetPlayer(Global.deviceId);
			Assert.True(Game.Tap("giftButton"));
			Assert.True(IsOpen("giftWindow"));
			var rows = Game.Find("giftPanel").GetComponentsInChildren<GiftIndex>().Where(r => r.gameObject.activeSelf).ToList();
			// The first visible row, present type 1, is the one the get button receives below and
			// is worth 500 coins.
			Assert.Equal(new[] { 1, 21 }, rows.Select(r => r.presentType));

			int coins = Save.coinNum;
			Assert.True(Game.Tap("getButton"));
			Game.Wait(0.2f);
			Assert.Equal(coins + 500, Save.coinNum);
			Assert.False(rows[0].gameObject.activeSelf);
			Assert.True(IsOpen("giftGetWindow"));
			Assert.Single(p.presents);
			Assert.Single(p.presentHistory);

			// The list loaded again holds only the other present; the history holds the received one.
			Assert.True(Game.Tap("recordTab"));
			Game.Wait(0.2f);
			Assert.True(Game.Tap("giftTab"));
			Game.Wait(0.2f);
			rows = Game.Find("giftPanel").GetComponentsInChildren<GiftIndex>().Where(r => r.gameObject.activeSelf).ToList();
			Assert.Equal(new[] { 21 }, rows.Select(r => r.presentType));

			// Received on another phone meanwhile: the server no longer holds it, so nothing is granted.
			p.presents.Clear();
			int diamonds = Save.diamondPoint;
			Assert.True(Game.Tap("getButton"));
			Game.Wait(0.2f);
			Assert.Equal(diamonds, Save.diamondPoint);
			Assert.False(rows[0].gameObject.activeSelf);
			Assert.Equal(coins + 500, Save.coinNum);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void TapOnAFinishedMissionGrantsItsRewardOnce()
		{
			// Two cleared stages finish the first beginner mission: state 1 means finished and not
			// yet claimed, and the tap turns it into 2.
			Save.stageStars.AddRange(new[] { 3, 2 });
			EnterMap();
			Assert.Equal(1, Save.begginer_mission1);
			Assert.True(IsOpen("missionWindow"));
			Assert.True(Game.Find("missionNotification") != null);
			Assert.Equal("Get", Game.Get<UILabel>("mission1/buttonobj/buttonLabel").text);

			int coins = Save.coinNum;
			Assert.True(Game.Tap("mission1"));
			Assert.Equal(coins + 500, Save.coinNum);
			Assert.Equal(2, Save.begginer_mission1);
			Assert.True(IsOpen("missionGetWindow"));
			Assert.Equal("x500", Game.Get<UILabel>("missionGetText").text);

			// Mission 3 (four stages) is not finished: its tap grants nothing.
			Game.Tap("mission1");
			Assert.True(Game.Tap("mission3"));
			Assert.Equal(coins + 500, Save.coinNum);
			Assert.Equal(0, Save.begginer_mission3);

			// Mission 2 (ten bingos) is in progress: its Go opens the battle window.
			Game.Send("missionWindow", "Open");
			Assert.True(Game.Tap("mission2"));
			Assert.True(IsOpen("battleWindow"));
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void RivalChestIsGrantedAfterTheVideo()
		{
			// The stand-in's rivals stand 2, 4 and 6 stages ahead of the server's stage: two cleared stages reach the first.
			Save.stageStars.AddRange(new[] { 3, 3 });
			EnterMap();
			Assert.True(Save.rivalChallengeTimer > 0);
			Assert.True(Game.Tap("rivalIcon"));
			Assert.Equal("You can earn", Game.Get<UILabel>("rival1/stageNum").text);
			// The second rival, four stages ahead, is not reached, so its row cannot be tapped.
			Assert.False(Game.Get<RivalIndex>("rival2").collider.enabled);

			int coins = Save.coinNum, diamonds = Save.diamondPoint;
			Assert.True(Game.Tap("rival1"));
			Assert.True(IsOpen("rivalConfirmationWindow"));
			Assert.Equal("x300", Game.Get<UILabel>("geItemNumLabel2").text);
			Assert.True(Game.Tap("rivalMovieButton"));
			Game.Wait(1f);
			Assert.Equal(coins + 300, Save.coinNum);
			Assert.Equal(diamonds + 1, Save.diamondPoint);
			Assert.True(IsOpen("rivalGetWindow"));
			Assert.Equal("This has already been earned", Game.Get<UILabel>("rival1/stageNum").text);
			// The got flag is read back from the stored rival list, so the claim is kept and not
			// only shown.
			Assert.True(LoginBonus.DeserializeRivalList<List<LoginBonus.LoginBonusFlag.RivalUser>>()[0].getFlag);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void StageSelectNoticeShowsOnce()
		{
			EnterMap();
			// The search includes inactive children, so the window is found even after it closes.
			MessageWindow big = Game.Get<InfomationManager>("infomanager").GetComponentsInChildren<MessageWindow>(true).First(w => w.name == "bigWindow");
			Assert.True(big.GetWindowActiveInHierarchy());
			Assert.Equal("News", big.titleLabel.text);
			big.Close();
			ReenterMap();
			Assert.False(big.GetWindowActiveInHierarchy());
		}
	}
}
