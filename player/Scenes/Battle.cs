// The host's part: the Battle scene.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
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
			for (int i = 2; i <= 4; i++)
			{
				blockManager.historyBallList.Add(Add<BattleBallManager>(Child(blockObject, "ballManager" + i)));
			}
			for (int c = 1; c <= 4; c++)
			{
				var card = Add<BingoCardManager>(Child(blockObject, "card" + c));
				for (int i = 0; i < 25; i++)
				{
					Add<BattleBlock>(Child(card.gameObject, "cell" + i)).blockmanager = blockManager;
				}
				blockManager.bingoCardList.Add(card);
				BattleButton(blockObject, "cardButton" + c, blockObject, "SelectCard", c.ToString());
			}

			BattleButton(modeObject, "freeButton", modeObject, "FreeSkill");
			BattleButton(modeObject, "searchButton", modeObject, "SearchSkill");
			BattleButton(modeObject, "timeButton", modeObject, "TimeSkill");

			// The countdown's end starts the play, closing the skill shop resumes it, and the result's end
			// shows the buttons back to the map.
			mode.countDownWindow = BattleWindow(modeObject, "countDownWindow");
			mode.countDownWindow.closeFinishMethodList.Add(new CallMethod { sendObject = modeObject, methodName = "CountDownClose" });
			mode.buyItemWindow = BattleWindow(modeObject, "buyItemWindow");
			mode.buyItemWindow.closeFinishMethodList.Add(new CallMethod { sendObject = modeObject, methodName = "CloseMenu" });
			BattleButton(mode.buyItemWindow.window, "buyYesButton", modeObject, "BuySkill");
			BattleButton(mode.buyItemWindow.window, "buyNoButton", mode.buyItemWindow.gameObject, "Close");
			mode.continueWindow = BattleWindow(modeObject, "continueWindow");
			BattleButton(mode.continueWindow.window, "continueYesButton", modeObject, "Continue");
			BattleButton(mode.continueWindow.window, "continueNoButton", modeObject, "ModeResult");
			mode.diamondWindow = BattleWindow(modeObject, "diamondWindow");
			BattleButton(mode.diamondWindow.window, "diamondCloseButton", mode.diamondWindow.gameObject, "Close");
			mode.clearCallMethodList.Add(new CallMethod { sendObject = modeObject, methodName = "StartLevelUpAnime" });

			GameObject resultObject = Child(modeObject, "resultWindow");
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
			mode.resultEndButtonList.Add(BattleButton(window.gameObject, "retryButton", modeObject, "Retry"));
			mode.resultEndButtonList.Add(BattleButton(window.gameObject, "stageBackButton", modeObject, "StageBack"));
			foreach (GameObject button in mode.resultEndButtonList)
			{
				button.SetActive(false);
			}
		}

		/// <summary>A MessageWindow named name with its body as a child named "window".</summary>
		static MessageWindow BattleWindow(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			GameObject body = Child(go, "window");
			var window = Add<MessageWindow>(go);
			window.window = body;
			return window;
		}

		/// <summary>A button that sends method (with arg) to target when tapped.</summary>
		static GameObject BattleButton(GameObject parent, string name, GameObject target, string method, string arg = null)
		{
			GameObject button = Child(parent, name);
			Add<TouchMessage>(button).sendObjects.Add(new TouchMessage.SendObject { sendObject = target, methodName = method, stringParam = arg });
			return button;
		}
	}
}
