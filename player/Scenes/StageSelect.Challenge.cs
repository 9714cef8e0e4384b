// The host's part: the map's challenge menu (ChallengeInfo with its roulette and windows).
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The menu is the window ChallengeMenu: the map's challenge button opens it (Open), and it
		/// is open from the start when the map comes back from a run.
		/// </summary>
		public static void BuildChallengeMenu(GameObject parent)
		{
			MessageWindow menu = Window(parent, "ChallengeMenu");
			menu.openFlag = ChallengeModeManager.playEnd;
			menu.window.SetActive(menu.openFlag);

			var info = Add<ChallengeInfo>(Child(menu.window, "ChallengeInfo"));
			info.coinWindow = ClosedWindow(menu.window, "coinWindow");

			var rankingbase = Add<ChallengeRankingIndex>(Child(info.gameObject, "rankingbase"));
			rankingbase.profileWindow = ClosedWindow(menu.window, "profileWindow");
			rankingbase.profile = Add<MyPage>(Child(rankingbase.profileWindow.window, "profile"));
			SettingsProfile(rankingbase.profile);
			SettingsButton(rankingbase.profileWindow.window, "closeButton", rankingbase.profileWindow.gameObject, "Close");
			rankingbase.errorWindow = ClosedWindow(menu.window, "errorWindow");
			// A row's tap loads that player's profile, as the group ranking's rows do.
			SettingsButton(rankingbase.gameObject, null, rankingbase.gameObject, "LoadProfile");
			info.rankingbase = rankingbase;

			var roulette = Add<ChallengeRoulette>(Child(menu.window, "ChallengeRoulette"));
			roulette.animator = Add<Animator>(Child(roulette.gameObject, "animator"));
			roulette.animator.stateName = "Lottery_machine";
			roulette.animator.stateLength = 2f;
			roulette.animator.gameObject.SetActive(false);
			roulette.button = Hidden(roulette.gameObject, "button");
			roulette.filter = Hidden(roulette.gameObject, "filter");
			roulette.coinShopWindow = info.coinWindow;
			info.roulette = roulette;
		}
	}
}
