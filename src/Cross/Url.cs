/*
 * Collects server endpoints as compile-time string constants. All of them except ReflectPurchase
 * and Application are built by appending a path to Main, so changing Main moves all of those
 * together.
 */
namespace Cross {
	public class Url {
		public const string LoadAdTable = Url.Main + "/ad/loadAdTable";
		public const string UserRegister = Url.Main + "/user/register";
		public const string UserLogin = Url.Main + "/user/login";
		public const string UpdateUserName = Url.Main + "/user/updateUserName";
		/// <summary>
		/// UpdateInt01 through UpdateInt10 differ only in their numeric suffix.
		/// </summary>
		public const string UpdateInt01 = Url.Main + "/user/updateInt01";
		public const string UpdateInt02 = Url.Main + "/user/updateInt02";
		public const string UpdateInt03 = Url.Main + "/user/updateInt03";
		public const string UpdateInt04 = Url.Main + "/user/updateInt04";
		public const string UpdateInt05 = Url.Main + "/user/updateInt05";
		public const string UpdateInt06 = Url.Main + "/user/updateInt06";
		public const string UpdateInt07 = Url.Main + "/user/updateInt07";
		public const string UpdateInt08 = Url.Main + "/user/updateInt08";
		public const string UpdateInt09 = Url.Main + "/user/updateInt09";
		public const string UpdateInt10 = Url.Main + "/user/updateInt10";
		public const string InsertCommonHistory = Url.Main + "/history/insertCommonHistory";
		public const string AddStageHistoryPlay = Url.Main + "/history/addStageHistoryPlay";
		public const string UpdateStageHistoryContinue = Url.Main + "/history/updateStageHistoryContinue";
		public const string UpdateUserDailyHistory = Url.Main + "/history/updateUserDailyHistory";
		public const string SendMessage = Url.Main + "/line/sendMessage";
		/// <summary>
		/// This address is absolute and does not follow Main.
		/// </summary>
		public const string ReflectPurchase = "https://pay.game-server.example/Bingo_2BillingWeb/rest/billing/reflectPurchase";
		public const string Tweet = Url.Main + "/twitter/tweet";
		/// <summary>
		/// This is a bare name rather than an address, and nothing in this class combines it with
		/// Main.
		/// </summary>
		public const string Application = "Bingo_2CustomWeb";
		/// <summary>
		/// Main can be used above its declaration because these are constants. Being const, their
		/// values are copied into any assembly compiled against them, so callers must be rebuilt to
		/// pick up a change.
		/// </summary>
		public const string Main = "https://api.game-server.example";
	}
}
