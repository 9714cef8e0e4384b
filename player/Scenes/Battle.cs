// The host's part: the Battle scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Registered as "Battle" in RegisterAll; builds two root objects, BattleModeManager and
		/// BattleBlockManager, points each manager at the other, then hangs the skill buttons and
		/// the windows under the mode's root.
		/// </summary>
		static void BuildBattle()
		{
			GameObject modeObject = Root("BattleModeManager");
			var mode = Add<BattleModeManager>(modeObject);
			mode.maxball = 60;
			mode.zanki = 60;
			mode.maxNum10 = Add<UISprite>(Child(modeObject, "maxNum10"));
			mode.maxNum10.spriteName = "n_num_6";
			mode.maxNum1 = Add<UISprite>(Child(modeObject, "maxNum1"));
			mode.maxNum1.spriteName = "n_num_0";

			GameObject blockObject = Root("BattleBlockManager");
			var blockManager = Add<BattleBlockManager>(blockObject);
			blockManager.stageModeManager = mode;
			blockManager.pushTime = 2f;
			mode.blockManager = blockManager;
			// Starts at 2, so three ball managers are made, ballManager2 to ballManager4, and
			// historyBallList holds them in that order.
			for (int i = 2; i <= 4; i++)
			{
				blockManager.historyBallList.Add(Add<BattleBallManager>(Child(blockObject, "ballManager" + i)));
			}
			for (int c = 1; c <= 4; c++)
			{
				// Four cards, card1 to card4, each with 25 cells named cell0 to cell24; every cell
				// points back at the block manager.
				var card = Add<BingoCardManager>(Child(blockObject, "card" + c));
				for (int i = 0; i < 25; i++)
				{
					Add<BattleBlock>(Child(card.gameObject, "cell" + i)).blockmanager = blockManager;
				}
				blockManager.bingoCardList.Add(card);
				// cardButtonN sends SelectCard to the block manager with N as a string argument,
				// so tapping cardButton3 passes "3".
				Button(blockObject, "cardButton" + c, blockObject, "SelectCard", c.ToString());
			}

			Button(modeObject, "freeButton", modeObject, "FreeSkill");
			Button(modeObject, "searchButton", modeObject, "SearchSkill");
			Button(modeObject, "timeButton", modeObject, "TimeSkill");

			// The countdown's end starts the play, closing the skill shop resumes it, and the result's end
			// shows the buttons back to the map.
			mode.countDownWindow = Window(modeObject, "countDownWindow", modeObject, "CountDownClose");
			mode.buyItemWindow = Window(modeObject, "buyItemWindow", modeObject, "CloseMenu");
			Button(mode.buyItemWindow.window, "buyYesButton", modeObject, "BuySkill");
			// The no button messages the window's own object rather than modeObject; the CloseMenu
			// call attached to that window is what reaches the mode.
			Button(mode.buyItemWindow.window, "buyNoButton", mode.buyItemWindow.gameObject, "Close");
			// continueWindow and diamondWindow get no close target, so their closeFinishMethodList
			// stays empty and nothing is sent to the mode when they close.
			mode.continueWindow = Window(modeObject, "continueWindow");
			Button(mode.continueWindow.window, "continueYesButton", modeObject, "Continue");
			Button(mode.continueWindow.window, "continueNoButton", modeObject, "ModeResult");
			mode.diamondWindow = Window(modeObject, "diamondWindow");
			Button(mode.diamondWindow.window, "diamondCloseButton", mode.diamondWindow.gameObject, "Close");
			mode.clearCallMethodList.Add(Call(modeObject, "StartLevelUpAnime"));

			GameObject resultObject = Child(modeObject, "resultWindow");
			// Deactivated before its components and children are added, so the whole result tree,
			// window and end buttons included, starts hidden.
			resultObject.SetActive(false);
			mode.resultWindow = Add<ResultWindow>(resultObject);
			Window window = Add<Window>(Child(resultObject, "window"));
			window.openCloseTime = 0.3f;
			mode.resultWindow.window = window;
			mode.resultBingoCard1 = Add<UISprite>(Child(window.gameObject, "resultBingoCard1"));
			mode.resultBingoCard2 = Add<UISprite>(Child(window.gameObject, "resultBingoCard2"));
			mode.resultBingoCard3 = Add<UISprite>(Child(window.gameObject, "resultBingoCard3"));
			mode.resultBingoCard4 = Add<UISprite>(Child(window.gameObject, "resultBingoCard4"));
			mode.getCoinLabel = Add<UILabel>(Child(window.gameObject, "getCoinLabel"));
			// Button returns the new child, so each end button goes straight into
			// resultEndButtonList: retryButton first, then stageBackButton.
			mode.resultEndButtonList.Add(Button(window.gameObject, "retryButton", modeObject, "Retry"));
			mode.resultEndButtonList.Add(Button(window.gameObject, "stageBackButton", modeObject, "StageBack"));
			foreach (GameObject button in mode.resultEndButtonList)
			{
				button.SetActive(false);
			}
		}
	}
}
