// The host's part: the Party scene (the older version's party battle).
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// One country code per generated rival, read by index in the seven-rival loop below.
		/// </summary>
		static readonly string[] partyCountries = { "JP", "US", "FR", "BR", "KR", "DE", "GB" };

		static void BuildParty()
		{
			Add<AndroidBackButtonCustom>(Root("AndroidBackButton"));
			// The old party's lobby, which matched the rivals, is not in the game; it is played here.
			if(PartyInfoManager.userStatusItems.UserList.Count == 0)
			{
				// Only an empty UserList is filled, so loading the scene again reuses the same
				// seven rivals instead of adding seven more.
				for(int i = 0; i < 7; i++)
				{
					// UnityEngine.Random.Range with ints excludes the maximum: profile is "0_1" to
					// "0_9" and battle_open_time_ave falls in 800 to 2499.
					PartyInfoManager.userStatusItems.UserList.Add(new PartyInfoManager.UserStatusItem {
						userName = "Rival" + (i + 1), countryCode = partyCountries[i], profile = "0_" + Random.Range(1, 10),
						battle_open_time_ave = Random.Range(800, 2500) });
				}
			}

			GameObject root = Root("PartyBattleModeManager");
			var party = Add<PartyBattleModeManager>(root);

			// The block manager sits on its own root; its ball label and five row labels, row0 to
			// row4, are children of it.
			GameObject card = Root("PartyBattleBlockManager");
			party.blockManager = Add<PartyBattleBlockManager>(card);
			party.blockManager.stageModeManager = party;
			party.blockManager.ballTime = 2f;
			party.blockManager.ballLabel = Add<UILabel>(Child(card, "ball"));
			for(int i = 0; i < 5; i++) party.blockManager.rowLabels.Add(Add<UILabel>(Child(card, "row" + i)));

			GameObject enemies = Root("Enemies");
			// Seven enemies, Enemy1 to Enemy7, as many as the rivals added above, each sharing the
			// one block manager.
			for(int i = 0; i < 7; i++)
			{
				var enemy = Add<PartyEnemy>(Child(enemies, "Enemy" + (i + 1)));
				enemy.blockManager = party.blockManager;
				party.enemyList.Add(enemy);
			}

			party.countDownWindow = Window(root, "countDownWindow", root, "CountDownClose");
			party.missWindow = Window(root, "missWindow", root, "EndMiss");
			party.missWindow.autoCloseTime = 1f;
			party.buyItemWindow = Window(root, "buyItemWindow", root, "CloseMenu");
			Button(party.buyItemWindow.window, "buyButton", root, "BuySkill");
			Button(party.buyItemWindow.window, "closeButton", party.buyItemWindow.gameObject, "Close");
			Button(root, "freeButton", root, "FreeSkill");
			Button(root, "searchButton", root, "SearchSkill");
			Button(root, "timeButton", root, "TimeSkill");

			GameObject result = Root("PartyResultWindow");
			party.resultWindow = Add<PartyResultWindow>(result);
			// Eight result rows, Rank1 to Rank8, one more than the rivals; the end buttons and
			// then the whole result root start hidden.
			for(int i = 0; i < 8; i++) party.resultWindow.indexList.Add(Add<PartyResultIndex>(Child(result, "Rank" + (i + 1))));
			party.resultEndButtonList.Add(Button(result, "retryButton", root, "Retry"));
			party.resultEndButtonList.Add(Button(result, "backButton", root, "StageBack"));
			foreach(GameObject button in party.resultEndButtonList) button.SetActive(false);
			result.SetActive(false);
		}
	}
}
