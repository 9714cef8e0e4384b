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
			GameObject menuObject = Child(parent, "ChallengeMenu");
			var menu = Add<MessageWindow>(menuObject);
			menu.window = Child(menuObject, "window");
			menu.openFlag = ChallengeModeManager.playEnd;
			menu.window.SetActive(menu.openFlag);

			var info = Add<ChallengeInfo>(Child(menu.window, "ChallengeInfo"));
			info.coinWindow = ChallengeWindow(menu.window, "coinWindow");

			var rankingbase = Add<ChallengeRankingIndex>(Child(info.gameObject, "rankingbase"));
			rankingbase.profileWindow = ChallengeWindow(menu.window, "profileWindow");
			rankingbase.profile = Add<MyPage>(Child(rankingbase.profileWindow.window, "profile"));
			rankingbase.errorWindow = ChallengeWindow(menu.window, "errorWindow");
			info.rankingbase = rankingbase;

			var roulette = Add<ChallengeRoulette>(Child(menu.window, "ChallengeRoulette"));
			roulette.animator = Add<Animator>(Child(roulette.gameObject, "animator"));
			roulette.animator.stateName = "Lottery_machine";
			roulette.animator.stateLength = 2f;
			roulette.animator.gameObject.SetActive(false);
			roulette.button = Child(roulette.gameObject, "button");
			roulette.button.SetActive(false);
			roulette.filter = Child(roulette.gameObject, "filter");
			roulette.filter.SetActive(false);
			roulette.coinShopWindow = info.coinWindow;
			info.roulette = roulette;
		}

		static MessageWindow ChallengeWindow(GameObject parent, string name)
		{
			var window = Add<MessageWindow>(Child(parent, name));
			window.window = Child(window.gameObject, "window");
			window.window.SetActive(false);
			return window;
		}
	}
}
