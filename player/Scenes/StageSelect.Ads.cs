// The host's part: the rewarded videos on the map (the heart meter, the coin bonus, the challenge's free play, the party tickets), the video SDKs' managers, and the party battle's rank-up ticket video.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Built under the map's root after the challenge menu and the party lobby. Taps:
		/// heartVideoButton opens the heart meter (infoWindow, shown while DiamondShop.UnityAdsActive),
		/// whose watchVideoButton plays a video; bonusUnityAds (shown as the map decides),
		/// UnityAdsButtonChallenge in the challenge menu, UnityAdsButtonTicket in the party lobby.
		/// </summary>
		static void BuildAds(GameObject root)
		{
			// The SDKs' managers as the scene holds them; the one from a reloaded map puts itself away.
			Add<UnityAdsManager>(Root("UnityAdsManager"));
			Add<VungleManager>(Child(root, "VungleManager"));
			Add<AdColonyManager>(Child(root, "AdColonyManager"));

			GameObject go = Child(root, "UnityAdsButton");
			var hearts = Add<UnityAdsButton>(go);
			hearts.adColony = Add<AdColonyButton>(go);
			GameObject button = Child(go, "heartVideoButton");
			Add<BoxCollider>(button);
			MessageWindow info = Window(go, "infoWindow");
			Message(button, info.gameObject, "Open");
			Message(Child(info.window, "watchVideoButton"), go, "OnClick");
			Message(Child(info.window, "infoCloseButton"), info.gameObject, "Close");
			Set(hearts, "buttonObject", button);
			Set(hearts, "infoWindow", info);
			// The meter moves only while it is on screen, in the open window.
			Set(hearts, "heartSprite", Add<UISprite>(Child(info.window, "heartSprite")));
			Set(hearts, "infoLabel", Add<UILabel>(Child(info.window, "infoLabel")));
			Set(hearts, "restNumLabel", Add<UILabel>(Child(info.window, "restNumLabel")));
			MessageWindow getItem = Window(go, "getItemWindow");
			Set(hearts, "getItemWindow", getItem);
			Set(hearts, "getItemSprite", Add<UISprite>(Child(getItem.window, "getItemSprite")));
			Set(hearts, "loadWindow", Add<MessageWindow>(Hidden(go, "loadWindow")));
			Set(hearts, "animationFilter", Hidden(go, "animationFilter"));

			// The coin bonus for the next clear; the map shows it when the server's condition is met.
			GameObject bonus = Child(root, "bonusUnityAds");
			var bonusCoin = Add<UnityAdsButtonBonusCoin>(bonus);
			bonusCoin.videoButton = Add<UISprite>(bonus);
			bonusCoin.colider = Add<BoxCollider>(bonus);
			bonusCoin.okLabel = Add<UILabel>(Hidden(bonus, "okLabel"));
			root.GetComponent<StageSelectManager>().bonusUnityAds = bonus;

			// A free challenge play, in the challenge menu; the button sends PlayVideo.
			GameObject challengeMenu = InScene<ChallengeInfo>().transform.parent.gameObject;
			GameObject challengeButton = Child(challengeMenu, "UnityAdsButtonChallenge");
			var challenge = Add<UnityAdsButtonChallenge>(challengeButton);
			challenge.videoButton = Add<UISprite>(challengeButton);
			challenge.colider = Add<BoxCollider>(challengeButton);
			Message(challengeButton, challengeButton, "PlayVideo");

			// Party tickets with a cool-down, in the party lobby's window.
			NewPartyBattleInfoManager lobby = InScene<NewPartyBattleInfoManager>();
			GameObject ticketButton = Child(lobby.descriptionWindow.window, "UnityAdsButtonTicket");
			var ticket = Add<UnityAdsButtonTicket>(ticketButton);
			Set(ticket, "rewardButton", Add<UISprite>(ticketButton));
			Set(ticket, "colider", Add<BoxCollider>(ticketButton));
			Set(ticket, "getWindow", Window(lobby.gameObject, "ticketGetWindow"));
		}

		/// <summary>The party battle's rank-up window: a video for one more ticket (the button hides itself).</summary>
		static void BuildRankUpTicketVideo(MessageWindow rankUpWindow)
		{
			GameObject button = Child(rankUpWindow.window, "UnityAdsButtonRankUpTicket");
			var rankUpTicket = Add<UnityAdsButtonRankUpTicket>(button);
			Set(rankUpTicket, "rewardButton", button);
			Set(rankUpTicket, "getWindow", Window(rankUpWindow.gameObject, "rankUpTicketGetWindow"));
		}
	}
}
