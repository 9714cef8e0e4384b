// The game server's stand-in: one handler per path the game calls, answering in the shape its caller maps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	private const int PartyTopRank = 22;

	private void Register()
	{
		SeedBots();

		// Cross/WebService/Service.cs -> User
		handlers["user/register"] = RegisterUser;
		handlers["user/login"] = r => UserJson(GetPlayer(r.DeviceId));
		handlers["user/updateUserName"] = UpdateUserName;
		for (int i = 1; i <= 10; i++) {
			string key = "int" + i.ToString("00");
			handlers["user/updateInt" + i.ToString("00")] = r => UpdateInt(r, key);
		}

		// Service.cs, MainManager
		handlers["user/updateUserStatus"] = UpdateUserStatus;
		handlers["user/loadUserStatusJewel12d"] = r => StatusJson(GetPlayer(r.DeviceId));
		handlers["device/loadChangeCode"] = LoadChangeCode;
		handlers["device/executeDeviceChange"] = ExecuteDeviceChange;

		handlers["user/checkUtil2"] = CheckUtil;
		handlers["user/loadProductInfo"] = LoadProductInfo;
		handlers["infomation/getinfomation"] = GetInfomation;
		handlers["user/loadbegginermissionincentive"] = LoadBegginerMissionIncentive;
		handlers["user/requestPresentList"] = r => PresentData(GetPlayer(r.DeviceId).presents);
		handlers["user/requestPresentHistory"] = r => PresentData(GetPlayer(r.DeviceId).presentHistory);
		handlers["user/requestPresentItem"] = RequestPresentItem;
		handlers["user/loadUserProfile"] = LoadUserProfile;
		handlers["user/UpdateUserProfile2"] = UpdateUserProfile;
		handlers["user/UpdateHardStar"] = UpdateHardStar;

		handlers["battle/updateUserScore2"] = UpdateUserScore;
		handlers["battle/insertUserScore"] = InsertUserScore;

		handlers["battle_3/loadEventInfo2"] = LoadChallengeInfo;
		handlers["battle_3/insertUserScore"] = InsertChallengeScore;
		handlers["battle_3/getReward"] = r => Rewarded(GetPlayer(r.DeviceId).challenge, WeekId(Now()) - 1);

		handlers["party/loadPartyInfo"] = LoadPartyInfo;
		handlers["party/getreward"] = PartyGetReward;
		handlers["party/GetRanking"] = PartyRanking;
		handlers["party/GetBattleUser"] = PartyBattleUser;
		handlers["party/updateUserDataPoint"] = PartyPoint;

		handlers["group/loadGroupInfo"] = LoadGroupInfo;
		handlers["group/getreward"] = r => Rewarded(GetPlayer(r.DeviceId).group, WeekId(Now()) - 1);
		handlers["group/UpdateUserData"] = GroupUserData;
		handlers["group/updateUserDataPoint"] = GroupPoint;

		foreach (string path in new string[] { "history/insertUserAction", "history/insertUserAction_2", "history/insertUserAction2_2", "history/insertUserItems", "history/insertCommonHistory", "history/addStageHistoryPlay", "history/updateStageHistoryContinue", "history/updateUserDailyHistory", "facebook/insertFacebook" }) {
			handlers[path] = InsertHistory;
		}
		handlers["billing/reflectPurchase"] = ReflectPurchase;
		handlers["line/sendMessage"] = CountShare;
		handlers["twitter/tweet"] = CountShare;

		// CF.User sign-in stand-in (stubs/Unity/SDK/UserManager.cs), used by CFSample
		handlers["cf/user/register"] = r => CFUserJson(GetPlayer(Guid.NewGuid().ToString("N")));
		handlers["cf/user/login"] = CFLogin;
	}

	#region user

	private JsonObject UserJson(Player p)
	{
		JsonObject o = Obj("deviceId", p.deviceId, "countryCode", p.countryCode, "userName", p.userName, "resisteredId", p.resisteredId, "userId", p.userId);
		for (int i = 1; i <= 10; i++) {
			string key = "int" + i.ToString("00");
			o[key] = p.scores.ContainsKey(key) ? p.scores[key] : 0;
		}
		return o;
	}

	private JsonObject RegisterUser(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		p.countryCode = r.Get("countryCode", p.countryCode);
		if (!string.IsNullOrEmpty(r.Get("userName"))) {
			p.userName = r.Get("userName");
		}
		return UserJson(p);
	}

	private JsonObject UpdateUserName(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		p.userName = r.Get("userName");
		return UserJson(p);
	}

	private JsonObject UpdateInt(Request r, string key)
	{
		Player p = GetPlayer(r.DeviceId);
		p.scores[key] = r.Int(key);
		return UserJson(p);
	}

	/// <summary>
	/// The saved status: every field the game sent, under the names it sent them; the counters
	/// (user_stateNN, push_flag, begginer_mission_N, icon_id, user_level) as numbers, as
	/// MainManager.UserStatusJson maps them, the texts (stars, items, comment) as strings.
	/// </summary>
	private JsonObject StatusJson(Player p)
	{
		JsonObject o = Obj("result", p.status.Count > 0, "user_id", p.userId, "resisteredId", p.resisteredId, "user_name", p.userName, "country_code", p.countryCode);
		foreach (KeyValuePair<string, string> kv in p.status) {
			int n;
			bool counter = kv.Key.StartsWith("user_state") || kv.Key.StartsWith("begginer_mission_") || kv.Key == "push_flag" || kv.Key == "icon_id" || kv.Key == "user_level";
			o[kv.Key] = counter && int.TryParse(kv.Value, out n) ? Node(n) : kv.Value;
		}
		o["eof"] = true;
		return o;
	}

	private JsonObject UpdateUserStatus(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		foreach (string key in r.form.AllKeys) {
			if (key == null || key == "device_id" || key == "delete_flg") continue;
			if (key == "user_name") {
				p.userName = r.Get(key);
			} else if (key == "country_code") {
				p.countryCode = r.Get(key);
			} else {
				p.status[key] = r.Get(key);
			}
		}
		JsonObject o = StatusJson(p);
		o["result"] = true;
		return o;
	}

	/// <summary>
	/// DeviceChangeCode.ChangeCode: a nine-digit code valid for seven days, with the invitation id it goes with.
	/// </summary>
	private JsonObject LoadChangeCode(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		p.changeCode = random.Next(100000000, 1000000000).ToString();
		p.changeCodeExpiry = Now().AddDays(7);
		return Obj("newDeviceChangeCode", p.changeCode, "expirationDatetime", p.changeCodeExpiry.ToString("yyyy-MM-dd HH:mm"), "resisteredId", p.resisteredId, "eof", true);
	}

	/// <summary>
	/// DeviceChangeCode.IsComplete: errorCode 1 for an unknown invitation id or a wrong code, 2 for an expired
	/// code. On success the account moves to the asking device and its saved status comes back.
	/// </summary>
	private JsonObject ExecuteDeviceChange(Request r)
	{
		Player p = players.FirstOrDefault(x => !x.bot && x.resisteredId == r.Get("invitation_code"));
		int error = 0;
		if (p == null || p.changeCode == null || p.changeCode != r.Get("change_code")) {
			error = 1;
		} else if (Now() > p.changeCodeExpiry) {
			error = 2;
		}
		if (error != 0) {
			return Obj("isComplete", false, "errorCode", error, "eof", true);
		}
		Player old = FindPlayer(r.DeviceId);
		if (old != null && old != p) {
			players.Remove(old);
		}
		p.deviceId = r.DeviceId;
		p.changeCode = null;
		JsonObject o = StatusJson(p);
		o["isComplete"] = true;
		o["errorCode"] = 0;
		return o;
	}

	/// <summary>
	/// LoginBonus.LoginBonusFlag: a bonus day once a day, rivals when asked, last week's challenge and group results
	/// until their rewards are taken.
	/// </summary>
	private JsonObject CheckUtil(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		DateTime today = Now().Date;
		int bonus = 0;
		if (p.lastBonusDay != today) {
			bonus = 1;
			p.renzoku = p.lastBonusDay == today.AddDays(-1) ? 1 : 0;
			p.lastBonusDay = today;
		}
		int vipTime = Math.Max(0, (int)(p.vipEnd - Now()).TotalSeconds);
		JsonObject o = Obj("bonus_flg", bonus, "is_renzoku", p.renzoku, "eof", true, "vip_id", vipTime > 0 ? p.vipId : 0, "vip_remaining_time", vipTime, "roulette_haba_type", 1);
		o["roulette_list"] = Node(roulette.Select(x => Obj("id", x[0], "r_id", x[1], "name", x[2], "weight", x[3], "e_cat", x[4], "e_id", x[5], "e_vol", x[6])));

		List<JsonObject> rivals = new List<JsonObject>();
		if (r.Get("get_rival_flag") == "1") {
			p.rivalEventId = Math.Max(p.rivalEventId, r.Int("rival_event_id")) + 1;
			List<Player> others = players.Where(x => x != p).OrderBy(x => random.Next()).Take(3).ToList();
			for (int k = 0; k < others.Count; k++) {
				JsonArray incentives = new JsonArray(Obj("incentive_type", 1, "incentive_volume", 300 * (k + 1)), Obj("incentive_type", 21, "incentive_volume", k + 1));
				rivals.Add(Obj("user_id", others[k].userId, "profile", others[k].profile, "user_name", others[k].userName, "current_stage", p.Stage + 2 * (k + 1), "incentive_list", incentives, "getFlag", false));
			}
		}
		o["rival_list"] = Node(rivals);
		o["rival_EndTime"] = rivals.Count > 0 ? 24 * 60 * 60 * 1000 : 0;
		o["rival_event_id"] = p.rivalEventId;

		int lastWeek = WeekId(Now()) - 1;
		int challengeRank = UnrewardedRank(x => x.challenge, p, lastWeek, 25);
		o["challenge_oldUserRank"] = challengeRank > 0 ? challengeRank : -1;
		o["challenge_oldUserPoint"] = challengeRank > 0 ? p.challenge[lastWeek].point : -1;

		int groupRank = UnrewardedRank(x => x.group, p, lastWeek, 30);
		o["group_oldUserRank"] = groupRank > 0 ? groupRank : -1;
		o["group_incentive"] = GroupIncentive(groupRank);
		return o;
	}

	/// <summary>
	/// LoginBonus.LoginBonusFlag.GroupMstIncentiveDto for a final group rank; all zero when there is none.
	/// </summary>
	private static JsonObject GroupIncentive(int rank)
	{
		int[][] tiers = { new int[] { 1, 21, 10, 1, 1000, 3 }, new int[] { 3, 21, 5, 1, 500, 2 }, new int[] { 10, 1, 300, 0, 0, 1 }, new int[] { 100, 1, 100, 0, 0, 1 } };
		int[] t = rank > 0 ? tiers.FirstOrDefault(x => rank <= x[0]) : null;
		if (t == null) {
			t = new int[6];
		}
		return Obj("id", Array.IndexOf(tiers, t) + 1, "max_rank", t[0], "incentive_type_1", t[1], "incentive_value_1", t[2], "incentive_type_2", t[3], "incentive_value_2", t[4],
			"incentive_type_3", 0, "incentive_value_3", 0, "incentive_type_4", 0, "incentive_value_4", 0, "ticket_value", t[5]);
	}

	/// <summary>
	/// DiamondShop.ProductInfo.
	/// </summary>
	private JsonObject LoadProductInfo(Request r)
	{
		GetPlayer(r.DeviceId);
		Func<object[], JsonObject> row = x => Obj("id", x[0], "productId", x[1], "name", x[2], "spriteName", x[3], "volume", x[4], "priceJp", x[5], "price", x[6], "descriptionJp", x[7], "description", x[8], "deleteFlg", x[9], "categoryId", x[10]);
		return Obj("productList", Node(products.Select(row)), "coinList", Node(coins.Select(row)), "othersList", Node(others.Select(row)));
	}

	/// <summary>
	/// InfomationManager.InfomationJson.
	/// </summary>
	private JsonObject GetInfomation(Request r)
	{
		return Obj("InfomationList", Node(notices.Select(n => Obj("id", n.id, "active", 1, "app_ver_min", 1, "app_ver_max", 9999, "type", n.type, "condition", n.condition, "size", n.size,
			"title_jp", n.title_jp, "title_en", n.title_en, "description_jp", n.description_jp, "description_en", n.description_en))));
	}

	/// <summary>
	/// TitleManager.BegginerMissionIncentiveJson: seven rows of BegginerMissionIncentiveDto.
	/// </summary>
	private JsonObject LoadBegginerMissionIncentive(Request r)
	{
		return Obj("begginerMissionIncentiveList", Node(missionIncentives.Select(x => Obj("mission_id", x[0], "item_type", x[1], "item_value", x[2]))), "eof", true);
	}

	#endregion

	#region presents

	private static JsonObject PresentJson(Present x)
	{
		return Obj("id", x.id, "userId", x.userId, "senderId", 0, "presentType", x.presentType, "elementId", x.elementId, "elementVolume", x.elementVolume, "isPending", 0,
			"insertDatetime", x.inserted.ToString("yyyy-MM-dd HH:mm"), "presentGetTime", x.received.HasValue ? x.received.Value.ToString("yyyy-MM-dd HH:mm") : string.Empty, "userMessage", x.userMessage);
	}

	/// <summary>
	/// GiftWinodw.Data.
	/// </summary>
	private static JsonObject PresentData(List<Present> list)
	{
		return Obj("page_max", 1, "present_list", Node(list.Select(PresentJson)));
	}

	/// <summary>
	/// Receiving a present moves it to the history; the answer is that present, or result false if it is gone.
	/// </summary>
	private JsonObject RequestPresentItem(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		int id = r.Int("present_id", r.Int("id", -1));
		Present present = p.presents.FirstOrDefault(x => x.id == id);
		if (present == null) {
			return Obj("result", false, "eof", true);
		}
		p.presents.Remove(present);
		present.received = Now();
		p.presentHistory.Insert(0, present);
		JsonObject o = PresentJson(present);
		o["result"] = true;
		o["eof"] = true;
		return o;
	}

	#endregion

	#region profile and scores

	/// <summary>
	/// RankingIndex / ChallengeRankingIndex / GroupRankingIndex.UserProfile; profile is null for an unknown user.
	/// </summary>
	private JsonObject LoadUserProfile(Request r)
	{
		Player p = FindPlayer(r.Int("user_id", -1));
		if (p == null) {
			return Obj("profile", null);
		}
		int count = Stat(p, "battle_count", Score(p, "c3_n"));
		int bingo = Stat(p, "battle_bingo_count", Score(p, "c3_2"));
		int cards = Stat(p, "battle_card_count", count);
		return Obj("profile", p.profile, "battle_count", count, "battle_card_count", cards, "battle_bingo_rate", Stat(p, "battle_bingo_rate", cards > 0 ? Math.Min(100, bingo * 100 / cards) : 0),
			"battle_bingo_count", bingo, "battle_open_time_ave", Stat(p, "battle_open_time_ave", 0), "party_ranking_rate", Stat(p, "party_ranking_rate", 0), "hard_stage_star", p.hardStar);
	}

	private static int Stat(Player p, string key, int def)
	{
		return p.stats.ContainsKey(key) ? p.stats[key] : def;
	}

	private static int Score(Player p, string key)
	{
		return p.scores.ContainsKey(key) ? p.scores[key] : 0;
	}

	private JsonObject UpdateUserProfile(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		if (r.form["profile"] != null) {
			p.profile = r.Get("profile");
		}
		foreach (string key in new string[] { "battle_count", "battle_card_count", "battle_bingo_rate", "battle_bingo_count", "battle_open_time_ave", "party_ranking_rate" }) {
			if (r.form[key] != null) {
				p.stats[key] = r.Int(key);
			}
		}
		return Obj("result", true, "eof", true);
	}

	private JsonObject UpdateHardStar(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		p.hardStar = r.Int("star");
		return Obj("result", true, "star", p.hardStar, "eof", true);
	}

	/// <summary>
	/// Battle results add up per category (coins, bingos, games played).
	/// </summary>
	private JsonObject UpdateUserScore(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		string c = "c" + r.Int("category_id", 3);
		// Category 1 (RankingManager.SetScoreNewVersion) sends totals: the stars of every world and the cleared stages.
		if (c == "c1") {
			p.scores[c] = r.Int("user_score");
			p.scores[c + "_2"] = r.Int("user_score2");
			return UserRank(p, c);
		}
		p.scores[c] = Score(p, c) + r.Int("user_score");
		p.scores[c + "_2"] = Score(p, c + "_2") + r.Int("user_score2");
		p.scores[c + "_n"] = Score(p, c + "_n") + 1;
		return UserRank(p, c);
	}

	private List<Player> ScoreRanking(string key)
	{
		return players.Where(x => Score(x, key) > 0).OrderByDescending(x => Score(x, key)).ThenBy(x => x.userId).ToList();
	}

	private JsonObject RankRow(Player x, int rank, int value, int value2)
	{
		return Obj("userId", x.userId, "deviceId", x.userId.ToString(), "userRank", rank, "profile", x.profile, "userName", x.userName, "countryCode", x.countryCode,
			"updateDatetime", Now().ToString("MM-dd HH:mm"), "userValue", value, "userValue2", value2);
	}

	private JsonObject UserRank(Player p, string key)
	{
		List<Player> ranking = ScoreRanking(key);
		int rank = ranking.IndexOf(p) + 1;
		return Obj("result", true, "userRank", rank, "userValue", Score(p, key), "userValue2", Score(p, key + "_2"), "eof", true);
	}

	/// <summary>
	/// The older slot/bet screens' score: user_value01 is the current point total.
	/// </summary>
	private JsonObject InsertUserScore(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		p.scores["point"] = r.Int("user_value01");
		return Obj("result", true, "userRank", ScoreRanking("point").IndexOf(p) + 1, "eof", true);
	}

	#endregion

	#region challenge

	/// <summary>
	/// ChallengeInfo.EventInformation for this week's challenge: play until Sunday 00:00, Sunday shows the records.
	/// </summary>
	private JsonObject LoadChallengeInfo(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		DateTime now = Now();
		int week = WeekId(now);
		DateTime start = WeekStart(week);
		DateTime ttlEnd = start.AddDays(6);
		DateTime end = start.AddDays(7).AddMinutes(-1);
		JsonObject bean = Obj("eventId", week, "eventName", "チャレンジ", "eventNameEn", "Challenge", "rankingType01", 1, "rankingType02", 2, "rankingType03", 0,
			"eventState01", 0, "eventState02", 0, "eventState03", 60, "eventState04", 5,
			"eventStartDatetime", Md(start, now), "eventEndDatetime", Md(end, now), "ttlStartDatetime", Md(start, now), "ttlEndDatetime", Md(ttlEnd > now ? ttlEnd : end, now),
			"ttlStartDatetimeEn", Md(start, now), "ttlEndDatetimeEn", Md(ttlEnd > now ? ttlEnd : end, now), "ServerTime", Md(now, now),
			"description01", string.Empty, "description02", "1", "description03", string.Empty, "description01En", string.Empty, "description02En", "5_10_20_30", "description03En", string.Empty,
			"rewardFlag", 0, "activeFlag", 1);

		List<KeyValuePair<Player, EventEntry>> ranking = Ranking(x => x.challenge, week, 25);
		JsonObject o = Obj("eventInfoBean", bean, "eventInfoBean2", null, "isTtlStart", now < ttlEnd ? 1 : 0, "isSunday", now.DayOfWeek == DayOfWeek.Sunday ? 1 : 0,
			"maxScore", ranking.Count > 0 ? ranking[0].Value.point : 0, "maxScore2", ranking.Count > 0 ? ranking[0].Value.value2 : 0);
		o["eventRankList"] = Node(ranking.Take(100).Select((x, i) => RankRow(x.Key, i + 1, x.Value.point, x.Value.value2)));

		int rank = RankOf(ranking, p);
		EventEntry mine = Entry(p.challenge, p, week, 25, false);
		int oldRank = UnrewardedRank(x => x.challenge, p, week - 1, 25);
		if (mine != null || oldRank > 0) {
			JsonObject self = RankRow(p, rank, mine != null ? mine.point : 0, mine != null ? mine.value2 : 0);
			self["oldUserRank"] = oldRank;
			o["selfRankDto"] = self;
		}
		KeyValuePair<Player, EventEntry> rival = rank > 1 ? ranking[rank - 2] : ranking.FirstOrDefault(x => x.Key != p);
		if (rival.Key != null) {
			o["rivalId"] = rival.Key.userId;
			o["rivalScore"] = rival.Value.point;
			o["rivalName"] = rival.Key.userName;
			o["rivalCatId"] = rival.Key.Avatar;
			o["rivalBedId"] = 1;
		}
		return o;
	}

	/// <summary>
	/// A challenge result: user_value01 cleared sheets, user_value02 time; the best one of the week is kept.
	/// </summary>
	private JsonObject InsertChallengeScore(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		int week = WeekId(Now());
		EventEntry e = Entry(p.challenge, p, week, 25, true);
		int sheets = r.Int("user_value01", r.Int("user_score"));
		int time = r.Int("user_value02", r.Int("user_score2"));
		if (sheets > e.point || (sheets == e.point && time < e.value2)) {
			e.point = sheets;
			e.value2 = time;
			e.updated = Now();
		}
		return Obj("result", true, "userRank", RankOf(Ranking(x => x.challenge, week, 25), p), "userValue", e.point, "userValue2", e.value2, "eof", true);
	}

	private static JsonObject Rewarded(Dictionary<int, EventEntry> entries, int week)
	{
		EventEntry e;
		bool found = entries.TryGetValue(week, out e) && !e.rewarded;
		if (found) {
			e.rewarded = true;
		}
		return Obj("result", found, "eof", true);
	}

	#endregion

	#region party

	/// <summary>
	/// NewPartyBattleInfoManager.PartyMstDataDto rows: rank 0 is where everyone starts, rank 22 the top.
	/// target_point is the rank score that reaches the rank, borderline_point the week's points that keep it.
	/// </summary>
	private static IEnumerable<JsonObject> PartyMst()
	{
		for (int r = 0; r <= PartyTopRank; r++) {
			yield return Obj("rank_id", r, "min_event_id", 1, "rank_name", "Rank " + (r + 1), "loginbonus_ticket", 1 + r / 11, "need_seat", Math.Min(4, 1 + r / 6),
				"target_point", PartyTarget(r), "borderline_point", r * 10, "bot", 3 + r / 5, "ball_count", 60 - r,
				"incentive_ticket", r > 0 ? 1 + r / 4 : 0, "incentive_diamond", r >= 8 ? r / 4 : 0, "cpu_delay_hole", 3 - r / 8, "cpu_miss_probability", 30 - r, "cpu_shake_width", 10 - r / 3);
		}
	}

	private static int PartyTarget(int rank)
	{
		return rank * rank * 20;
	}

	/// <summary>
	/// At a new week the last week is settled: its reward is kept for getreward, and a rank whose week points
	/// stayed under its borderline drops by one.
	/// </summary>
	private void SettlePartyWeek(Player p, int week)
	{
		if (p.partyWeek == week) {
			return;
		}
		EventEntry last;
		if (p.partyWeek > 0 && p.party.TryGetValue(p.partyWeek, out last)) {
			p.partyReward = p.partyRank;
			p.partyRewardScore = last.point;
			if (last.point < p.partyRank * 10 && p.partyRank > 0) {
				p.partyRank--;
				p.partyScore = PartyTarget(p.partyRank);
			}
		}
		p.partyWeek = week;
	}

	private JsonObject PartyUser(Player p, int week)
	{
		EventEntry e = Entry(p.party, p, week, 500, false);
		return Obj("event_id", week, "user_id", p.userId, "current_rank", p.partyRank, "rank_score", p.partyScore + (p.bot && e != null ? e.point : 0),
			"current_score", e != null ? e.point : -1, "reward_flag", 0, "set_avatar_id", p.Avatar, "user_name", p.userName);
	}

	/// <summary>
	/// NewPartyBattleInfoManager.PartyInfoJson: a weekly party ending Sunday 23:00.
	/// </summary>
	private JsonObject LoadPartyInfo(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		DateTime now = Now();
		int week = WeekId(now);
		SettlePartyWeek(p, week);
		DateTime end = WeekStart(week).AddDays(7).AddHours(-1);
		JsonObject o = Obj("active", true, "lastTime", (int)Math.Max(0, (end - now).TotalSeconds), "event_id", week, "reward_ad_get_ticket", 1, "reward_ad_cooltime", 30 * 60,
			"cpu_delay_hole", "3", "cpu_miss_probability", "20", "eventEndDatetime", Md(end, now), "serverTime", Md(now, now),
			"user_data", PartyUser(p, week), "mstDataList", Node(PartyMst()),
			"mstDataGameRankList", Node(new string[] { "2.0", "1.5", "1.2", "1.0" }.Select((m, i) => Obj("event_id", week, "rank", i + 1, "magnification", m))),
			"notificationList", new JsonArray(), "reward", p.partyReward, "rewardscore", p.partyRewardScore, "ranking_active", now < end);
		return o;
	}

	private JsonObject PartyGetReward(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		bool had = p.partyReward > 0;
		p.partyReward = 0;
		p.partyRewardScore = 0;
		return Obj("result", had, "eof", true);
	}

	/// <summary>
	/// Points won in a party (including ones not sent before) add to the week and to the rank score, which
	/// raises the rank when it reaches the next target.
	/// </summary>
	private JsonObject PartyPoint(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		int week = WeekId(Now());
		SettlePartyWeek(p, week);
		int point = Math.Max(0, r.Int("point"));
		EventEntry e = Entry(p.party, p, week, 500, true);
		e.point += point;
		e.updated = Now();
		p.partyScore += point;
		while (p.partyRank < PartyTopRank && p.partyScore >= PartyTarget(p.partyRank + 1)) {
			p.partyRank++;
		}
		return Obj("result", true, "user_data", PartyUser(p, week), "eof", true);
	}

	/// <summary>
	/// NewPartyBattleInfoManager.PartyRankingJson for this week, or last week with last_week=1.
	/// </summary>
	private JsonObject PartyRanking(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		int week = WeekId(Now()) - (r.Int("last_week") == 1 ? 1 : 0);
		List<KeyValuePair<Player, EventEntry>> ranking = Ranking(x => x.party, week, 500);
		return Obj("eventId", week, "user_data", PartyUser(p, week), "user_rank", RankOf(ranking, p),
			"eventRankList", Node(ranking.Take(100).Select(x => PartyUser(x.Key, week))));
	}

	/// <summary>
	/// NewPartyBattleInfoManager.PartyBattleUser2Json: limit other players to play against.
	/// </summary>
	private JsonObject PartyBattleUser(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		List<Player> others = players.Where(x => x != p).OrderBy(x => random.Next()).Take(Math.Max(0, r.Int("limit", 3))).ToList();
		return Obj("UserList", Node(others.Select(x => Obj("user_id", x.userId, "userName", x.userName, "set_avatar_id", x.Avatar))));
	}

	#endregion

	#region group

	/// <summary>
	/// GroupManager.GroupRankingJson: a weekly ranking of difficult-stage points.
	/// </summary>
	private JsonObject LoadGroupInfo(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		DateTime now = Now();
		int week = WeekId(now);
		EventEntry mine = Entry(p.group, p, week, 30, r.Int("new_user") == 1);
		List<KeyValuePair<Player, EventEntry>> ranking = Ranking(x => x.group, week, 30);
		int rank = RankOf(ranking, p);
		DateTime end = WeekStart(week).AddDays(7).AddMinutes(-1);
		return Obj("ServerTime", Md(now, now), "eventEndDatetime", Md(end, now), "active", true, "eventId", week,
			"selfRankDto", Obj("point", mine != null ? mine.point : 0, "rank", rank, "group_category", 1, "reward_flag", 0),
			"eventRankList", Node(ranking.Take(100).Select(x => Obj("event_id", week, "user_id", x.Key.userId, "group_category", 1, "be_stage_no", x.Value.beStage, "af_stage_no", x.Value.afStage,
				"be_hard_stage_no", x.Value.beHardStage, "af_hard_stage_no", x.Value.afHardStage, "point", x.Value.point, "reward_flag", x.Value.rewarded ? 1 : 0,
				"set_avatar_id", x.Key.Avatar, "user_name", x.Key.userName))));
	}

	private JsonObject GroupUserData(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		bool fresh = !p.group.ContainsKey(WeekId(Now()));
		EventEntry e = Entry(p.group, p, WeekId(Now()), 30, true);
		e.afStage = r.Int("current_stage");
		e.afHardStage = r.Int("current_hard_stage");
		if (fresh) {
			e.beStage = e.afStage;
			e.beHardStage = e.afHardStage;
		}
		return Obj("result", true, "eof", true);
	}

	/// <summary>
	/// The game sends its whole count of marked difficult stages, so the point is replaced, not added.
	/// </summary>
	private JsonObject GroupPoint(Request r)
	{
		Player p = GetPlayer(r.DeviceId);
		EventEntry e = Entry(p.group, p, WeekId(Now()), 30, true);
		e.point = r.Int("point");
		e.updated = Now();
		return Obj("result", true, "point", e.point, "eof", true);
	}

	#endregion

	#region histories and sharing

	private History Record(Request r)
	{
		History h = new History() { path = r.path, deviceId = r.DeviceId, time = Now(), fields = new Dictionary<string, string>() };
		foreach (string key in r.form.AllKeys) {
			if (key != null) {
				h.fields[key] = r.Get(key);
			}
		}
		histories.Add(h);
		return h;
	}

	private JsonObject InsertHistory(Request r)
	{
		History h = Record(r);
		return Obj("result", true, "count", histories.Count(x => x.deviceId == h.deviceId && x.path == h.path), "eof", true);
	}

	/// <summary>
	/// Purchases are recorded; a VIP pass (vipN) is kept for its days (the settings' rows 146-149), which
	/// user/checkUtil2 answers. The answer, which the game doesn't read, stays "not reflected".
	/// </summary>
	private JsonObject ReflectPurchase(Request r)
	{
		Record(r);
		string product = r.Get("product_id") ?? string.Empty;
		if (product.StartsWith("vip")) {
			Player p = GetPlayer(r.DeviceId);
			p.vipId = int.Parse(product.Substring(3));
			string days = (string)others.First(x => (int)x[0] == 145 + p.vipId)[3];
			p.vipEnd = Now().AddDays(int.Parse(days.Replace("day", string.Empty)));
		}
		return Obj("result", false, "isComplete", false, "errorCode", 1, "eof", true);
	}

	/// <summary>
	/// Cross.UtilityJsonObject: how many times today this device shared with this type, this one included.
	/// </summary>
	private JsonObject CountShare(Request r)
	{
		History h = Record(r);
		string type = r.Get("type");
		int count = histories.Count(x => x.deviceId == h.deviceId && x.path == h.path && x.time.Date == h.time.Date && x.fields.ContainsKey("type") && x.fields["type"] == type);
		return Obj("result", true, "count", count, "eof", true);
	}

	#endregion

	#region CF.User

	private JsonObject CFUserJson(Player p)
	{
		return Obj("result", true, "user", Obj("GenerateId", p.deviceId, "userId", p.userId), "serverDateTime", Now().ToString("yyyy-MM-dd HH:mm:ss"));
	}

	/// <summary>
	/// Only an id that registration gave signs in.
	/// </summary>
	private JsonObject CFLogin(Request r)
	{
		string id = r.Get("generate_id");
		Player p = id.Length > 0 ? FindPlayer(id) : null;
		if (p == null || p.bot) {
			return Obj("result", false, "error", "unknown generate_id");
		}
		return CFUserJson(p);
	}

	#endregion
}
