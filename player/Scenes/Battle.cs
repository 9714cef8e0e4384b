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
			}

			// The countdown's end starts the play, closing the skill shop resumes it, and the result's end
			// shows the buttons back to the map.
			mode.countDownWindow = Add<MessageWindow>(Child(modeObject, "countDownWindow"));
			mode.countDownWindow.closeFinishMethodList.Add(new CallMethod { sendObject = modeObject, methodName = "CountDownClose" });
			mode.buyItemWindow = Add<MessageWindow>(Child(modeObject, "buyItemWindow"));
			mode.buyItemWindow.closeFinishMethodList.Add(new CallMethod { sendObject = modeObject, methodName = "CloseMenu" });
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
			foreach (string name in new[] { "retryButton", "stageBackButton" })
			{
				GameObject button = Child(window.gameObject, name);
				button.SetActive(false);
				mode.resultEndButtonList.Add(button);
			}
		}
	}
}
