// The game server's stand-in: what it holds in memory (players, presents, histories, events, settings).
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	public class Present
	{
		public int id;
		public int userId;
		public int presentType;
		public int elementId;
		public int elementVolume;
		public string userMessage;
		public DateTime inserted;
		public DateTime? received;
	}

	/// <summary>
	/// One player's result in one weekly event (party, challenge or group).
	/// </summary>
	public class EventEntry
	{
		public int point;
		public int value2;
		public int rank = 1;
		public int beStage;
		public int beHardStage;
		public int afStage;
		public int afHardStage;
		public bool rewarded;
		public DateTime updated;
	}

	public class Player
	{
		public int userId;
		public string deviceId;
		/// <summary>
		/// The invitation id shown to the player and asked for on a device change.
		/// </summary>
		public string resisteredId;
		public string userName = string.Empty;
		public string countryCode = string.Empty;
		public bool bot;
		public Dictionary<string, string> status = new Dictionary<string, string>();
		public string profile;
		public int hardStar;
		public Dictionary<string, int> scores = new Dictionary<string, int>();
		public List<Present> presents = new List<Present>();
		public List<Present> presentHistory = new List<Present>();
		public DateTime? lastBonusDay;
		public string changeCode;
		public DateTime changeCodeExpiry;
		public int rivalEventId;
		public int renzoku;
		public int vipId;
		public DateTime vipEnd;
		public int partyRank;
		public int partyScore;
		public int partyWeek;
		public int partyReward;
		public int partyRewardScore;
		public Dictionary<string, int> stats = new Dictionary<string, int>();
		public Dictionary<int, EventEntry> party = new Dictionary<int, EventEntry>();
		public Dictionary<int, EventEntry> challenge = new Dictionary<int, EventEntry>();
		public Dictionary<int, EventEntry> group = new Dictionary<int, EventEntry>();

		public int Stage
		{
			get { string s; int v; return status.TryGetValue("user_state01", out s) && int.TryParse(s, out v) ? v : 0; }
		}

		public int Avatar
		{
			get {
				string[] p = (profile ?? string.Empty).Split('_');
				int v;
				return p.Length > 1 && int.TryParse(p[1], out v) ? v : 1;
			}
		}
	}

	public class History
	{
		public string path;
		public string deviceId;
		public Dictionary<string, string> fields;
		public DateTime time;
	}

	public class Notice
	{
		public int id;
		public int type;
		public int condition;
		public int size;
		public string title_jp;
		public string title_en;
		public string description_jp;
		public string description_en;
	}

	public readonly List<Player> players = new List<Player>();
	public readonly List<History> histories = new List<History>();

	/// <summary>
	/// Notices for infomation/getinfomation (type 1 stage select, 2 party id change, 3 sign up).
	/// </summary>
	public readonly List<Notice> notices = new List<Notice>()
	{
		new Notice() { id = 1, type = 3, condition = 0, size = 1, title_jp = "ようこそ", title_en = "Welcome", description_jp = "ビンゴを楽しんでね！", description_en = "Enjoy bingo!" },
		new Notice() { id = 2, type = 1, condition = 0, size = 2, title_jp = "お知らせ", title_en = "News", description_jp = "今週のイベント開催中！", description_en = "This week's events are on!" },
		new Notice() { id = 3, type = 2, condition = -1, size = 1, title_jp = "パーティー更新", title_en = "Party update", description_jp = "新しいパーティーが始まりました。", description_en = "A new party has started." },
	};

	/// <summary>
	/// Product settings for user/loadProductInfo, in the ProductData shape: id, productId, name, spriteName,
	/// volume, priceJp, price, descriptionJp, description, deleteFlg, categoryId.
	/// </summary>
	public readonly List<object[]> products = new List<object[]>()
	{
		new object[] { 1, "diamond1", "Diamond 20", "diamond_1", 20, 200, "1.99", "", "", 0, 1 },
		new object[] { 2, "diamond2", "Diamond 65", "diamond_1", 65, 600, "5.99", "", "", 0, 1 },
		new object[] { 3, "diamond3", "Diamond 100", "diamond_1", 100, 900, "8.99", "", "", 0, 1 },
		new object[] { 4, "diamond4", "Diamond 255", "diamond_1", 255, 2100, "20.99", "", "", 0, 1 },
		new object[] { 5, "diamond5", "Diamond 520", "diamond_1", 520, 3900, "38.99", "", "", 0, 1 },
		new object[] { 6, "diamond6", "Diamond 810", "diamond_1", 810, 5400, "53.99", "", "", 0, 1 },
	};
	public readonly List<object[]> coins = new List<object[]>()
	{
		new object[] { 11, "", "Coin 1000", "coin", 1000, 10, "", "+0%", "+0%", 0, 2 },
		new object[] { 12, "", "Coin 5500", "coin", 5500, 50, "", "+10%", "+10%", 0, 2 },
		new object[] { 13, "", "Coin 13200", "coin", 13200, 110, "", "+20%", "+20%", 0, 2 },
		new object[] { 14, "", "Coin 32500", "coin", 32500, 250, "", "+30%", "+30%", 0, 2 },
		new object[] { 15, "", "Coin 58800", "coin", 58800, 420, "", "+40%", "+40%", 0, 2 },
	};
	public readonly List<object[]> others = new List<object[]>()
	{
		new object[] { 108, "", "ad stage: ads once 1 stage is cleared", "", 2, 0, "", "", "", 0, 0 },
		new object[] { 109, "", "event button", "", 1, 0, "", "", "", 0, 0 },
		new object[] { 110, "", "weekly event button", "", 1, 0, "", "", "", 0, 0 },
		new object[] { 111, "", "hard stage button", "", 1, 0, "", "", "", 0, 0 },
		new object[] { 124, "", "battle coins 1 and 2", "", 100, 50, "", "", "", 0, 0 },
		new object[] { 125, "", "battle coins 3 and 4", "", 30, 20, "", "", "", 0, 0 },
		new object[] { 126, "", "bingo card price", "", 0, 50, "", "", "", 0, 0 },
		new object[] { 127, "", "bingo seconds", "", 30, 300, "", "", "", 0, 0 },
		new object[] { 145, "", "daily mission: on, from 2 to 3000 cleared stages", "", 1, 2, "3000", "", "", 0, 0 },
		new object[] { 146, "", "vip bronze", "1day", 27, 1, "5", "10", "1", 0, 0 },
		new object[] { 147, "", "vip silver", "3day", 24, 2, "10", "20", "1", 0, 0 },
		new object[] { 148, "", "vip gold", "7day", 21, 3, "15", "30", "2", 0, 0 },
		new object[] { 149, "", "vip platinum", "15day", 18, 4, "20", "40", "3", 0, 0 },
		new object[] { 150, "", "double card: type 1, stages 2 to 3000", "", 1, 2, "3000", "", "", 0, 0 },
		new object[] { 118, "", "video hearts: any time, 3 videos a life", "", 3, 1, "", "3", "", 0, 0 },
		new object[] { 137, "", "video coin bonus: after 1 stage play, interest 10", "", 1, 1, "1", "10", "", 0, 0 },
	};

	/// <summary>
	/// Roulette rows (r_id 1 daily wheel, 10 ticket wheel): id, r_id, name, weight, e_cat, e_id, e_vol.
	/// </summary>
	public readonly List<object[]> roulette = new List<object[]>()
	{
		new object[] { 1, 1, "Coin 100", 30, 1, 0, 100 },
		new object[] { 2, 1, "Coin 300", 20, 1, 0, 300 },
		new object[] { 3, 1, "Diamond 1", 10, 21, 0, 1 },
		new object[] { 4, 1, "Hammer", 15, 11, 0, 1 },
		new object[] { 5, 1, "Rainbow", 10, 12, 0, 1 },
		new object[] { 6, 1, "Bomb", 15, 15, 0, 1 },
		new object[] { 7, 10, "Ticket 1", 50, 79, 0, 1 },
		new object[] { 8, 10, "Ticket 2", 30, 79, 0, 2 },
		new object[] { 9, 10, "Diamond 3", 20, 21, 0, 3 },
	};

	/// <summary>
	/// Beginner missions 1 to 7: mission_id, item_type, item_value.
	/// </summary>
	public readonly List<int[]> missionIncentives = new List<int[]>()
	{
		new int[] { 1, 1, 500 }, new int[] { 2, 21, 3 }, new int[] { 3, 11, 1 }, new int[] { 4, 79, 1 },
		new int[] { 5, 12, 1 }, new int[] { 6, 15, 1 }, new int[] { 7, 21, 10 },
	};

	private int nextUserId = 1;
	private int nextPresentId = 1;
	private readonly Random random = new Random();
	private static readonly string[] botNames = { "Mika", "Ken", "Sora", "Lily", "Taro", "Emma", "Yuki", "Noah", "Hana", "Leo", "Rin", "Mia" };
	private static readonly string[] botCountries = { "jp", "us", "gb", "fr", "de", "kr" };

	/// <summary>
	/// The other players in the stand-in's world, so rankings and party rivals are not empty.
	/// </summary>
	private void SeedBots()
	{
		for (int i = 0; i < botNames.Length; i++) {
			Player p = NewPlayer("bot-" + (i + 1));
			p.bot = true;
			p.userName = botNames[i];
			p.countryCode = botCountries[i % botCountries.Length];
			p.status["user_state01"] = (5 + i * 7).ToString();
			p.profile = (i * 3) + "_" + (1 + i % 8) + "_" + (i % 3) + "_0_" + (i * 2) + "_0_0_0_0_0_0_0_0_0_" + (5 + i);
			p.hardStar = i * 2;
			p.partyRank = i * 2;
			p.partyScore = i * i * 40;
			p.scores["c3"] = 200 * (i + 1);
			p.scores["c3_2"] = i + 1;
			p.scores["c3_n"] = 2 * (i + 1);
		}
	}

	public Player FindPlayer(string deviceId)
	{
		return players.FirstOrDefault(p => p.deviceId == deviceId);
	}

	public Player FindPlayer(int userId)
	{
		return players.FirstOrDefault(p => p.userId == userId);
	}

	/// <summary>
	/// The player for this device, created on first sight with two welcome presents.
	/// </summary>
	public Player GetPlayer(string deviceId)
	{
		Player p = FindPlayer(deviceId);
		if (p == null) {
			p = NewPlayer(deviceId);
			AddPresent(p, 1, 0, 500, "Welcome gift");
			AddPresent(p, 21, 0, 5, "Welcome gift");
		}
		return p;
	}

	private Player NewPlayer(string deviceId)
	{
		Player p = new Player();
		p.userId = nextUserId++;
		p.deviceId = deviceId;
		p.resisteredId = (100000000 + p.userId * 7919 % 900000000).ToString();
		p.profile = "0_1_0_0_0_0_0_0_0_0_0_0_0_0_0";
		players.Add(p);
		return p;
	}

	public Present AddPresent(Player p, int type, int elementId, int volume, string message)
	{
		Present present = new Present() { id = nextPresentId++, userId = p.userId, presentType = type, elementId = elementId, elementVolume = volume, userMessage = message, inserted = Now() };
		p.presents.Add(present);
		return present;
	}

	public int HistoryCount(string deviceId, string pathTail)
	{
		return histories.Count(h => h.deviceId == deviceId && h.path.EndsWith(pathTail, StringComparison.Ordinal));
	}

	/// <summary>
	/// Events run for a week from Monday 00:00; the id counts weeks.
	/// </summary>
	public int WeekId(DateTime t)
	{
		return (int)((t.Date - new DateTime(2018, 1, 1)).TotalDays / 7) + 1;
	}

	public DateTime WeekStart(int weekId)
	{
		return new DateTime(2018, 1, 1).AddDays((weekId - 1) * 7);
	}

	/// <summary>
	/// The game reads event times without a year, so an end in the next year is moved to the last minute of this one.
	/// </summary>
	private string Md(DateTime t, DateTime now)
	{
		if (t.Year > now.Year) {
			t = new DateTime(now.Year, 12, 31, 23, 59, 0);
		}
		return t.ToString("MM-dd HH:mm");
	}

	/// <summary>
	/// A player's entry in a weekly event; the stand-in's other players get theirs when first asked.
	/// </summary>
	private EventEntry Entry(Dictionary<int, EventEntry> entries, Player p, int week, int botScale, bool create)
	{
		EventEntry e;
		if (entries.TryGetValue(week, out e)) {
			return e;
		}
		if (!p.bot && !create) {
			return null;
		}
		e = new EventEntry() { updated = Now() };
		if (p.bot) {
			Random r = new Random(p.userId * 1000 + week + botScale);
			e.point = r.Next(1, botScale);
			e.value2 = r.Next(30, 600);
			e.beStage = e.afStage = p.Stage;
		}
		entries[week] = e;
		return e;
	}

	/// <summary>
	/// Players with an entry in that week, best first; ties by the second value, lower first.
	/// </summary>
	private List<KeyValuePair<Player, EventEntry>> Ranking(Func<Player, Dictionary<int, EventEntry>> select, int week, int botScale)
	{
		List<KeyValuePair<Player, EventEntry>> list = new List<KeyValuePair<Player, EventEntry>>();
		foreach (Player p in players) {
			EventEntry e = Entry(select(p), p, week, botScale, false);
			if (e != null && e.point > 0) {
				list.Add(new KeyValuePair<Player, EventEntry>(p, e));
			}
		}
		return list.OrderByDescending(x => x.Value.point).ThenBy(x => x.Value.value2).ThenBy(x => x.Value.updated).ToList();
	}

	/// <summary>
	/// The player's rank in that week while its reward is not yet taken; 0 when there is none.
	/// </summary>
	private int UnrewardedRank(Func<Player, Dictionary<int, EventEntry>> select, Player p, int week, int botScale)
	{
		EventEntry e = Entry(select(p), p, week, botScale, false);
		return e != null && !e.rewarded && e.point > 0 ? RankOf(Ranking(select, week, botScale), p) : 0;
	}

	private static int RankOf(List<KeyValuePair<Player, EventEntry>> ranking, Player p)
	{
		int i = ranking.FindIndex(x => x.Key == p);
		return i < 0 ? 0 : i + 1;
	}
}
