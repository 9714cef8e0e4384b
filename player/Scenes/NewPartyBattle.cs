// The host's part: the NewPartyBattle scene.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The party battle: cards Card1-Card4 of cells c1-c25 (tap a cell whose ball was called), the ball
		/// badges, the ranking, the windows. The result's end button sends MoveStageSelect.
		/// </summary>
		static void BuildNewPartyBattle()
		{
			GameObject root = Root("NewPartyBattleModeManager");
			var mode = Add<NewPartyBattleModeManager>(root);

			// Unlike the Battle scene, the block manager is a child of the mode's root, not a root
			// of its own.
			var blocks = Add<NewPartyBattleBlockManager>(Child(root, "NewPartyBattleBlockManager"));
			blocks.stageModeManager = mode;
			mode.blockManager = blocks;
			for (int c = 1; c <= 4; c++)
			{
				var card = Add<NewPartyBattleBingoCardManager>(Child(blocks.gameObject, "Card" + c));
				card.bingo_effect = Window(card.gameObject, "bingo_effect");
				card.miss_effect = Window(card.gameObject, "miss_effect");
				// Cells are numbered from 1, c1 to c25, each pointing back at the block manager.
				for (int i = 1; i <= 25; i++)
				{
					Add<NewPartyBattleBlock>(Child(card.gameObject, "c" + i)).blockmanager = blocks;
				}
				blocks.bingoCardList.Add(card);
			}
			// Five ball badges, ball0 to ball4, kept in ballManagerList in that order.
			for (int i = 0; i < 5; i++)
			{
				blocks.ballManagerList.Add(Add<NewPartyBattleBallManager>(Child(blocks.gameObject, "ball" + i)));
			}

			mode.rankmanager = Add<NewPartyBattleRankingManager>(Child(root, "NewPartyBattleRankingManager"));
			// Thirty ranking rows, rank1 to rank30; list index i holds row rank(i+1), whose
			// UILabel sits on the row itself and whose avatar sprite sits on its child. Every row
			// starts hidden.
			for (int i = 0; i < 30; i++)
			{
				GameObject row = Child(mode.rankmanager.gameObject, "rank" + (i + 1));
				mode.rankmanager.nameLabelList.Add(Add<UILabel>(row));
				mode.rankmanager.avatarSpriteList.Add(Add<UISprite>(Child(row, "avatar")));
				row.SetActive(false);
			}

			mode.countDownWindow = Window(root, "countDownWindow", root, "CountDownClose");
			mode.bingoLogo = Window(root, "bingoLogo");
			mode.bingoLogo.autoCloseTime = 1.5f;
			// Adding the EndBingo call here has the same effect as passing root and EndBingo to
			// Window, as the countdown line does.
			mode.bingoLogo.closeFinishMethodList.Add(Call(root, "EndBingo"));

			GameObject result = Child(root, "resultWindow");
			mode.resultWindow = Add<ResultWindow>(result);
			mode.resultWindow.window = Add<Window>(Child(result, "window"));
			mode.resultWindow.window.openCloseTime = 0.3f;
			// Registers StartLevelUpAnime on root as the result window's openCompleteSendMethod.
			mode.resultWindow.window.sendGameObjects = new List<Window.SendGameObject>() { new Window.SendGameObject() { gameObject = root, openCompleteSendMethod = "StartLevelUpAnime" } };
			// Deactivated only after its window is built; the end button below is added while it
			// is inactive and is itself hidden.
			result.SetActive(false);
			GameObject endButton = Hidden(result, "resultEndButton");
			Message(endButton, root, "MoveStageSelect");
			mode.resultEndButtonList.Add(endButton);
			mode.rankUpWindow = Window(root, "rankUpWindow");
			BuildRankUpTicketVideo(mode.rankUpWindow);
			mode.getFirstRankUpRewardWindow = Window(root, "getFirstRankUpRewardWindow");
		}
	}
}
