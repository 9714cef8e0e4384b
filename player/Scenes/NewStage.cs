// The host's part: the NewStage scene.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The stage: the mode manager with its windows and buttons, the block manager with two
		/// cards of 25 cells (the second one for the double card) and the ball badge. The cards are
		/// dealt on load; each cell is then named after its number (Block37, BlockFree).
		/// </summary>
		static void BuildNewStage()
		{
			GameObject root = Root("NewStageModeManager");
			var mode = Add<NewStageModeManager>(root);
			mode.maxball = 50;
			mode.star1Num = 1;
			mode.star2Num = 2;
			mode.star3Num = 3;

			GameObject blockRoot = Root("NewBlockManager");
			var blocks = Add<NewBlockManager>(blockRoot);
			mode.blockManager = blocks;
			blocks.stageModeManager = mode;
			blocks.ballManager1 = Add<NewBallManager>(Child(blockRoot, "Ball"));
			for (int c = 1; c <= 2; c++)
			{
				GameObject card = Child(blockRoot, "Card" + c);
				for (int y = 0; y < 5; y++)
				{
					for (int x = 0; x < 5; x++)
					{
						var cell = Add<NewBlock>(Child(card, "Block" + y + x));
						cell.blockmanager = blocks;
						cell.transform.localPosition = new Vector3(x * 80f - 160f, 160f - y * 80f, 0f);
					}
				}
				blocks.cardList.Add(card);
			}

			mode.startWindow = Window(root, "startWindow", root, "StartClose");
			mode.startWindow.autoCloseTime = 2f;
			Button(mode.startWindow.window, "startButton", mode.startWindow.gameObject, "Close");
			mode.countDownWindow = Window(root, "countDownWindow", root, "CountDownClose");
			mode.bingoLogo = Window(root, "bingoLogo", root, "EndBingo");
			mode.bingoLogo.autoCloseTime = 1f;
			mode.missWindow = Window(root, "missWindow", root, "EndMiss");
			mode.missWindow.autoCloseTime = 1f;

			mode.continueWindow = Window(root, "continueWindow");
			mode.continueTicketButton = Button(mode.continueWindow.window, "continueTicketButton", root, "Continue");
			mode.continueDiamondButton = Button(mode.continueWindow.window, "continueDiamondButton", root, "Continue");
			Button(mode.continueWindow.window, "continueCloseButton", root, "ModeResult");
			Add<ContinueFilter>(Child(mode.continueWindow.window, "continueFilter"));
			// Short of diamonds for a skill or a continue.
			mode.diamondWindow = Window(root, "diamondWindow");
			Button(mode.diamondWindow.window, "diamondCloseButton", mode.diamondWindow.gameObject, "Close");

			// Closing the skill shop, after a purchase or a cancel, resumes the play.
			mode.buyItemWindow = Window(root, "buyItemWindow", root, "CloseMenu");
			Button(mode.buyItemWindow.window, "buyButton", root, "BuySkill");
			Button(mode.buyItemWindow.window, "buyCancelButton", mode.buyItemWindow.gameObject, "Close");
			mode.freeSprite = Add<UISprite>(Button(root, "freeSkillButton", root, "FreeSkill"));
			mode.searchSprite = Add<UISprite>(Button(root, "searchSkillButton", root, "SearchSkill"));
			mode.timeSprite = Add<UISprite>(Button(root, "timeSkillButton", root, "TimeSkill"));

			// The result: stars, level meter and end buttons; the window's open tween starts the stars.
			GameObject result = Child(root, "resultWindow");
			mode.resultWindow = Add<ResultWindow>(result);
			var window = Add<Window>(Child(result, "window"));
			window.openCloseTime = 0.3f;
			window.sendGameObjects = new List<Window.SendGameObject> { new Window.SendGameObject { gameObject = root, openCompleteSendMethod = "StartLevelUpAnime" } };
			mode.resultWindow.window = window;
			mode.starManager = Add<StarManager>(Child(window.gameObject, "starManager"));
			for (int i = 1; i <= 3; i++) mode.starManager.starList.Add(Add<UISprite>(Child(mode.starManager.gameObject, "star" + i)));
			mode.starManager.finishCallMethod = Call(root, "EndLevelUpAnime");
			mode.levelMeter = Add<LevelMeter>(Child(window.gameObject, "levelMeter"));
			mode.levelMeter.notStart = true;
			mode.levelMeter.gameObject.SetActive(false);
			mode.retryButton = Button(window.gameObject, "retryButton", root, "Retry");
			mode.retrySameButton = Button(window.gameObject, "retrySameButton", root, "RetrySameStage");
			mode.dailyMissionRetryButton = Child(window.gameObject, "dailyMissionRetryButton");
			Add<UnityAdsButtonDailyMission>(mode.dailyMissionRetryButton).stageModeManager = mode;
			mode.dailyMissionRetryButton.SetActive(false);
			mode.resultEndButtonList = new List<GameObject> { mode.retryButton, mode.retrySameButton };
			result.SetActive(false);

			mode.levelUpManager = Add<LevelUpManager>(Child(root, "levelUpManager"));
			mode.levelUpManager.levelUpWindow = Window(mode.levelUpManager.gameObject, "levelUpWindow", root, "CloseLevelUpAnime");
			Button(mode.levelUpManager.levelUpWindow.window, "levelUpOkButton", mode.levelUpManager.gameObject, "Close");
		}
	}
}
