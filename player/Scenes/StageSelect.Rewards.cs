// The host's part: the rewards on the map (StageSelect000): login bonus, last period's rewards, roulettes, rival event, beginner missions, gifts.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The map's reward objects. Buttons as the scene wires them: loginBonusCloseButton, dailyMissionButton,
		/// rouletteButton / rouletteStartButton (the daily spin), ticketRouletteButton /
		/// ticketRouletteStartButton, rivalIcon, rival1-3, rivalMovieButton, missionButton, mission1-7,
		/// giftButton, giftTab, recordTab, and each row's getButton.
		/// </summary>
		static void BuildRewards(GameObject root)
		{
			// None of the six builders reads what another one here makes. RewardManager is made
			// inside BuildLoginBonus rather than by a builder of its own.
			BuildLoginBonus(root);
			// One builder makes both wheels, and only the name prefix and ticketFlag differ.
			// "roulette" gives RouletteManager with rouletteButton, rouletteBoard and so on, while
			// "ticketRoulette" gives TicketRouletteManager with ticketRouletteButton. The returned
			// manager is not kept here.
			BuildRoulette(root, "roulette", false);
			BuildRoulette(root, "ticketRoulette", true);
			BuildRivalEvent(root);
			BuildBegginerMissions(root);
			BuildGifts(root);
		}

		/// <summary>
		/// Seven days in day order. desList and desEnList below follow the same order, so index 3,
		/// Diamond1, pairs with "1 diamond".
		/// </summary>
		static readonly LoginBonus.Items[] bonusDays =
		{
			LoginBonus.Items.Coin1, LoginBonus.Items.Heart, LoginBonus.Items.Free, LoginBonus.Items.Diamond1,
			LoginBonus.Items.Search, LoginBonus.Items.Coin2, LoginBonus.Items.Diamond2,
		};

		/// <summary>
		/// Builds the login bonus dialog with its template day cell, then the RewardManager for
		/// last period's results, which it hands to the bonus through bonus.rewardManager at the
		/// end.
		/// </summary>
		static void BuildLoginBonus(GameObject root)
		{
			GameObject go = Child(root, "LoginBonus");
			var bonus = Add<LoginBonus>(go);
			bonus.loginBonusPanel = Child(go, "loginBonusPanel");
			bonus.loginBonusLogo = Add<UISprite>(Child(bonus.loginBonusPanel, "loginBonusLogo"));
			bonus.loginBonusLogo.spriteName = "login_bonus_tx";
			bonus.messageWindow = Window(bonus.loginBonusPanel, "loginBonusDialog");
			GameObject body = bonus.messageWindow.window;
			// Registers FinishClose on the LoginBonus object in the dialog's close-finish list, so
			// the bonus hears when its dialog has finished closing and not only that close was
			// pressed.
			bonus.messageWindow.closeFinishMethodList.Add(Call(go, "FinishClose"));
			// The lower-case "close" goes to the LoginBonus object itself, not to the dialog's
			// window.
			Message(Child(body, "loginBonusCloseButton"), go, "close");
			bonus.dispFilter = Child(go, "dispFilter");
			bonus.bonusParticle = Hidden(body, "bonusParticle");
			bonus.totalLabel = Add<UILabel>(Child(body, "totalLabel"));
			bonus.continueLabel = Add<UILabel>(Child(body, "continueLabel"));
			bonus.itemLabel = Add<UILabel>(Child(body, "itemLabel"));
			bonus.dailyChallengeObj = Hidden(body, "dailyChallengeObj");
			// DailyMissionPlay goes to root, the StageSelectManager's object, not to the bonus.
			Button(bonus.dailyChallengeObj, "dailyMissionButton", root, "DailyMissionPlay");
			bonus.itemPackManager = InScene<ItemPackManager>();

			// One row of days, the day's cell copied from bonusBase.
			bonus.items = new List<LoginBonus.Items>(bonusDays);
			// vipItems starts as its own copy of the same seven days, so changing one list leaves
			// the other list and bonusDays as they are.
			bonus.vipItems = new List<LoginBonus.Items>(bonusDays);
			bonus.bonusTotalY = 1;
			bonus.offsetPos = new Vector3(90, 0, 0);
			bonus.spriteScls = new List<Vector2>();
			// Ten 80 by 80 sizes, three more than the seven days listed.
			for (int i = 0; i < 10; i++) bonus.spriteScls.Add(new Vector2(80, 80));
			bonus.desList = new List<string> { "コイン100", "ライフ1", "ハンマー1", "ダイヤ1", "サーチ1", "コイン300", "ダイヤ3" };
			bonus.desEnList = new List<string> { "100 coins", "1 life", "1 hammer", "1 diamond", "1 search", "300 coins", "3 diamonds" };
			GameObject cell = Child(body, "bonusBase");
			var bonusBase = Add<LoginBonusBase>(cell);
			bonusBase.icon = Add<UISprite>(Child(cell, "icon"));
			Add<BreathMove>(bonusBase.icon.gameObject);
			bonusBase.frame = Add<UISprite>(Child(cell, "frame"));
			bonusBase.frame.spriteName = "login_bonus_frame_1";
			bonusBase.check = Add<UISprite>(Child(cell, "check"));
			bonusBase.check.spriteName = "check";
			bonusBase.filter = Add<UISprite>(Child(cell, "filter"));
			bonusBase.desLabel = Add<UILabel>(Child(cell, "desLabel"));
			bonus.bonusBase = bonusBase;

			// Last period's group and challenge results, opened from the login bonus.
			GameObject reward = Child(root, "RewardManager");
			// RewardManager hangs from root rather than from LoginBonus; the two meet only through
			// bonus.rewardManager.
			var rewardManager = Add<RewardManager>(reward);
			rewardManager.window = Window(reward, "periodRewardWindow");
			GameObject rewardBody = rewardManager.window.window;
			rewardManager.groupFilter = Child(rewardBody, "groupFilter");
			rewardManager.groupRankLabel = Add<UILabel>(Child(rewardBody, "groupRankLabel"));
			rewardManager.groupRewardList = new List<ItemContentsBase>();
			// Five group reward slots, groupReward1 to groupReward5 for i from 0 to 4, each with
			// its own sprite and count label, added to groupRewardList in that order.
			for (int i = 0; i < 5; i++) {
				var item = Add<ItemContentsBase>(Child(rewardBody, "groupReward" + (i + 1)));
				item.itemSprite = Add<UISprite>(Child(item.gameObject, "itemSprite"));
				item.itemNum = Add<UILabel>(Child(item.gameObject, "itemNum"));
				rewardManager.groupRewardList.Add(item);
			}
			rewardManager.challengeFilter = Child(rewardBody, "challengeFilter");
			rewardManager.challengeRankLabel = Add<UILabel>(Child(rewardBody, "challengeRankLabel"));
			rewardManager.challengeLabel = Add<UILabel>(Child(rewardBody, "challengeLabel"));
			rewardManager.challengeRewardIcon = Add<UISprite>(Child(rewardBody, "challengeRewardIcon"));
			rewardManager.getTrophyIcon = Add<UISprite>(Child(rewardBody, "getTrophyIcon"));
			rewardManager.getTrophyNum = Add<UILabel>(Child(rewardBody, "getTrophyNum"));
			// This close button sends Close to the RewardManager object, whereas most close
			// buttons in this file send it to their window's object.
			Message(Child(rewardBody, "rewardCloseButton"), reward, "Close");
			bonus.rewardManager = rewardManager;
		}

		/// <summary>A roulette: its button on the map opens the wheel (TouchStart), its start button spins it (CatStart).</summary>
		static RouletteManager BuildRoulette(GameObject root, string name, bool ticket)
		{
			// Capitalises only the first letter, so "ticketRoulette" becomes
			// "TicketRouletteManager". An empty name would throw here, at name[0].
			GameObject go = Child(root, char.ToUpper(name[0]) + name.Substring(1) + "Manager");
			var roulette = Add<RouletteManager>(go);
			roulette.ticketFlag = ticket;
			// The button and its label sit on root, on the map, while everything else is built
			// under the manager.
			roulette.rouletteButtonObject = Child(root, name + "Button");
			Message(roulette.rouletteButtonObject, go, "TouchStart");
			roulette.rouletteButtonLabel = Add<UILabel>(Child(roulette.rouletteButtonObject, name + "ButtonLabel"));

			// Both start hidden, and the wheel and everything built under it stay out of sight
			// until the window object is turned on.
			roulette.fillterPanelObject = Hidden(go, name + "Filter");
			roulette.activeFalseObject = Hidden(go, name + "Window");
			GameObject wheel = roulette.activeFalseObject;
			roulette.board = Child(wheel, name + "Board");
			roulette.finger = Add<UISprite>(Child(wheel, name + "Finger"));
			roulette.finger.spriteName = "roulette_finger";
			roulette.baloon = Child(wheel, name + "Baloon");
			roulette.baloonLabel = Add<UILabel>(Child(roulette.baloon, name + "BaloonLabel"));
			GameObject start = Child(wheel, name + "StartButton");
			roulette.startButtonCollider = Add<BoxCollider>(start);
			Message(start, go, "CatStart");
			// catIconSprite holds a CatManager, found two levels down, at
			// rouletteCat/rouletteCatIcon for the daily wheel.
			roulette.catIconSprite = Add<CatManager>(Child(Child(wheel, name + "Cat"), name + "CatIcon"));

			// The slice that CreateTarget copies once for each prize.
			var target = Add<RouletteTarget>(Child(roulette.board, name + "Target"));
			target.itemObject = Child(target.gameObject, "itemObject");
			target.itemSprite = Add<UISprite>(Child(target.itemObject, "itemSprite"));
			target.itemNum = Add<UILabel>(Child(target.itemObject, "itemNum"));
			// frameSprite sits beside itemObject, not inside it, so hiding itemObject leaves the
			// frame in place.
			target.frameSprite = Add<UISprite>(Child(target.gameObject, "frameSprite"));
			target.frameSprite.spriteName = "roulette_frame";
			roulette.targetBase = target;

			// The prize: its window's close shrinks the wheel away (EndAnime, then EndFinish).
			roulette.getItemWindow = Window(go, name + "GetItemWindow", go, "EndAnime");
			roulette.getItemSprite = Add<UISprite>(Child(roulette.getItemWindow.window, name + "GetItemSprite"));
			roulette.getItemNumLabel = Add<UILabel>(Child(roulette.getItemWindow.window, name + "GetItemNum"));
			// Close goes to the window object, not the manager, so the manager hears of it through
			// the window's close-finish EndAnime set just above.
			Message(Child(roulette.getItemWindow.window, name + "GetItemCloseButton"), roulette.getItemWindow.gameObject, "Close");

			// The daily prize's offer to double it by a video; closing it takes the prize as it is.
			roulette.getItemWindowfirst = Window(go, name + "VideoWindow");
			GameObject first = roulette.getItemWindowfirst.window;
			roulette.getItemWindowfirst.textMesh = Add<UILabel>(Child(first, name + "VideoText"));
			roulette.getItemSpritefirst = Add<UISprite>(Child(first, name + "VideoItemSprite"));
			roulette.getItemNumLabelfirst = Add<UILabel>(Child(first, name + "VideoItemNum"));
			roulette.countUpLabel = Add<AnimationCountUp>(Child(first, name + "CountUp"));
			// The count-up writes through getItemNumLabelfirst, so the count-up and the prize
			// number share one label, with frontString "x" and whole numbers.
			roulette.countUpLabel.label = roulette.getItemNumLabelfirst;
			roulette.countUpLabel.frontString = "x";
			roulette.countUpLabel.intFlag = true;
			roulette.video_Button = Child(first, name + "VideoButton");
			// The ads button is tied to this wheel's manager, so the ticket wheel's button gets
			// the ticket manager.
			Add<UnityAdsButtonRoulet>(roulette.video_Button).rouletteManager = roulette;
			roulette.close_Button = Child(first, name + "VideoCloseButton");
			// Send gives the TouchMessage that Message returns a second receiver. One tap on close
			// both closes the video window and sends EnterItem to this manager.
			Send(Message(roulette.close_Button, roulette.getItemWindowfirst.gameObject, "Close"), go, "EnterItem");
			return roulette;
		}

		static void BuildRivalEvent(GameObject root)
		{
			GameObject go = Child(root, "RivalEventManager");
			var rival = Add<RivalEventManager>(go);
			rival.rivalIcon = Child(root, "rivalIcon");
			// A tap on the rival icon goes to the manager, not straight to the list window, unlike
			// the mission button further down.
			Message(rival.rivalIcon, go, "OpenRivalList");
			rival.timer = Add<UILabel>(Child(rival.rivalIcon, "rivalTimer"));
			rival.noticeIcon = Child(rival.rivalIcon, "rivalNoticeIcon");

			rival.rivalListWindow = Window(go, "rivalListWindow");
			// Three slots, rival1 to rival3. Each tap sends OpenConfirmationWindow with the slot's
			// number as a string, so rival2 sends "2".
			var slots = new RivalIndex[3];
			for (int i = 0; i < 3; i++) {
				GameObject slot = Child(rival.rivalListWindow.window, "rival" + (i + 1));
				var index = Add<RivalIndex>(slot);
				index.stageNum = Add<UILabel>(Child(slot, "stageNum"));
				index.userName = Add<UILabel>(Child(slot, "userName"));
				index.buttonsprite = Add<UISprite>(Child(slot, "buttonsprite"));
				index.avatarsprite = Add<UISprite>(Child(slot, "avatarsprite"));
				// The collider sits on the slot itself, the same object that carries the tap
				// message.
				index.collider = Add<BoxCollider>(slot);
				Message(slot, go, "OpenConfirmationWindow", (i + 1).ToString());
				slots[i] = index;
			}
			// The three array entries fill the three fields in order; the array is only a local
			// helper.
			rival.rival_1Index = slots[0];
			rival.rival_2Index = slots[1];
			rival.rival_3Index = slots[2];

			// The chest's rewards, before (confirmation, with the video button) and after (get).
			rival.confirmationWindow = Window(go, "rivalConfirmationWindow");
			GameObject confirm = rival.confirmationWindow.window;
			rival.boxImage = Add<UISprite>(Child(confirm, "boxImage"));
			rival.geItemIcon1 = Add<UISprite>(Child(confirm, "geItemIcon1"));
			rival.geItemIcon2 = Add<UISprite>(Child(confirm, "geItemIcon2"));
			rival.geItemIcon3 = Add<UISprite>(Child(confirm, "geItemIcon3"));
			rival.geItemNumLabel1 = Add<UILabel>(Child(confirm, "geItemNumLabel1"));
			rival.geItemNumLabel2 = Add<UILabel>(Child(confirm, "geItemNumLabel2"));
			rival.geItemNumLabel3 = Add<UILabel>(Child(confirm, "geItemNumLabel3"));
			rival.movieButton = Child(confirm, "rivalMovieButton");
			// PlayVideo goes to the manager, while the no-movie button sends Close to the
			// confirmation window alone.
			Message(rival.movieButton, go, "PlayVideo");
			rival.noMovieButton = Child(confirm, "rivalNoMovieButton");
			Message(rival.noMovieButton, rival.confirmationWindow.gameObject, "Close");

			// The get window repeats the confirmation window's layout, with names suffixed by 2 or
			// _2, giving the manager a second set of chest, icons and counts.
			rival.getWindow = Window(go, "rivalGetWindow");
			GameObject got = rival.getWindow.window;
			rival.boxImage2 = Add<UISprite>(Child(got, "boxImage2"));
			rival.geItemIcon1_2 = Add<UISprite>(Child(got, "geItemIcon1_2"));
			rival.geItemIcon2_2 = Add<UISprite>(Child(got, "geItemIcon2_2"));
			rival.geItemIcon3_2 = Add<UISprite>(Child(got, "geItemIcon3_2"));
			rival.geItemNumLabel1_2 = Add<UILabel>(Child(got, "geItemNumLabel1_2"));
			rival.geItemNumLabel2_2 = Add<UILabel>(Child(got, "geItemNumLabel2_2"));
			rival.geItemNumLabel3_2 = Add<UILabel>(Child(got, "geItemNumLabel3_2"));
			Message(Child(got, "rivalGetCloseButton"), rival.getWindow.gameObject, "Close");
		}

		/// <summary>
		/// missionTexts is indexed by row, so missionTexts[0] goes to mission1 and missionTexts[6]
		/// to mission7. It needs at least seven entries or the loop below throws, and the empty
		/// entries leave those rows' text blank.
		/// </summary>
		static readonly string[] missionTexts = { "Clear 2 stages", "", "Clear 4 stages", "", "", "Log in on 2 days", "Finish every mission" };

		static void BuildBegginerMissions(GameObject root)
		{
			GameObject go = Child(root, "BegginerMissionManager");
			var missions = Add<BegginerMissionManager>(go);
			missions.missionButton = Child(root, "missionButton");
			missions.missionNotification = Child(missions.missionButton, "missionNotification");
			missions.missionWindow = Window(go, "missionWindow");
			// The mission button opens the window's object directly; nothing here sends that tap
			// to the manager.
			Message(missions.missionButton, missions.missionWindow.gameObject, "Open");
			Message(Child(missions.missionWindow.window, "missionCloseButton"), missions.missionWindow.gameObject, "Close");

			// The window that shows a collected reward.
			MessageWindow getWindow = Window(go, "missionGetWindow");
			// One get window, with the sprite made beside it, is shared by all seven rows through
			// itemGetwindow and missionwindowSprite.
			getWindow.titleLabel = Add<UILabel>(Child(getWindow.window, "missionGetTitle"));
			getWindow.textMesh = Add<UILabel>(Child(getWindow.window, "missionGetText"));
			UISprite getSprite = Add<UISprite>(Child(getWindow.window, "missionGetSprite"));
			Message(Child(getWindow.window, "missionGetCloseButton"), getWindow.gameObject, "Close");

			// A Go opens its mission's mode as the map does: the battle button, the challenge menu, the party lobby.
			TouchMessage battleOpen = root.transform.Find("battleButton").GetComponent<TouchMessage>();
			// challengeOpen and partyOpen are new children of this manager, whose messages send
			// Open to the challenge menu and to the party lobby.
			TouchMessage challengeOpen = Message(Child(go, "challengeOpen"), root.transform.Find("ChallengeMenu").gameObject, "Open");
			TouchMessage partyOpen = Message(Child(go, "partyOpen"), root.transform.Find("NewPartyBattleInfoManager").gameObject, "Open");

			missions.indexList = new List<BegginerMissionIndex>();
			for (int i = 0; i < 7; i++) {
				GameObject row = Child(missions.missionWindow.window, "mission" + (i + 1));
				var index = Add<BegginerMissionIndex>(row);
				// missionID is one-based: row i = 0 is mission1 with ID 1, up to mission7 with ID
				// 7.
				index.missionID = i + 1;
				index.missionwindow = missions.missionWindow;
				index.itemGetwindow = getWindow;
				index.battleOpen = battleOpen;
				index.challengeOpen = challengeOpen;
				index.partyOpen = partyOpen;
				index.missionwindowSprite = getSprite;
				index.textLabel = Add<UILabel>(Child(row, "textLabel"));
				index.textLabel.text = missionTexts[i];
				index.incentiveTypeSprite = Add<UISprite>(Child(row, "incentiveTypeSprite"));
				index.incentiveValueLabel = Add<UILabel>(Child(row, "incentiveValueLabel"));
				index.buttonobj = Child(row, "buttonobj");
				index.buttonLabel = Add<UILabel>(Child(index.buttonobj, "buttonLabel"));
				// The whole row carries the collider, while buttonobj and frameButton are plain
				// children.
				index.colider = Add<BoxCollider>(row);
				index.frameButton = Child(row, "frameButton");
				// The collected look shows only once a mission is collected.
				index.filter = Hidden(row, "filter");
				index.endStamp = Hidden(row, "endStamp");
				missions.indexList.Add(index);
			}
		}

		static void BuildGifts(GameObject root)
		{
			GameObject go = Child(root, "GiftWinodw");
			var gift = Add<GiftWinodw>(go);
			gift.messageWindow = Window(go, "giftWindow");
			GameObject body = gift.messageWindow.window;
			gift.openButton = Child(root, "giftButton");
			Message(gift.openButton, go, "ClickOpenButton");
			gift.newLabel = Add<UILabel>(Child(gift.openButton, "giftNewLabel"));
			gift.newLabel.text = "NEW";
			gift.newLabel2 = Add<UILabel>(Child(body, "giftNewLabel2"));
			gift.newLabel2.text = "NEW";
			gift.giftTabSprite = Add<UISprite>(Child(body, "giftTab"));
			gift.giftTabLabel = Add<UILabel>(Child(gift.giftTabSprite.gameObject, "giftTabLabel"));
			// Both tabs message the gift manager: giftTab asks for GetList and recordTab for
			// GetHistory.
			Message(gift.giftTabSprite.gameObject, go, "GetList");
			gift.recordTabSprite = Add<UISprite>(Child(body, "recordTab"));
			gift.recordTabLabel = Add<UILabel>(Child(gift.recordTabSprite.gameObject, "recordTabLabel"));
			Message(gift.recordTabSprite.gameObject, go, "GetHistory");
			Message(Child(body, "giftCloseButton"), gift.messageWindow.gameObject, "Close");
			// giftPanel gets a UIPanel, and the template row built below sits under it.
			gift.draggablePanel = Add<UIPanel>(Child(body, "giftPanel"));

			// The row the list copies for each present; its button receives that present.
			MessageWindow getWindow = Window(go, "giftGetWindow");
			getWindow.textMesh = Add<UILabel>(Child(getWindow.window, "giftGetText"));
			Message(Child(getWindow.window, "giftGetCloseButton"), getWindow.gameObject, "Close");
			GameObject row = Child(gift.draggablePanel.gameObject, "giftIndex");
			var index = Add<GiftIndex>(row);
			index.textLabel = Add<UILabel>(Child(row, "textLabel"));
			index.insertTimeLabel = Add<UILabel>(Child(row, "insertTimeLabel"));
			index.getTimeLabel = Add<UILabel>(Child(row, "getTimeLabel"));
			index.getCountLabel = Add<UILabel>(Child(row, "getCountLabel"));
			index.icon = Add<UISprite>(Child(row, "icon"));
			index.getButton = Child(row, "getButton");
			// ClickGetButton goes to the row itself, the GiftIndex, not to the gift manager.
			Message(index.getButton, row, "ClickGetButton");
			// getWindow lies under the gift manager, outside the row, so the template refers to
			// the one shared window.
			index.getWindow = getWindow;
			// indexOriginal keeps the template row on the gift manager.
			gift.indexOriginal = index;
		}
	}
}
