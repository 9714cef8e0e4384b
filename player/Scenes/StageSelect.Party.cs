// The host's part: the party event's lobby on the map (StageSelect000), built under the map's root.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The lobby and its windows. Its buttons are sent as the scene wires them:
		/// Open, OpenHelp, GetRanking, ChangeRanking, OpenCardSelect, PlayBattle N, GetReward.
		/// </summary>
		static void BuildPartyLobby(GameObject parent)
		{
			GameObject go = Child(parent, "NewPartyBattleInfoManager");
			var lobby = Add<NewPartyBattleInfoManager>(go);
			// The header's shops: with no ticket the lobby opens the diamond shop on its tickets.
			lobby.itemPackManager = InScene<ItemPackManager>();
			lobby.diamondshopWindow = InScene<Header>().diamondShopWindow;
			lobby.diamondshop = InScene<DiamondShop>();

			lobby.descriptionWindow = Window(go, "descriptionWindow");
			// The window's open tween ends in OpenEnd: the weekly reward or the daily tickets.
			Add<OpenSend>(lobby.descriptionWindow.window).Set(go, "OpenEnd");
			lobby.rewardWindow = Window(go, "rewardWindow", go, "RewardClose");
			lobby.matchingWindow = Window(go, "matchingWindow", go, "PlayPartyGame");

			lobby.selectCardWindow = Window(go, "selectCardWindow");
			lobby.bingoCardFilter1 = Child(lobby.selectCardWindow.window, "bingoCardFilter1");
			lobby.bingoCardFilter2 = Child(lobby.selectCardWindow.window, "bingoCardFilter2");
			lobby.bingoCardFilter3 = Child(lobby.selectCardWindow.window, "bingoCardFilter3");
			lobby.bingoCardFilter4 = Child(lobby.selectCardWindow.window, "bingoCardFilter4");
			foreach (GameObject filter in new[] { lobby.bingoCardFilter1, lobby.bingoCardFilter2, lobby.bingoCardFilter3, lobby.bingoCardFilter4 }) filter.SetActive(false);

			lobby.rankWindow = Window(go, "rankWindow");
			lobby.userdata = Add<NewPartyRankingIndex>(Child(lobby.rankWindow.window, "userdata"));
			lobby.rankingIndex = Add<NewPartyRankingIndex>(Child(lobby.rankWindow.window, "rankingIndex"));
			lobby.rankingIndex.gameObject.SetActive(false);

			lobby.reward1 = Child(go, "reward1");
			lobby.reward2 = Child(go, "reward2");
			lobby.reward1.SetActive(false);
			lobby.reward2.SetActive(false);
			lobby.pinch_of_relegation = Hidden(go, "pinch_of_relegation");
			lobby.partyLoginCheck = Hidden(go, "partyLoginCheck");
		}
	}

	/// <summary>What the scene's open tween does when it ends: a message to the object that opened it.</summary>
	public class OpenSend : MonoBehaviour
	{
		public GameObject target;
		public string method;

		public void Set(GameObject target, string method)
		{
			this.target = target;
			this.method = method;
		}

		void OnEnable()
		{
			if (target != null) target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
	}
}
