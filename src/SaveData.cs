/*
 * Keeps the player's progress in one Data object plus the star lists of the other worlds, reads
 * them from two database tables when the object wakes, and writes them back on pause, on quit and
 * after each stage unlock. Awake makes the first instance the shared one, keeps it across scenes
 * and loads; Update then runs PassTime every frame, which refills lives, counts timers down and
 * can open locked stages when their time runs out. Numbers and flags go to an int table and texts
 * and fractional timers to a string table, each row keyed by its enum position, and the saved
 * moment lets Load run the timers on for the time away. The play-lock methods all work from
 * data.playLockStage: star sums over the 15 stages before it, a diamond price from how many locks
 * were passed, and AddPlayLockStage to move it on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// セーブデータ.
/// </summary>
public class SaveData : MonoBehaviour
{
	/// <summary>
	/// 進捗状態.
	/// </summary>
	[Serializable]
	public class Data
	{
		// ユーザー
		public int user_id = 0;
		public string userName = string.Empty;
		public string resisteredId = string.Empty;
		/// <summary>1 for players who started with the level system; they meet the level gates.</summary>
		public int newUser = 1;
		/// <summary>
		/// Starts at 1; LoadLevel looks up the master row for level + 1 to find the next level.
		/// </summary>
		public int level = 1;
		public int my_Avatar = 1;
		public int vip_id;
		public int adUser;
		public int tutorialSkip;
		// ログイン
		public int loginTotal;
		public int continueLoginTotal;
		public int continueLoginTotalCat;
		public int totalLoginDay;
		public int totalLoginDayCat;
		public int totalVipLoginDay;
		// ライフ
		public int chancePoint = lifeBase;
		/// <summary>Lives above the base of 5 that the player may hold.</summary>
		public int addChance;
		/// <summary>Seconds until the next life comes back.</summary>
		public float addChanceTimer = addChanceTime;
		/// <summary>
		/// Seconds, cut toward 0 by PassTime and never below it; saved as text in the string table.
		/// </summary>
		public float freeLifeTimer;
		/// <summary>Total stars when the free-life star meter started; -1 while it is not running.</summary>
		public int freeLifeStartStar = -1;
		// 通貨・アイテム
		public int coinNum;
		public int diamondPoint;
		public int continuePoint;
		public int eventContinueTicket;
		public int hammerPoint;
		public int rainbowPoint;
		public int bombPoint;
		public int crossPoint;
		public int movePlus;
		public int shuffleNum;
		public int ticket;
		public int freeticket;
		public int buyticket;
		/// <summary>
		/// Starts at catCapacityBase (5) and is saved in the int table like the other counts.
		/// </summary>
		public int catCapacityCurrent = catCapacityBase;
		// 設定
		public bool muteFlag;
		public bool muteSEFlag;
		/// <summary>True turns the life notification off.</summary>
		public bool notificationFlag;
		public bool babyNotificationFlag = true;
		public bool pushNotificationFlag = true;
		public bool powersavingmode;
		// ステージ
		/// <summary>Stars of the normal world's stages, index 0 for stage 1.</summary>
		public List<int> stageStars = new List<int>();
		/// <summary>The first stage number that stays locked until one of the unlocks.</summary>
		public int playLockStage = playLockStageSpan + 1;
		/// <summary>
		/// Seconds left on the time unlock; 0 means no count is running. When one PassTime step
		/// reaches it while it is still above 0, the stages open with PlayUnlockType.Time.
		/// </summary>
		public float playLockTimer;
		/// <summary>
		/// Raised by one on each Stroke unlock in AddPlayLockStage and by nothing else in this
		/// class.
		/// </summary>
		public int unlockBattle;
		public int stage_bingoCount;
		public int begginer_mission1;
		public int begginer_mission2;
		public int begginer_mission3;
		public int begginer_mission4;
		public int begginer_mission5;
		public int begginer_mission6;
		public int begginer_mission7;
		// バトル・パーティ
		public int battleNum;
		public int my_BattleNum;
		public int my_BattleCardNum;
		public int my_BattleBingoNum;
		public int my_BattleOpenCountNum;
		/// <summary>
		/// A float, so it is kept in the string table rather than the int table.
		/// </summary>
		public float my_BattleCountTime;
		public int my_PartyCount;
		public int my_Party1st;
		public int my_PartyRankingCount;
		public int getRankupFirstReward;
		// チャレンジ
		public int my_ChallengeMAXSheet;
		public int my_ChallengeTrophyGoldSmall;
		public int my_ChallengeTrophyGoldMiddle;
		public int my_ChallengeTrophyGoldBig;
		public int my_ChallengeTrophySilverSmall;
		public int my_ChallengeTrophySilverMiddle;
		public int my_ChallengeTrophySilverBig;
		public int my_ChallengeTrophyBronzeSmall;
		public int my_ChallengeTrophyBronzeMiddle;
		public int my_ChallengeTrophyBronzeBig;
		public int challengeEventId;
		public int challengeEventCount;
		public int challengeEventArrival;
		/// <summary>
		/// Counted down to 0 by PassTime with the other timers below.
		/// </summary>
		public float challengeRewardTimer;
		// イベント・広告
		public int groupEventId;
		public int rivalEventId;
		public float rivalChallengeTimer;
		public int unityAdsDaily;
		public int unityAdsHeartNum;
		public float rewardTicketCoolTimer;
		public int facebookInviteNum;
		public int friendStrokeGetNum;
		public float firstPlayTimer;
		public float salePlayTimer;
		public float itemPackTimer;
	}

	/// <summary>
	/// Ids of the int table rows, one per saved number or flag. The Id of a row is the member's
	/// position, so members are only ever added before total.
	/// </summary>
	public enum tbl_data_int_index : int
	{
		/// <summary>
		/// The explicit 0 makes each later member's Id its position: newUser is 1, level 2, and so
		/// on; inserting a member in the middle would shift every later Id onto another field's
		/// saved row.
		/// </summary>
		user_id = 0,
		newUser,
		level,
		my_Avatar,
		vip_id,
		adUser,
		tutorialSkip,
		loginTotal,
		continueLoginTotal,
		continueLoginTotalCat,
		totalLoginDay,
		totalLoginDayCat,
		totalVipLoginDay,
		chancePoint,
		addChance,
		freeLifeStartStar,
		coinNum,
		diamondPoint,
		continuePoint,
		eventContinueTicket,
		hammerPoint,
		rainbowPoint,
		bombPoint,
		crossPoint,
		movePlus,
		shuffleNum,
		ticket,
		freeticket,
		buyticket,
		catCapacityCurrent,
		muteFlag,
		muteSEFlag,
		notificationFlag,
		babyNotificationFlag,
		pushNotificationFlag,
		powersavingmode,
		playLockStage,
		unlockBattle,
		stage_bingoCount,
		begginer_mission1,
		begginer_mission2,
		begginer_mission3,
		begginer_mission4,
		begginer_mission5,
		begginer_mission6,
		begginer_mission7,
		battleNum,
		my_BattleNum,
		my_BattleCardNum,
		my_BattleBingoNum,
		my_BattleOpenCountNum,
		my_PartyCount,
		my_Party1st,
		my_PartyRankingCount,
		getRankupFirstReward,
		my_ChallengeMAXSheet,
		my_ChallengeTrophyGoldSmall,
		my_ChallengeTrophyGoldMiddle,
		my_ChallengeTrophyGoldBig,
		my_ChallengeTrophySilverSmall,
		my_ChallengeTrophySilverMiddle,
		my_ChallengeTrophySilverBig,
		my_ChallengeTrophyBronzeSmall,
		my_ChallengeTrophyBronzeMiddle,
		my_ChallengeTrophyBronzeBig,
		challengeEventId,
		challengeEventCount,
		challengeEventArrival,
		groupEventId,
		rivalEventId,
		unityAdsDaily,
		unityAdsHeartNum,
		facebookInviteNum,
		friendStrokeGetNum,
		/// <summary>
		/// Not a row: the count of row Ids, 74 here, and the place where new members go.
		/// </summary>
		total,
	}

	/// <summary>
	/// Ids of the string table rows: texts, and numbers with a fraction or beyond int, written with
	/// the invariant culture. The order stays fixed, as with the int table.
	/// </summary>
	public enum tbl_data_str_index : int
	{
		/// <summary>
		/// userName is row 0. logoutTime (row 2) has no Data field; Save writes the save moment
		/// into it and Load reads it back.
		/// </summary>
		userName = 0,
		resisteredId,
		logoutTime,
		addChanceTimer,
		freeLifeTimer,
		playLockTimer,
		my_BattleCountTime,
		challengeRewardTimer,
		rivalChallengeTimer,
		rewardTicketCoolTimer,
		firstPlayTimer,
		salePlayTimer,
		itemPackTimer,
		/// <summary>
		/// Not a row: the count of string row Ids, 13 here.
		/// </summary>
		total,
	}

	/// <summary>
	/// ステージ解放の方法.
	/// </summary>
	public enum PlayUnlockType
	{
		/// <summary>
		/// Star and Buy get no extra step in AddPlayLockStage beyond opening the stages; Time is
		/// the type PassTime passes when the lock's count ends.
		/// </summary>
		Star,
		Stroke,
		Time,
		Diamond,
		Buy,
	}

	/// <summary>
	/// 進捗状態（ノーマル以外のワールド）.
	/// </summary>
	[Serializable]
	public class StageStarsData
	{
		/// <summary>
		/// Stars per difficult stage, index 0 for its first stage; PassTime pads difficult2 to this
		/// length.
		/// </summary>
		public List<int> difficult = new List<int>();
		/// <summary>1 for each difficult stage replayed after both worlds were finished.</summary>
		public List<int> difficult2 = new List<int>();
		public List<int> eventStage1 = new List<int>();
		public List<int> saturday_sunday = new List<int>();
		public List<int> monday = new List<int>();
		public List<int> tuesday = new List<int>();
		public List<int> wednesday = new List<int>();
		public List<int> thursday = new List<int>();
		public List<int> friday = new List<int>();
	}

	/// <summary>ライフの基本上限</summary>
	public const int lifeBase = 5;
	/// <summary>ライフが1つ戻るまでの時間（秒）</summary>
	public const float addChanceTime = 1800f;
	public const int catCapacityBase = 5;
	/// <summary>
	/// Stages in each locked block: the lock moves on by this many, and the star unlock counts this
	/// many stages before it. The first lock sits at 16.
	/// </summary>
	public const int playLockStageSpan = 15;
	/// <summary>
	/// Average stars per stage needed for the star unlock: 15 × 2.25 = 33.75, rounded up to 34 by
	/// CalcNeedPlayLockStageStarNum.
	/// </summary>
	public const float playLockStageUnlockStar = 2.25f;

	/// <summary>
	/// インスタンス.
	/// </summary>
	public static SaveData instance;

	/// <summary>
	/// Player database; when it or its dbManager is missing, Load and Save return at once and the
	/// defaults of a new player stay.
	/// </summary>
	public ORMAccess oRMAccess;
	/// <summary>
	/// Master database for levels, skills, dogs and stage coins; without it nextLevel is null, the
	/// lists stay empty and GetStageCoinNum gives 0.
	/// </summary>
	public ORMAccessMst oRMAccessMst;

	/// <summary>
	/// ゲームデータ.
	/// </summary>
	public Data data = new Data();
	/// <summary>
	/// Stars of the other worlds, loaded and saved next to data.stageStars in the same transaction.
	/// </summary>
	public StageStarsData stageStarsData = new StageStarsData();

	/// <summary>Seconds of VIP left, from the login bonus; not saved.</summary>
	public float vip_remaining_time;
	/// <summary>Seconds the VIP takes off the time a life needs to come back; not saved.</summary>
	public int addChanceMinusTime;
	public int loginEatNum;
	public int loginStrokeNum;

	public bool playLockFlag;
	/// <summary>
	/// Set by AddPlayLockStage; nothing in this class clears it.
	/// </summary>
	public bool playUnlockFlag;

	/// <summary>
	/// The master row for data.level + 1, or null at the top level or without the master database.
	/// </summary>
	public Mst_Level nextLevel;
	public bool levelMax;
	/// <summary>
	/// Skills in master order; GetSkillCoolTime reads skill_id n at index n - 1.
	/// </summary>
	public List<Mst_Skill> skillList = new List<Mst_Skill>();
	/// <summary>
	/// Searched by image_id in SearchCat; filled only when the master database is present.
	/// </summary>
	public List<Mst_Cat> mst_catList = new List<Mst_Cat>();
	/// <summary>
	/// The player's dog items, replaced as a whole by LoadUserCat.
	/// </summary>
	public List<Tbl_User_Item> userCatList = new List<Tbl_User_Item>();

	/// <summary>
	/// データ初期化.
	/// </summary>
	private void Awake()
	{
		// A second SaveData, such as one in a scene loaded later, destroys only its own component
		// and leaves the first one as the shared instance.
		if (instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		instance = this;
		// Kept across scene loads so instance and its data stay valid in every scene.
		DontDestroyOnLoad(gameObject);
		// Loaded in Awake so data holds the saved values before Start runs on the objects loaded
		// with it.
		Load();
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		// Every frame, so lives and count-downs advance while the game is open.
		PassTime(Time.deltaTime);
	}

	private void OnApplicationPause(bool pause)
	{
		// Only going into the pause writes the save, with the logout time that Load later reads;
		// the resume writes nothing.
		if (pause)
		{
			Save();
		}
	}

	private void OnApplicationQuit()
	{
		Save();
	}

	/// <summary>
	/// Runs the timers on by some seconds: lives come back, and count-downs stop at 0.
	/// </summary>
	private void PassTime(float seconds)
	{
		// Zero or negative steps do nothing, which also keeps a clock set back before the saved
		// logout time from taking time off the timers.
		if (seconds <= 0f)
		{
			return;
		}

		// Time per life: 1800 s less the VIP cut, but at least 60 s. A cut of 600 gives 1200 s; a
		// cut of 1790 gives 60 s.
		float interval = Math.Max(60f, addChanceTime - addChanceMinusTime);
		// At the cap (5 plus addChance) the timer is held full, so the first life spent starts a
		// whole interval.
		if (data.chancePoint >= lifeBase + data.addChance)
		{
			data.addChanceTimer = interval;
		}
		else
		{
			data.addChanceTimer -= seconds;
			// Each whole interval past zero gives one life, so a long absence gives several at
			// once. With interval 1800: 2 lives, timer 100, a 4000 s step gives −3900, then 3
			// lives (−2100), 4 (−300), 5 (1500), and the loop stops at the cap.
			while (data.addChanceTimer <= 0f && data.chancePoint < lifeBase + data.addChance)
			{
				data.chancePoint++;
				data.addChanceTimer += interval;
			}
			// Once the cap is reached the leftover time is dropped and the timer reset, so the
			// 1500 s of that example become 1800.
			if (data.chancePoint >= lifeBase + data.addChance)
			{
				data.addChanceTimer = interval;
			}
		}

		data.freeLifeTimer = CountDown(data.freeLifeTimer, seconds);
		// Checked before the count-down below clears the timer. AddPlayLockStage sets the timer to
		// 0 and saves, so one run-out opens one block; a timer already at 0 never triggers this.
		if (data.playLockTimer > 0f && data.playLockTimer <= seconds)
		{
			// The lock's count ran out: the stages open as the time row opens them.
			AddPlayLockStage(PlayUnlockType.Time);
		}
		data.playLockTimer = CountDown(data.playLockTimer, seconds);
		data.challengeRewardTimer = CountDown(data.challengeRewardTimer, seconds);
		data.rivalChallengeTimer = CountDown(data.rivalChallengeTimer, seconds);
		data.rewardTicketCoolTimer = CountDown(data.rewardTicketCoolTimer, seconds);
		data.firstPlayTimer = CountDown(data.firstPlayTimer, seconds);
		data.salePlayTimer = CountDown(data.salePlayTimer, seconds);
		data.itemPackTimer = CountDown(data.itemPackTimer, seconds);
		// VIP time runs down here, but Save does not write it.
		vip_remaining_time = CountDown(vip_remaining_time, seconds);

		// difficult2 is read by stage index once the difficult world is finished, so it keeps an
		// entry for every difficult stage reached.
		while (stageStarsData.difficult2.Count < stageStarsData.difficult.Count)
		{
			// Example: 12 difficult entries and 10 in difficult2 add two zeros, at indexes 10 and
			// 11, so reads by a difficult stage's index stay in range.
			stageStarsData.difficult2.Add(0);
		}
	}

	/// <summary>
	/// Example: a timer of 5 with a step of 8 gives 0, not −3; a timer that is already negative
	/// also becomes 0.
	/// </summary>
	private static float CountDown(float timer, float seconds)
	{
		return timer > seconds ? timer - seconds : 0f;
	}

	/// <summary>
	/// データ読み込み.
	/// </summary>
	private void Load()
	{
		// Without a database the defaults of a new player stay.
		if (oRMAccess == null || oRMAccess.dbManager == null)
		{
			return;
		}

		// Filled in a fresh object and swapped in only after every row and star list is read, so a
		// read that throws leaves the current data in place.
		Data data = new Data();

		// Rows by Id; if the table holds one Id twice, the last row read wins.
		Dictionary<int, int> ints = new Dictionary<int, int>();
		foreach (Tbl_Data_Int row in oRMAccess.GetDataInt())
		{
			ints[row.Id] = row.Data;
		}
		Dictionary<int, string> strs = new Dictionary<int, string>();
		foreach (Tbl_Data_Str row in oRMAccess.GetDataStr())
		{
			strs[row.Id] = row.Data;
		}

		// Rows not in the table yet leave the field's default.
		data.user_id = ReadInt(ints, tbl_data_int_index.user_id, data.user_id);
		data.newUser = ReadInt(ints, tbl_data_int_index.newUser, data.newUser);
		data.level = ReadInt(ints, tbl_data_int_index.level, data.level);
		data.my_Avatar = ReadInt(ints, tbl_data_int_index.my_Avatar, data.my_Avatar);
		data.vip_id = ReadInt(ints, tbl_data_int_index.vip_id, data.vip_id);
		data.adUser = ReadInt(ints, tbl_data_int_index.adUser, data.adUser);
		data.tutorialSkip = ReadInt(ints, tbl_data_int_index.tutorialSkip, data.tutorialSkip);
		data.loginTotal = ReadInt(ints, tbl_data_int_index.loginTotal, data.loginTotal);
		data.continueLoginTotal = ReadInt(ints, tbl_data_int_index.continueLoginTotal, data.continueLoginTotal);
		data.continueLoginTotalCat = ReadInt(ints, tbl_data_int_index.continueLoginTotalCat, data.continueLoginTotalCat);
		data.totalLoginDay = ReadInt(ints, tbl_data_int_index.totalLoginDay, data.totalLoginDay);
		data.totalLoginDayCat = ReadInt(ints, tbl_data_int_index.totalLoginDayCat, data.totalLoginDayCat);
		data.totalVipLoginDay = ReadInt(ints, tbl_data_int_index.totalVipLoginDay, data.totalVipLoginDay);
		data.chancePoint = ReadInt(ints, tbl_data_int_index.chancePoint, data.chancePoint);
		data.addChance = ReadInt(ints, tbl_data_int_index.addChance, data.addChance);
		data.freeLifeStartStar = ReadInt(ints, tbl_data_int_index.freeLifeStartStar, data.freeLifeStartStar);
		data.coinNum = ReadInt(ints, tbl_data_int_index.coinNum, data.coinNum);
		data.diamondPoint = ReadInt(ints, tbl_data_int_index.diamondPoint, data.diamondPoint);
		data.continuePoint = ReadInt(ints, tbl_data_int_index.continuePoint, data.continuePoint);
		data.eventContinueTicket = ReadInt(ints, tbl_data_int_index.eventContinueTicket, data.eventContinueTicket);
		data.hammerPoint = ReadInt(ints, tbl_data_int_index.hammerPoint, data.hammerPoint);
		data.rainbowPoint = ReadInt(ints, tbl_data_int_index.rainbowPoint, data.rainbowPoint);
		data.bombPoint = ReadInt(ints, tbl_data_int_index.bombPoint, data.bombPoint);
		data.crossPoint = ReadInt(ints, tbl_data_int_index.crossPoint, data.crossPoint);
		data.movePlus = ReadInt(ints, tbl_data_int_index.movePlus, data.movePlus);
		data.shuffleNum = ReadInt(ints, tbl_data_int_index.shuffleNum, data.shuffleNum);
		data.ticket = ReadInt(ints, tbl_data_int_index.ticket, data.ticket);
		data.freeticket = ReadInt(ints, tbl_data_int_index.freeticket, data.freeticket);
		data.buyticket = ReadInt(ints, tbl_data_int_index.buyticket, data.buyticket);
		data.catCapacityCurrent = ReadInt(ints, tbl_data_int_index.catCapacityCurrent, data.catCapacityCurrent);
		// Flags are stored as 1 or 0; any nonzero stored value reads back as true.
		data.muteFlag = ReadInt(ints, tbl_data_int_index.muteFlag, data.muteFlag ? 1 : 0) != 0;
		data.muteSEFlag = ReadInt(ints, tbl_data_int_index.muteSEFlag, data.muteSEFlag ? 1 : 0) != 0;
		data.notificationFlag = ReadInt(ints, tbl_data_int_index.notificationFlag, data.notificationFlag ? 1 : 0) != 0;
		data.babyNotificationFlag = ReadInt(ints, tbl_data_int_index.babyNotificationFlag, data.babyNotificationFlag ? 1 : 0) != 0;
		data.pushNotificationFlag = ReadInt(ints, tbl_data_int_index.pushNotificationFlag, data.pushNotificationFlag ? 1 : 0) != 0;
		data.powersavingmode = ReadInt(ints, tbl_data_int_index.powersavingmode, data.powersavingmode ? 1 : 0) != 0;
		data.playLockStage = ReadInt(ints, tbl_data_int_index.playLockStage, data.playLockStage);
		data.unlockBattle = ReadInt(ints, tbl_data_int_index.unlockBattle, data.unlockBattle);
		data.stage_bingoCount = ReadInt(ints, tbl_data_int_index.stage_bingoCount, data.stage_bingoCount);
		data.begginer_mission1 = ReadInt(ints, tbl_data_int_index.begginer_mission1, data.begginer_mission1);
		data.begginer_mission2 = ReadInt(ints, tbl_data_int_index.begginer_mission2, data.begginer_mission2);
		data.begginer_mission3 = ReadInt(ints, tbl_data_int_index.begginer_mission3, data.begginer_mission3);
		data.begginer_mission4 = ReadInt(ints, tbl_data_int_index.begginer_mission4, data.begginer_mission4);
		data.begginer_mission5 = ReadInt(ints, tbl_data_int_index.begginer_mission5, data.begginer_mission5);
		data.begginer_mission6 = ReadInt(ints, tbl_data_int_index.begginer_mission6, data.begginer_mission6);
		data.begginer_mission7 = ReadInt(ints, tbl_data_int_index.begginer_mission7, data.begginer_mission7);
		data.battleNum = ReadInt(ints, tbl_data_int_index.battleNum, data.battleNum);
		data.my_BattleNum = ReadInt(ints, tbl_data_int_index.my_BattleNum, data.my_BattleNum);
		data.my_BattleCardNum = ReadInt(ints, tbl_data_int_index.my_BattleCardNum, data.my_BattleCardNum);
		data.my_BattleBingoNum = ReadInt(ints, tbl_data_int_index.my_BattleBingoNum, data.my_BattleBingoNum);
		data.my_BattleOpenCountNum = ReadInt(ints, tbl_data_int_index.my_BattleOpenCountNum, data.my_BattleOpenCountNum);
		data.my_PartyCount = ReadInt(ints, tbl_data_int_index.my_PartyCount, data.my_PartyCount);
		data.my_Party1st = ReadInt(ints, tbl_data_int_index.my_Party1st, data.my_Party1st);
		data.my_PartyRankingCount = ReadInt(ints, tbl_data_int_index.my_PartyRankingCount, data.my_PartyRankingCount);
		data.getRankupFirstReward = ReadInt(ints, tbl_data_int_index.getRankupFirstReward, data.getRankupFirstReward);
		data.my_ChallengeMAXSheet = ReadInt(ints, tbl_data_int_index.my_ChallengeMAXSheet, data.my_ChallengeMAXSheet);
		data.my_ChallengeTrophyGoldSmall = ReadInt(ints, tbl_data_int_index.my_ChallengeTrophyGoldSmall, data.my_ChallengeTrophyGoldSmall);
		data.my_ChallengeTrophyGoldMiddle = ReadInt(ints, tbl_data_int_index.my_ChallengeTrophyGoldMiddle, data.my_ChallengeTrophyGoldMiddle);
		data.my_ChallengeTrophyGoldBig = ReadInt(ints, tbl_data_int_index.my_ChallengeTrophyGoldBig, data.my_ChallengeTrophyGoldBig);
		data.my_ChallengeTrophySilverSmall = ReadInt(ints, tbl_data_int_index.my_ChallengeTrophySilverSmall, data.my_ChallengeTrophySilverSmall);
		data.my_ChallengeTrophySilverMiddle = ReadInt(ints, tbl_data_int_index.my_ChallengeTrophySilverMiddle, data.my_ChallengeTrophySilverMiddle);
		data.my_ChallengeTrophySilverBig = ReadInt(ints, tbl_data_int_index.my_ChallengeTrophySilverBig, data.my_ChallengeTrophySilverBig);
		data.my_ChallengeTrophyBronzeSmall = ReadInt(ints, tbl_data_int_index.my_ChallengeTrophyBronzeSmall, data.my_ChallengeTrophyBronzeSmall);
		data.my_ChallengeTrophyBronzeMiddle = ReadInt(ints, tbl_data_int_index.my_ChallengeTrophyBronzeMiddle, data.my_ChallengeTrophyBronzeMiddle);
		data.my_ChallengeTrophyBronzeBig = ReadInt(ints, tbl_data_int_index.my_ChallengeTrophyBronzeBig, data.my_ChallengeTrophyBronzeBig);
		data.challengeEventId = ReadInt(ints, tbl_data_int_index.challengeEventId, data.challengeEventId);
		data.challengeEventCount = ReadInt(ints, tbl_data_int_index.challengeEventCount, data.challengeEventCount);
		data.challengeEventArrival = ReadInt(ints, tbl_data_int_index.challengeEventArrival, data.challengeEventArrival);
		data.groupEventId = ReadInt(ints, tbl_data_int_index.groupEventId, data.groupEventId);
		data.rivalEventId = ReadInt(ints, tbl_data_int_index.rivalEventId, data.rivalEventId);
		data.unityAdsDaily = ReadInt(ints, tbl_data_int_index.unityAdsDaily, data.unityAdsDaily);
		data.unityAdsHeartNum = ReadInt(ints, tbl_data_int_index.unityAdsHeartNum, data.unityAdsHeartNum);
		data.facebookInviteNum = ReadInt(ints, tbl_data_int_index.facebookInviteNum, data.facebookInviteNum);
		data.friendStrokeGetNum = ReadInt(ints, tbl_data_int_index.friendStrokeGetNum, data.friendStrokeGetNum);

		data.userName = ReadStr(strs, tbl_data_str_index.userName, data.userName);
		data.resisteredId = ReadStr(strs, tbl_data_str_index.resisteredId, data.resisteredId);
		// Timers are parsed as invariant-culture floats; a missing row or unparsable text keeps
		// the default, such as 1800 for addChanceTimer.
		data.addChanceTimer = ReadFloat(strs, tbl_data_str_index.addChanceTimer, data.addChanceTimer);
		data.freeLifeTimer = ReadFloat(strs, tbl_data_str_index.freeLifeTimer, data.freeLifeTimer);
		data.playLockTimer = ReadFloat(strs, tbl_data_str_index.playLockTimer, data.playLockTimer);
		data.my_BattleCountTime = ReadFloat(strs, tbl_data_str_index.my_BattleCountTime, data.my_BattleCountTime);
		data.challengeRewardTimer = ReadFloat(strs, tbl_data_str_index.challengeRewardTimer, data.challengeRewardTimer);
		data.rivalChallengeTimer = ReadFloat(strs, tbl_data_str_index.rivalChallengeTimer, data.rivalChallengeTimer);
		data.rewardTicketCoolTimer = ReadFloat(strs, tbl_data_str_index.rewardTicketCoolTimer, data.rewardTicketCoolTimer);
		data.firstPlayTimer = ReadFloat(strs, tbl_data_str_index.firstPlayTimer, data.firstPlayTimer);
		data.salePlayTimer = ReadFloat(strs, tbl_data_str_index.salePlayTimer, data.salePlayTimer);
		data.itemPackTimer = ReadFloat(strs, tbl_data_str_index.itemPackTimer, data.itemPackTimer);

		// Each world's star list comes from its own stage type in the star table.
		data.stageStars = oRMAccess.GetStageStars(ORMAccess.StageType.Normal);
		StageStarsData stars = new StageStarsData();
		stars.difficult = oRMAccess.GetStageStars(ORMAccess.StageType.Difficult);
		stars.difficult2 = oRMAccess.GetStageStars(ORMAccess.StageType.Difficult2);
		stars.eventStage1 = oRMAccess.GetStageStars(ORMAccess.StageType.Event1);
		stars.saturday_sunday = oRMAccess.GetStageStars(ORMAccess.StageType.Saturday_Sunday);
		stars.monday = oRMAccess.GetStageStars(ORMAccess.StageType.Monday);
		stars.tuesday = oRMAccess.GetStageStars(ORMAccess.StageType.Tuesday);
		stars.wednesday = oRMAccess.GetStageStars(ORMAccess.StageType.Wednesday);
		stars.thursday = oRMAccess.GetStageStars(ORMAccess.StageType.Thursday);
		stars.friday = oRMAccess.GetStageStars(ORMAccess.StageType.Friday);

		// From here the loaded values are live, and PassTime below works on them rather than on
		// the defaults.
		this.data = data;
		stageStarsData = stars;

		// The time spent away runs the timers on, so lives come back while the game is closed.
		long logoutTime = 0;
		string logout;
		// The logout time counts only when present, a whole number in invariant form, and above 0;
		// otherwise no time away is applied.
		if (strs.TryGetValue((int)tbl_data_str_index.logoutTime, out logout) && long.TryParse(logout, NumberStyles.Integer, CultureInfo.InvariantCulture, out logoutTime) && logoutTime > 0)
		{
			// Ticks are 100 ns, so a gap of 36,000,000,000 ticks runs the timers on by 3600 s.
			// PassTime may call AddPlayLockStage here, which saves while the load is still
			// running.
			PassTime((float)TimeSpan.FromTicks(DateTime.UtcNow.Ticks - logoutTime).TotalSeconds);
		}

		// Without the master database the skill and dog lists keep what they held.
		if (oRMAccessMst != null && oRMAccessMst.dbManager != null)
		{
			skillList = oRMAccessMst.GetSkillList();
			mst_catList = oRMAccessMst.GetCatList();
		}
		// Dogs and the next level come last, after data.level is loaded, because LoadLevel looks
		// up data.level + 1.
		LoadUserCat();
		LoadLevel();
	}

	private static int ReadInt(Dictionary<int, int> rows, tbl_data_int_index index, int value)
	{
		int data;
		// A missing Id gives back the caller's default.
		return rows.TryGetValue((int)index, out data) ? data : value;
	}

	private static string ReadStr(Dictionary<int, string> rows, tbl_data_str_index index, string value)
	{
		string data;
		// A null stored text counts the same as a missing row.
		return rows.TryGetValue((int)index, out data) && data != null ? data : value;
	}

	private static float ReadFloat(Dictionary<int, string> rows, tbl_data_str_index index, float value)
	{
		string text;
		float data;
		// Invariant culture on both sides, as in WriteFloat, so a value saved under a
		// comma-decimal locale reads back the same.
		if (rows.TryGetValue((int)index, out text) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out data))
		{
			return data;
		}
		return value;
	}

	/// <summary>
	/// データ保存処理.
	/// </summary>
	public void Save()
	{
		// Without a database nothing is written.
		if (oRMAccess == null || oRMAccess.dbManager == null)
		{
			return;
		}

		// Every row of this save goes in one transaction, so either all of it is committed or, on
		// an exception, none of it.
		oRMAccess.BeginTransaction();
		try
		{
			WriteInt(tbl_data_int_index.user_id, data.user_id);
			WriteInt(tbl_data_int_index.newUser, data.newUser);
			WriteInt(tbl_data_int_index.level, data.level);
			WriteInt(tbl_data_int_index.my_Avatar, data.my_Avatar);
			WriteInt(tbl_data_int_index.vip_id, data.vip_id);
			WriteInt(tbl_data_int_index.adUser, data.adUser);
			WriteInt(tbl_data_int_index.tutorialSkip, data.tutorialSkip);
			WriteInt(tbl_data_int_index.loginTotal, data.loginTotal);
			WriteInt(tbl_data_int_index.continueLoginTotal, data.continueLoginTotal);
			WriteInt(tbl_data_int_index.continueLoginTotalCat, data.continueLoginTotalCat);
			WriteInt(tbl_data_int_index.totalLoginDay, data.totalLoginDay);
			WriteInt(tbl_data_int_index.totalLoginDayCat, data.totalLoginDayCat);
			WriteInt(tbl_data_int_index.totalVipLoginDay, data.totalVipLoginDay);
			WriteInt(tbl_data_int_index.chancePoint, data.chancePoint);
			WriteInt(tbl_data_int_index.addChance, data.addChance);
			WriteInt(tbl_data_int_index.freeLifeStartStar, data.freeLifeStartStar);
			WriteInt(tbl_data_int_index.coinNum, data.coinNum);
			WriteInt(tbl_data_int_index.diamondPoint, data.diamondPoint);
			WriteInt(tbl_data_int_index.continuePoint, data.continuePoint);
			WriteInt(tbl_data_int_index.eventContinueTicket, data.eventContinueTicket);
			WriteInt(tbl_data_int_index.hammerPoint, data.hammerPoint);
			WriteInt(tbl_data_int_index.rainbowPoint, data.rainbowPoint);
			WriteInt(tbl_data_int_index.bombPoint, data.bombPoint);
			WriteInt(tbl_data_int_index.crossPoint, data.crossPoint);
			WriteInt(tbl_data_int_index.movePlus, data.movePlus);
			WriteInt(tbl_data_int_index.shuffleNum, data.shuffleNum);
			WriteInt(tbl_data_int_index.ticket, data.ticket);
			WriteInt(tbl_data_int_index.freeticket, data.freeticket);
			WriteInt(tbl_data_int_index.buyticket, data.buyticket);
			WriteInt(tbl_data_int_index.catCapacityCurrent, data.catCapacityCurrent);
			WriteInt(tbl_data_int_index.muteFlag, data.muteFlag ? 1 : 0);
			WriteInt(tbl_data_int_index.muteSEFlag, data.muteSEFlag ? 1 : 0);
			WriteInt(tbl_data_int_index.notificationFlag, data.notificationFlag ? 1 : 0);
			WriteInt(tbl_data_int_index.babyNotificationFlag, data.babyNotificationFlag ? 1 : 0);
			WriteInt(tbl_data_int_index.pushNotificationFlag, data.pushNotificationFlag ? 1 : 0);
			WriteInt(tbl_data_int_index.powersavingmode, data.powersavingmode ? 1 : 0);
			WriteInt(tbl_data_int_index.playLockStage, data.playLockStage);
			WriteInt(tbl_data_int_index.unlockBattle, data.unlockBattle);
			WriteInt(tbl_data_int_index.stage_bingoCount, data.stage_bingoCount);
			WriteInt(tbl_data_int_index.begginer_mission1, data.begginer_mission1);
			WriteInt(tbl_data_int_index.begginer_mission2, data.begginer_mission2);
			WriteInt(tbl_data_int_index.begginer_mission3, data.begginer_mission3);
			WriteInt(tbl_data_int_index.begginer_mission4, data.begginer_mission4);
			WriteInt(tbl_data_int_index.begginer_mission5, data.begginer_mission5);
			WriteInt(tbl_data_int_index.begginer_mission6, data.begginer_mission6);
			WriteInt(tbl_data_int_index.begginer_mission7, data.begginer_mission7);
			WriteInt(tbl_data_int_index.battleNum, data.battleNum);
			WriteInt(tbl_data_int_index.my_BattleNum, data.my_BattleNum);
			WriteInt(tbl_data_int_index.my_BattleCardNum, data.my_BattleCardNum);
			WriteInt(tbl_data_int_index.my_BattleBingoNum, data.my_BattleBingoNum);
			WriteInt(tbl_data_int_index.my_BattleOpenCountNum, data.my_BattleOpenCountNum);
			WriteInt(tbl_data_int_index.my_PartyCount, data.my_PartyCount);
			WriteInt(tbl_data_int_index.my_Party1st, data.my_Party1st);
			WriteInt(tbl_data_int_index.my_PartyRankingCount, data.my_PartyRankingCount);
			WriteInt(tbl_data_int_index.getRankupFirstReward, data.getRankupFirstReward);
			WriteInt(tbl_data_int_index.my_ChallengeMAXSheet, data.my_ChallengeMAXSheet);
			WriteInt(tbl_data_int_index.my_ChallengeTrophyGoldSmall, data.my_ChallengeTrophyGoldSmall);
			WriteInt(tbl_data_int_index.my_ChallengeTrophyGoldMiddle, data.my_ChallengeTrophyGoldMiddle);
			WriteInt(tbl_data_int_index.my_ChallengeTrophyGoldBig, data.my_ChallengeTrophyGoldBig);
			WriteInt(tbl_data_int_index.my_ChallengeTrophySilverSmall, data.my_ChallengeTrophySilverSmall);
			WriteInt(tbl_data_int_index.my_ChallengeTrophySilverMiddle, data.my_ChallengeTrophySilverMiddle);
			WriteInt(tbl_data_int_index.my_ChallengeTrophySilverBig, data.my_ChallengeTrophySilverBig);
			WriteInt(tbl_data_int_index.my_ChallengeTrophyBronzeSmall, data.my_ChallengeTrophyBronzeSmall);
			WriteInt(tbl_data_int_index.my_ChallengeTrophyBronzeMiddle, data.my_ChallengeTrophyBronzeMiddle);
			WriteInt(tbl_data_int_index.my_ChallengeTrophyBronzeBig, data.my_ChallengeTrophyBronzeBig);
			WriteInt(tbl_data_int_index.challengeEventId, data.challengeEventId);
			WriteInt(tbl_data_int_index.challengeEventCount, data.challengeEventCount);
			WriteInt(tbl_data_int_index.challengeEventArrival, data.challengeEventArrival);
			WriteInt(tbl_data_int_index.groupEventId, data.groupEventId);
			WriteInt(tbl_data_int_index.rivalEventId, data.rivalEventId);
			WriteInt(tbl_data_int_index.unityAdsDaily, data.unityAdsDaily);
			WriteInt(tbl_data_int_index.unityAdsHeartNum, data.unityAdsHeartNum);
			WriteInt(tbl_data_int_index.facebookInviteNum, data.facebookInviteNum);
			WriteInt(tbl_data_int_index.friendStrokeGetNum, data.friendStrokeGetNum);

			// Texts go into the string table as they are, without conversion.
			oRMAccess.UpdateDataStr((int)tbl_data_str_index.userName, data.userName);
			oRMAccess.UpdateDataStr((int)tbl_data_str_index.resisteredId, data.resisteredId);
			// The moment of saving, in UTC ticks, so the next start knows how long the game was away.
			oRMAccess.UpdateDataStr((int)tbl_data_str_index.logoutTime, DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
			WriteFloat(tbl_data_str_index.addChanceTimer, data.addChanceTimer);
			WriteFloat(tbl_data_str_index.freeLifeTimer, data.freeLifeTimer);
			WriteFloat(tbl_data_str_index.playLockTimer, data.playLockTimer);
			WriteFloat(tbl_data_str_index.my_BattleCountTime, data.my_BattleCountTime);
			WriteFloat(tbl_data_str_index.challengeRewardTimer, data.challengeRewardTimer);
			WriteFloat(tbl_data_str_index.rivalChallengeTimer, data.rivalChallengeTimer);
			WriteFloat(tbl_data_str_index.rewardTicketCoolTimer, data.rewardTicketCoolTimer);
			WriteFloat(tbl_data_str_index.firstPlayTimer, data.firstPlayTimer);
			WriteFloat(tbl_data_str_index.salePlayTimer, data.salePlayTimer);
			WriteFloat(tbl_data_str_index.itemPackTimer, data.itemPackTimer);

			// Each star list replaces its stage type's rows in the star table.
			oRMAccess.UpdateStageStars(ORMAccess.StageType.Normal, data.stageStars);
			oRMAccess.UpdateStageStars(ORMAccess.StageType.Difficult, stageStarsData.difficult);
			oRMAccess.UpdateStageStars(ORMAccess.StageType.Difficult2, stageStarsData.difficult2);
			oRMAccess.UpdateStageStars(ORMAccess.StageType.Event1, stageStarsData.eventStage1);
			oRMAccess.UpdateStageStars(ORMAccess.StageType.Saturday_Sunday, stageStarsData.saturday_sunday);
			oRMAccess.UpdateStageStars(ORMAccess.StageType.Monday, stageStarsData.monday);
			oRMAccess.UpdateStageStars(ORMAccess.StageType.Tuesday, stageStarsData.tuesday);
			oRMAccess.UpdateStageStars(ORMAccess.StageType.Wednesday, stageStarsData.wednesday);
			oRMAccess.UpdateStageStars(ORMAccess.StageType.Thursday, stageStarsData.thursday);
			oRMAccess.UpdateStageStars(ORMAccess.StageType.Friday, stageStarsData.friday);

			oRMAccess.Commit();
		}
		catch
		{
			// Undoes the rows already written, then rethrows so the caller still sees the failure.
			oRMAccess.Rollback();
			throw;
		}
	}

	private void WriteInt(tbl_data_int_index index, int value)
	{
		// Updates the row whose Id is the enum position of the field.
		oRMAccess.UpdateDataInt((int)index, value);
	}

	private void WriteFloat(tbl_data_str_index index, float value)
	{
		// The "R" format keeps enough digits for the float to parse back to the same value.
		oRMAccess.UpdateDataStr((int)index, value.ToString("R", CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// 次のレベルをマスタから読む. levelMax when the master has no row past the current level.
	/// </summary>
	public void LoadLevel()
	{
		// Without the master database there is neither a next level nor a top level: nextLevel is
		// null and levelMax false.
		if (oRMAccessMst == null || oRMAccessMst.dbManager == null)
		{
			nextLevel = null;
			levelMax = false;
			return;
		}
		nextLevel = oRMAccessMst.GetLevel(data.level + 1);
		// Example: level 10 asks the master for level 11; no such row makes level 10 the top.
		levelMax = nextLevel == null;
	}

	/// <summary>
	/// 所持している犬を読み直す.
	/// </summary>
	public void LoadUserCat()
	{
		if (oRMAccess == null || oRMAccess.dbManager == null)
		{
			return;
		}
		// Replaces the whole list with the player's items of the dog category.
		userCatList = oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
	}

	public Mst_Cat SearchCat(int catNo)
	{
		// The first dog whose image_id equals catNo, or null when none does or the list is empty.
		return mst_catList.Find(cat => cat.image_id == catNo);
	}

	/// <summary>
	/// Seconds until the skill of one dog can be used again; 0 when it can be used now.
	/// </summary>
	public float GetSkillCoolTime(int catNo, int identityNo)
	{
		Mst_Cat cat = SearchCat(catNo);
		// A skill id of 0 or past the end of skillList gives no cool time instead of an index
		// error.
		if (cat == null || oRMAccess == null || oRMAccess.dbManager == null || cat.skill_id < 1 || cat.skill_id > skillList.Count)
		{
			return 0f;
		}
		Tbl_User_Item item = oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, catNo, identityNo);
		// No item, or a skill_time of 0 or less, counts as a skill never used.
		if (item == null || item.skill_time <= 0)
		{
			return 0f;
		}
		// skill_time is compared with Unix seconds: a skill used at 1000 with a cool time of 300
		// has 100 s left at 1200 and 0 from 1300 on.
		long rest = item.skill_time + skillList[cat.skill_id - 1].cool_time - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		return rest > 0 ? rest : 0f;
	}

	public void UpdateItemUseFlag(ORMAccess.CategoryType type, int itemId, int identityNo, ORMAccess.UseFlagType useFlag)
	{
		// Written first, then the dog list is reread so userCatList shows the new flag; other
		// categories have no list kept in this class.
		oRMAccess.UpdateItemUseFlag(type, itemId, identityNo, useFlag);
		if (type == ORMAccess.CategoryType.Cat)
		{
			LoadUserCat();
		}
	}

	/// <summary>
	/// The coins that clearing a stage with some stars gives.
	/// </summary>
	public int GetStageCoinNum(int stageNo, int starNum)
	{
		// No master database means no coins.
		if (oRMAccessMst == null || oRMAccessMst.dbManager == null)
		{
			return 0;
		}
		return oRMAccessMst.GetStageCoin(stageNo, starNum);
	}

	#region PlayLock
	/// <summary>
	/// The first stage of the stages before the lock, whose stars count for the star unlock.
	/// </summary>
	public int CheckPlayLockStageMinNum()
	{
		// Example: a lock at 31 gives 16; the first lock at 16 gives 1, and the floor of 1 keeps
		// the start from going below stage 1.
		return Math.Max(1, data.playLockStage - playLockStageSpan);
	}

	/// <summary>
	/// How many stages before the lock count for the star unlock.
	/// </summary>
	public int CheckPlayLockStageMaxNum()
	{
		return playLockStageSpan;
	}

	public int CalcPlayLockStageStarNum()
	{
		int total = 0;
		int min = CheckPlayLockStageMinNum();
		// Sums stages min to min + 14; with the lock at 31 that is stages 16–30, read at indexes
		// 15–29.
		for (int stage = min; stage < min + CheckPlayLockStageMaxNum(); stage++)
		{
			// Stages past the end of the list, not yet played, add nothing.
			if (stage - 1 < data.stageStars.Count)
			{
				total += data.stageStars[stage - 1];
			}
		}
		return total;
	}

	public int CalcNeedPlayLockStageStarNum()
	{
		// ceil(15 × 2.25) = 34 stars.
		return (int)Math.Ceiling(CheckPlayLockStageMaxNum() * playLockStageUnlockStar);
	}

	/// <summary>
	/// Seconds the time unlock waits.
	/// </summary>
	public float GetPlayLockTime()
	{
		return DiamondShop.unlockTime;
	}

	/// <summary>
	/// Diamonds for the next unlock: the prices DiamondShop.StageUnlock1 to 5 in turn, then the last.
	/// </summary>
	public int GetPlayLockStageUnlockDiamond()
	{
		// Locks already passed: 16 gives 0, 31 gives 1, 76 gives 4. Division truncates toward
		// zero, so 2 to 30 all give 0 and only 1 or less gives a negative count.
		int count = (data.playLockStage - (playLockStageSpan + 1)) / playLockStageSpan;
		switch (count)
		{
			case 0: return DiamondShop.StageUnlock1;
			case 1: return DiamondShop.StageUnlock2;
			case 2: return DiamondShop.StageUnlock3;
			case 3: return DiamondShop.StageUnlock4;
			// From count 4 on, the price stays at StageUnlock5; a negative count falls back to the
			// first price.
			default: return count < 0 ? DiamondShop.StageUnlock1 : DiamondShop.StageUnlock5;
		}
	}

	/// <summary>
	/// Opens the locked stages up to the next lock. A battle unlock raises the next battle target; a
	/// diamond unlock gives 3 lives.
	/// </summary>
	public void AddPlayLockStage(PlayUnlockType type)
	{
		// Example: 16 becomes 31, which opens stages 16–30 and puts the next lock at stage 31.
		data.playLockStage += playLockStageSpan;
		if (type == PlayUnlockType.Stroke)
		{
			data.unlockBattle++;
		}
		else if (type == PlayUnlockType.Diamond)
		{
			// Added without checking the cap, so lives can go above 5 plus addChance; PassTime
			// then holds the timer full until they drop below it.
			data.chancePoint += 3;
		}
		// Cleared for every type, so a time count still running cannot open a second block later.
		data.playLockTimer = 0f;
		playUnlockFlag = true;
		// Saved at once rather than on the next pause or quit; without a database this does
		// nothing.
		Save();
	}
	#endregion
}
