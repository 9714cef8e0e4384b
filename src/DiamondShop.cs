/*
 * Runs the in-game premium shop screen and holds most of the app's server-driven settings.
 * LoadProductInfo requests the product and settings list, and SuccessLoadProductInfo rebuilds
 * diamondInfoList and CoinShop.coinInfoList from the reply. It routes each othersList entry by its
 * numeric id into static fields or PlayerPrefs-backed properties that other screens read. Start
 * then lays out one cloned row per diamondInfoList entry, so the shop only shows server products
 * if the reply arrived before the screen opened. BuySuccessDiamond grants a purchased product by
 * matching its product id against that same list and a set of id prefixes.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;
using System.Collections.Generic;

public class DiamondShop : MonoBehaviour {

	/// <summary>
	/// Template row: Start clones it once per diamondInfoList entry, then hides it, so it never
	/// shows as a product itself.
	/// </summary>
	public DiamondShopItem diamondShopItemBase;
	/// <summary>
	/// Item-pack row shown above the diamond rows while SaveData.instance.data.firstPlayTimer is
	/// above zero; Update hides it once the timer runs out.
	/// </summary>
	public DiamondShopItem itemPack;
	/// <summary>
	/// One of three panels toggled by OpenShop; only one of diamondObj, vipObj and ticketObj is
	/// active at a time.
	/// </summary>
	public GameObject diamondObj;
	public GameObject vipObj;
	public GameObject ticketObj;
	/// <summary>
	/// Opened by OpenShop the first time the VIP panel is shown.
	/// </summary>
	public VipHelp vipHelp;

	/// <summary>
	/// Row i gets its price label from vipPriceListJp[i] or vipPriceListEn[i], so the list must not
	/// hold more than four rows or Start throws an index error.
	/// </summary>
	public List<DiamondShopItem> vipItemList;
	/// <summary>
	/// Row i gets its price label from ticketPriceListJp[i] or ticketPriceListEn[i], so at most six
	/// rows are allowed.
	/// </summary>
	public List<DiamondShopItem> ticketItemList;
	/// <summary>
	/// Fixed display strings only, chosen by Global.country in Start; they are not fetched from the
	/// server like the diamond prices.
	/// </summary>
	string [] vipPriceListJp = { "￥150", "￥450", "￥1050", "￥2200" };
	string [] vipPriceListEn = { "$1.49", "$4.49", "$10.49", "$21.99" };
	string [] ticketPriceListJp = { "￥500", "￥700", "￥900", "￥2000", "￥5000", "￥6000" };
	string [] ticketPriceListEn = { "$4.99", "$6.99", "$8.99", "$18.99", "$49.99", "$55.99" };

	//---追加---
	public UILabel itemPackTimer;//アイテムパックタイマー
	/// <summary>
	/// Start first shows it per RewardDispFlag, then immediately overrides that with TapJoyPosition
	/// &gt; 0, so the position setting decides its final visibility.
	/// </summary>
	public GameObject rewardObject;//Tapjoyボタン
	//----------

	private static bool RewardDispFlag = false;//Tapjoyボタン表示
	/// <summary>
	/// Set from othersList id 101 (non-zero volume gives true) and cleared by InitFlag.
	/// </summary>
	private static bool RewardTopFlag = false;//TapjoyボタンTop表示
	public static int oldGameFlag = 0;//古いBGMと背景表示
	/// <summary>
	/// Entry order must match the TapjoyPlace enum: SuccessLoadProductInfo writes ids 102 to 106
	/// into indexes 0 to 4 and id 120 into index 5 by position. The constructors start percentages
	/// at 0, but InitFlag resets every entry to 100 before any server value is applied.
	/// </summary>
	public static System.Collections.Generic.List<TapjoyAndCAReward> TapjoyAndCARewardList =
		new System.Collections.Generic.List<TapjoyAndCAReward>(){
		new TapjoyAndCAReward(false,0,TapjoyPlace.DiamondShop),
		new TapjoyAndCAReward(false,0,TapjoyPlace.NoLife),
		new TapjoyAndCAReward(false,0,TapjoyPlace.StageSelect),
		new TapjoyAndCAReward(false,0,TapjoyPlace.FurnitureShop),
		new TapjoyAndCAReward(false,0,TapjoyPlace.NormalShop),
		new TapjoyAndCAReward(false,0,TapjoyPlace.CoinShop)};//Tapjoy，CAオファーウォール表示フラグと表示パーセンテージ
	public static int UnityAdsParcent = 0;//UnityAds動画表示パーセンテージ
	public static int AdLovinParcent = 0;//AppLovin動画表示パーセンテージ
	public static int AdColonyParcent = 0;//AdColony動画表示パーセンテージ
	public static int VungleParcent = 0;//Vungle動画表示パーセンテージ
	public static int ChartboostParcent = 0;//Chartboost動画表示パーセンテージ
	public static int FyberFlag = 0;//Fyber動画表示フラグ

	//---追加---
	public static int ItemPackPriceJp = 99;//アイテムパック価格：円
	public static string ItemPackPriceEn = "0.99";//アイテムパック価格：ドル
	public static int ItemPackNum = 1;//アイテムパックの数量
	public static string ItemPackDesJp = string.Empty;//アイテムパック説明文：円
	public static string ItemPackDesEn = string.Empty;//アイテムパック説明文：ドル
	public static bool ItemPackFlag = false;//アイテムパック表示
	public static bool ItemPackTopFlag = true;//アイテムパック下表示
	public static bool EventButtonActive = false;//イベントボタン表示
	public static bool WeeklyEventButtonActive = false;//週末イベントボタン表示
	public static bool DifficultStageButtonActive = false;//ハードステージボタン表示
	public static bool DifficultStageFree = false;//ハードステージの無料挑戦回数が１回かどうか
	public static bool VisitButtonActive = false;//お友達一覧ボタン表示
	public static int ResultFooterAdPercentage = 0;//ステージ終了フッター広告パーセンテージ
	public static int ResultFooterNormalPercentage = 0;//ステージ終了フッター景品配布パーセンテージ
	public static int ResultFooterAdNum = 0;//ステージ終了フッター広告配布コイン
	public static int ResultFooterNormalNum = 0;//ステージ終了フッター景品配布配布コイン
	public static int ResultHeaderPercentage = 0;//ステージ終了ヘッダーパーセンテージ
	public static int ResultHeaderNum = 0;//ステージ終了フッバッジ配布コイン
	public static int BattleResultHeaderPercentage = 0;//対戦終了ヘッダーパーセンテージ
	public static int BattleResultHeaderNum = 0;//対戦終了ヘッダーバッジ配布コイン
	public static int BattleGetCoin1 = 100;//対戦配布コイン１
	public static int BattleGetCoin2 = 50;//対戦配布コイン２
	public static int BattleGetCoin3 = 30;//対戦配布コイン３
	public static int BattleGetCoin4 = 20;//対戦配布コイン４
	public static int BingoCardPrice = 50;//ビンゴカードの値段
	public static int BingoSecondMIN = 30;//ビンゴ制限時間マイナス値
	public static int BingoSecondMAX = 300;//ビンゴ制限時間プラス値
	public static bool RouletteTwitterFlag = false;//ルーレットのTwitterネタ
	public static int RouletteVideoPercentage = 30;//ルーレットの動画参加パーセンテージ
	public static bool AdmobVideoMediationSwitch = false;//ルーレットのAdmobMediationのスイッチ
	public static bool ResultSocialFlag = false;//ステージ終了ソーシャルボタンON/OFF
	public static bool ResultSocialLineFlag = false;//ステージ終了ソーシャルボタンTwitter/LINE
	private static bool ResultSocialRandomFlag = false;//ステージ終了ソーシャルボタンランダム
	private static string ResultSocial1URL = string.Empty;//ステージ終了ソーシャルボタン１URL
	private static string ResultSocial2URL = string.Empty;//ステージ終了ソーシャルボタン２URL
	private static string ResultSocial1URLiOS = string.Empty;//ステージ終了ソーシャルボタン１URL
	private static string ResultSocial2URLiOS = string.Empty;//ステージ終了ソーシャルボタン２URL
	//----------
	//---追加---対戦パーティの配布コイン
	public static int PartyBattleGetCoin1 = 225;
	public static int PartyBattleGetCoin2 = 195;
	public static int PartyBattleGetCoin3 = 150;
	public static int PartyBattleGetCoin4 = 135;
	public static int PartyBattleGetCoin5 = 120;
	public static int PartyBattleGetCoin6 = 105;
	public static int PartyBattleGetCoin7 = 90;
	public static int PartyBattleGetCoin8 = 75;
	//----------

	//---追加---動画効果ボーナス関連
	public static bool VideoRewardBonus = false;//動画ボーナス可不
	/// <summary>
	/// PlayerPrefs key shared with any code that reads the setting directly; renaming it loses the
	/// stored value.
	/// </summary>
	public const string AdDispStageKey = "AdDispStageKey";
	/// <summary>
	/// Defaults to 99999 when never written. Server id 108 sets it for ordinary users, and id 113
	/// sets it for the user matched by AdUserCheck.
	/// </summary>
	public static int AdDispStage { //広告表示ステージ
		get{
			return PlayerPrefs.GetInt(AdDispStageKey,99999);
		}set{ 
			PlayerPrefs.SetInt(AdDispStageKey,value);
		}
	}
	public const string AdUserNoKey = "AdUserNoKey";
	/// <summary>
	/// Defaults to -1; InitFlag writes -1 back on every load, and id 113 replaces it with the
	/// server's priceJp.
	/// </summary>
	public static int AdUserNo { //広告ユーザー管理
		get{
			return PlayerPrefs.GetInt(AdUserNoKey,-1);
		}set{ 
			PlayerPrefs.SetInt(AdUserNoKey,value);
		}
	}
	/// <summary>
	/// True only when the save data exists and its adUser equals the stored AdUserNo; a missing
	/// SaveData instance or data gives false rather than throwing.
	/// </summary>
	public static bool AdUserCheck{ 
		get{
			return (SaveData.instance != null && SaveData.instance.data != null && SaveData.instance.data.adUser == AdUserNo);
		}
	}
	//----------

	private const string FirstOpenVip = "FirstOpenVip";
	private const string FirstSaleFlagkey = "FirstSaleFlagkey";
	private const string FirstSaleTimerKey = "FirstSaleTimerKey";
	private const string FirstSaleStageKey = "FirstSaleStageKey";
	private const string VideoRewardBonusOnkey = "VideoRewardBonusOnkey";
	private const string VideoRewardBonusConditionkey = "VideoRewardBonusConditionkey";
	private const string VideoRewardBonusConditionValuekey = "VideoRewardBonusConditionValuekey";
	private const string VideoRewardBonusInterestkey = "VideoRewardBonusInterestkey";
	private const string VideoRewardBonusParcentOnkey = "VideoRewardBonusParcentOnkey";
	private const string VideoRewardBonusCountkey = "VideoRewardBonusCountkey";
	private const string VideoRewardChallengekey = "VideoRewardChallengekey";
	private const string AppLovinInterstitialKey = "AppLovinInterstitialKey";
	private const string StageUnlock1Key = "StageUnlock1Key";
	private const string StageUnlock2Key = "StageUnlock2Key";
	private const string StageUnlock3Key = "StageUnlock3Key";
	private const string StageUnlock4Key = "StageUnlock4Key";
	private const string StageUnlock5Key = "StageUnlock5Key";
	private const string SaleActiveKey = "SaleActiveKey";
	private const string SaleActiveStageKey = "SaleActiveStageKey";
	private const string PartyMissTimeKey = "PartyMissTimeKey";
	private const string PartyMissParcentKey = "PartyMissParcentKey";
	private const string TapJoyPositionKey = "TapJoyPositionKey";
	private const string TitletoTutorialKey = "TitletoTutorialKey";
	private const string Stage2TutorialKey = "Stage2TutorialKey";
	private const string FreeHartFlagKey = "FreeHartFlagKey";
	private const string DailyMissionFlagKey = "DailyMissionFlagKey";
	private const string DailyMissionStartStageKey = "DailyMissionStartStageKey";
	private const string DailyMissionEndStageKey = "DailyMissionEndStageKey";
	private const string VipBronzedayKey = "VipBronzedayKey";
	private const string VipBronzeCoolTimeKey = "VipBronzeCoolTimeKey";
	private const string VipBronzeLifeLimitKey = "VipBronzeLifeLimitKey";
	private const string VipBronzeEarnedCoinKey = "VipBronzeEarnedCoinKey";
	private const string VipBronzeCoinCostKey = "VipBronzeCoinCostKey";
	private const string VipBronzePlusBallKey = "VipBronzePlusBallKey";
	private const string VipSilverdayKey = "VipSilverdayKey";
	private const string VipSilverCoolTimeKey = "VipSilverCoolTimeKey";
	private const string VipSilverLifeLimitKey = "VipSilverLifeLimitKey";
	private const string VipSilverEarnedCoinKey = "VipSilverEarnedCoinKey";
	private const string VipSilverCoinCostKey = "VipSilverCoinCostKey";
	private const string VipSilverPlusBallKey = "VipSilverPlusBallKey";
	private const string VipGolddayKey = "VipGolddayKey";
	private const string VipGoldCoolTimeKey = "VipGoldCoolTimeKey";
	private const string VipGoldLifeLimitKey = "VipGoldLifeLimitKey";
	private const string VipGoldEarnedCoinKey = "VipGoldEarnedCoinKey";
	private const string VipGoldCoinCostKey = "VipGoldCoinCostKey";
	private const string VipGoldPlusBallKey = "VipGoldPlusBallKey";
	private const string VipPlatinumdayKey = "VipPlatinumdayKey";
	private const string VipPlatinumCoolTimeKey = "VipPlatinumCoolTimeKey";
	private const string VipPlatinumLifeLimitKey = "VipPlatinumLifeLimitKey";
	private const string VipPlatinumEarnedCoinKey = "VipPlatinumEarnedCoinKey";
	private const string VipPlatinumCoinCostKey = "VipPlatinumCoinCostKey";
	private const string VipPlatinumPlusBallKey = "VipPlatinumPlusBallKey";
	private const string ItemPackTargetStageKey = "ItemPackTargetStageKey";
	private const string ItemPackContentsKey = "ItemPackContentsKey";
	private const string DoubleCardTypeKey = "DoubleCardTypeKey";
	private const string DoubleCardMinStageKey = "DoubleCardMinStageKey";
	private const string DoubleCardMaxStageKey = "DoubleCardMaxStageKey";
	private const string TutorialSkipKey = "TutorialSkipKey";
	private const string FirstRivalStage1Key = "FirstRivalStage1Key";
	private const string FirstRivalStage2Key = "FirstRivalStage2Key";
	private const string FirstRivalStage3Key = "FirstRivalStage3Key";
	private const string FirstRivalStage4Key = "FirstRivalStage4Key";
	private const string FirstRivalIncentiveKey = "FirstRivalIncentiveKey";
	private const string FreeLifeCountStartStageKey = "FreeLifeCountStartStageKey";
	private const string HardModeStageKey = "HardModeStageKey";
	private const string FreeLifeLoopKey = "FreeLifeLoopKey";
	private const string FreeLifeLoopStartKey = "FreeLifeLoopStartKey";
	private const string FreeLifeStarCountKey = "FreeLifeStarCountKey";
	private const string FreeLifeTimeKey = "FreeLifeTimeKey";
	private const string unlockTimerAcativeKey = "unlockTimerAcativeKey";
	private const string unlockTimeKey = "unlockTimeKey";
	private const string unlockTimeBattleKey = "unlockTimeBattleKey";
	private const string unlockTimeChallengeKey = "unlockTimeChallengeKey";
	private const string unlockTimePartyKey = "unlockTimePartyKey";
	private const string nameInputStageKey = "nameInputStageKey";

	/// <summary>
	/// Does nothing outside Japanese; otherwise, when id 117 chose random mode, Random.Range(0,2)
	/// returns 0 or 1 with equal odds, and 0 selects the second (line) button.
	/// </summary>
	public static void ResultSocialLineFlagRnadomShuffle(){
		if(!Utility.Japanese)return;
		if(ResultSocialRandomFlag){
			int i = UnityEngine.Random.Range(0,2);
			ResultSocialLineFlag = (i == 0);
		}
	}
	/// <summary>
	/// Returns ResultSocial2URL when ResultSocialLineFlag is set, otherwise ResultSocial1URL; both
	/// come from id 117's descriptionJp and description fields.
	/// </summary>
	public static string ResultSocialURL{
		get{
			string ret = string.Empty;
			if(ResultSocialLineFlag)ret = ResultSocial2URL;
			else ret = ResultSocial1URL;
			return ret;
		}
	}
	/// <summary>
	/// Same choice as ResultSocialURL, but from the two halves of id 117's productId split on '_'.
	/// </summary>
	public static string ResultSocialURLiOS{
		get{
			string ret = string.Empty;
			if(ResultSocialLineFlag)ret = ResultSocial2URLiOS;
			else ret = ResultSocial1URLiOS;
			return ret;
		}
	}

	/// <summary>
	/// Every property from here on stores its value in PlayerPrefs under its own key. The literal
	/// in each getter is used only until the first server reply writes the key, and a stored value
	/// then persists across launches even if later replies omit that id. Bool properties are kept
	/// as 1 or 0.
	/// </summary>
	public static bool FirstSaleFlag {
		get {
			return PlayerPrefs.GetInt(FirstSaleFlagkey, 0) == 1;
		}
		set {
			PlayerPrefs.SetInt(FirstSaleFlagkey, value ? 1 : 0);
		}
	}

	/// <summary>
	/// Stored value is read as seconds; id 136 overwrites it with priceJp.
	/// </summary>
	public static int FirstSaleTimer {
		get {
			return PlayerPrefs.GetInt (FirstSaleTimerKey, 60*60*24);//86400 = 60*60*24
		}
		set {
			PlayerPrefs.SetInt (FirstSaleTimerKey, value);
		}
	}

	/// <summary>
	/// Id 136 parses descriptionJp into this with int.Parse.
	/// </summary>
	public static int FirstSaleStage {
		get {
			return PlayerPrefs.GetInt(FirstSaleStageKey, 10);
		}
		set {
			PlayerPrefs.SetInt (FirstSaleStageKey, value);
		}
	}

	public static bool VideoRewardBonusOn {
		get {
			return PlayerPrefs.GetInt(VideoRewardBonusOnkey, 0) == 1;
		}
		set {
			PlayerPrefs.SetInt(VideoRewardBonusOnkey, value ? 1 : 0);
		}
	}

	/// <summary>
	/// Id 137 writes priceJp here; VideoRewardBonusConditionValue and VideoRewardBonusInterest are
	/// parsed from its price and descriptionJp strings.
	/// </summary>
	public static int VideoRewardBonusCondition {
		get {
			return PlayerPrefs.GetInt (VideoRewardBonusConditionkey, 1);
		}
		set {
			PlayerPrefs.SetInt (VideoRewardBonusConditionkey, value);
		}
	}

	public static int VideoRewardBonusConditionValue {
		get {
			return PlayerPrefs.GetInt(VideoRewardBonusConditionValuekey, 5);
		}
		set {
			PlayerPrefs.SetInt (VideoRewardBonusConditionValuekey, value);
		}
	}

	public static int VideoRewardBonusInterest {
		get {
			return PlayerPrefs.GetInt (VideoRewardBonusInterestkey, 10);
		}
		set {
			PlayerPrefs.SetInt (VideoRewardBonusInterestkey, value);
		}
	}

	public static bool VideoRewardBonusParcentOn {
		get {
			return PlayerPrefs.GetInt(VideoRewardBonusParcentOnkey, 0) == 1;
		}
		set {
			PlayerPrefs.SetInt(VideoRewardBonusParcentOnkey, value ? 1 : 0);
		}
	}

	/// <summary>
	/// Only default and setter are shown; no server id writes this or VideoRewardChallenge.
	/// </summary>
	public static int VideoRewardBonusCount {
		get {
			return PlayerPrefs.GetInt (VideoRewardBonusCountkey, 0);
		}
		set {
			PlayerPrefs.SetInt (VideoRewardBonusCountkey, value);
		}
	}

	public static int VideoRewardChallenge {
		get {
			return PlayerPrefs.GetInt (VideoRewardChallengekey, 0);
		}
		set {
			PlayerPrefs.SetInt (VideoRewardChallengekey, value);
		}
	}

	public static int AppLovinInterstitial {
		get {
			return PlayerPrefs.GetInt (AppLovinInterstitialKey, 50);
		}
		set {
			PlayerPrefs.SetInt (AppLovinInterstitialKey, value);
		}
	}

	/// <summary>
	/// The five StageUnlock values (defaults 1, 3, 5, 7, 10) are all written together by id 139
	/// from volume, priceJp and three parsed strings.
	/// </summary>
	public static int StageUnlock1 {
		get {
			return PlayerPrefs.GetInt (StageUnlock1Key, 1);
		}
		set {
			PlayerPrefs.SetInt (StageUnlock1Key, value);
		}
	}

	public static int StageUnlock2 {
		get {
			return PlayerPrefs.GetInt (StageUnlock2Key, 3);
		}
		set {
			PlayerPrefs.SetInt (StageUnlock2Key, value);
		}
	}

	public static int StageUnlock3 {
		get {
			return PlayerPrefs.GetInt (StageUnlock3Key, 5);
		}
		set {
			PlayerPrefs.SetInt (StageUnlock3Key, value);
		}
	}

	public static int StageUnlock4 {
		get {
			return PlayerPrefs.GetInt (StageUnlock4Key, 7);
		}
		set {
			PlayerPrefs.SetInt (StageUnlock4Key, value);
		}
	}

	public static int StageUnlock5 {
		get {
			return PlayerPrefs.GetInt (StageUnlock5Key, 10);
		}
		set {
			PlayerPrefs.SetInt (StageUnlock5Key, value);
		}
	}

	/// <summary>
	/// Id 140 writes this and SaleActiveStage from volume and priceJp.
	/// </summary>
	public static int SaleActive {
		get {
			return PlayerPrefs.GetInt (SaleActiveKey, 1);
		}
		set {
			PlayerPrefs.SetInt (SaleActiveKey, value);
		}
	}

	public static int SaleActiveStage {
		get {
			return PlayerPrefs.GetInt (SaleActiveStageKey, 15);
		}
		set {
			PlayerPrefs.SetInt (SaleActiveStageKey, value);
		}
	}

	/// <summary>
	/// Stored verbatim from id 142's spriteName as an underscore-separated string; no parsing
	/// happens here.
	/// </summary>
	public static string PartyMissTime {
		get {
			return PlayerPrefs.GetString (PartyMissTimeKey, "1.0_2.0_3.0_4.0");
		}
		set {
			PlayerPrefs.SetString (PartyMissTimeKey, value);
		}
	}

	/// <summary>
	/// Stored verbatim from id 142's price field.
	/// </summary>
	public static string PartyMissParcent {
		get {
			return PlayerPrefs.GetString (PartyMissParcentKey, "1_3_5_10");
		}
		set {
			PlayerPrefs.SetString (PartyMissParcentKey, value);
		}
	}

	/// <summary>
	/// Drives Start's layout: 0 hides the reward button; 1 and 3 push the diamond rows down one
	/// row; 2 moves the button below the last row; 3 also adds a clone there.
	/// </summary>
	public static int TapJoyPosition {
		get {
			return PlayerPrefs.GetInt(TapJoyPositionKey, 1);
		}
		set {
			PlayerPrefs.SetInt (TapJoyPositionKey, value);
		}
	}

	/// <summary>
	/// Id 144 writes TitletoTutorial from volume and parses FreeHartFlag and
	/// FreeLifeCountStartStage from description and descriptionJp.
	/// </summary>
	public static int TitletoTutorial {
		get {
			return PlayerPrefs.GetInt (TitletoTutorialKey, 0);
		}
		set {
			PlayerPrefs.SetInt (TitletoTutorialKey, value);
		}
	}

	public static int Stage2Tutorial {
		get {
			return PlayerPrefs.GetInt (Stage2TutorialKey, 1);
		}
		set {
			PlayerPrefs.SetInt (Stage2TutorialKey, value);
		}
	}

	public static int FreeHartFlag {
		get {
			return PlayerPrefs.GetInt (FreeHartFlagKey, 0);
		}
		set {
			PlayerPrefs.SetInt (FreeHartFlagKey, value);
		}
	}

	/// <summary>
	/// Id 145 sets the flag from volume, the start stage from priceJp and the end stage by parsing
	/// price.
	/// </summary>
	public static int DailyMissionFlag {
		get {
			return PlayerPrefs.GetInt (DailyMissionFlagKey, 0);
		}
		set {
			PlayerPrefs.SetInt (DailyMissionFlagKey, value);
		}
	}

	public static int DailyMissionStartStage {
		get {
			return PlayerPrefs.GetInt (DailyMissionStartStageKey, 2);
		}
		set {
			PlayerPrefs.SetInt (DailyMissionStartStageKey, value);
		}
	}

	public static int DailyMissionEndStage {
		get {
			return PlayerPrefs.GetInt (DailyMissionEndStageKey, 3000);
		}
		set {
			PlayerPrefs.SetInt (DailyMissionEndStageKey, value);
		}
	}

	/// <summary>
	/// Kept as text such as "1day"; BuySuccessDiamond reads only its leading digits through
	/// LeadingNumber to get the pass length in days.
	/// </summary>
	public static string VipBronzeday {
		get {
			return PlayerPrefs.GetString (VipBronzedayKey, "1day");
		}
		set {
			PlayerPrefs.SetString (VipBronzedayKey, value);
		}
	}

	/// <summary>
	/// Each VIP tier (ids 146 to 149) takes its day text from spriteName, this value from volume,
	/// the life limit from priceJp and the last three values by parsing price, descriptionJp and
	/// description.
	/// </summary>
	public static int VipBronzeCoolTime {
		get {
			return PlayerPrefs.GetInt (VipBronzeCoolTimeKey, 27);
		}
		set {
			PlayerPrefs.SetInt (VipBronzeCoolTimeKey, value);
		}
	}

	public static int VipBronzeLifeLimit {
		get {
			return PlayerPrefs.GetInt (VipBronzeLifeLimitKey, 1);
		}
		set {
			PlayerPrefs.SetInt (VipBronzeLifeLimitKey, value);
		}
	}

	public static int VipBronzeEarnedCoin {
		get {
			return PlayerPrefs.GetInt (VipBronzeEarnedCoinKey, 5);
		}
		set {
			PlayerPrefs.SetInt (VipBronzeEarnedCoinKey, value);
		}
	}

	public static int VipBronzeCoinCost {
		get {
			return PlayerPrefs.GetInt (VipBronzeCoinCostKey, 10);
		}
		set {
			PlayerPrefs.SetInt (VipBronzeCoinCostKey, value);
		}
	}

	public static int VipBronzePlusBall {
		get {
			return PlayerPrefs.GetInt (VipBronzePlusBallKey, 1);
		}
		set {
			PlayerPrefs.SetInt (VipBronzePlusBallKey, value);
		}
	}

	public static string VipSilverday {
		get {
			return PlayerPrefs.GetString (VipSilverdayKey, "3day");
		}
		set {
			PlayerPrefs.SetString (VipSilverdayKey, value);
		}
	}

	public static int VipSilverCoolTime {
		get {
			return PlayerPrefs.GetInt (VipSilverCoolTimeKey, 24);
		}
		set {
			PlayerPrefs.SetInt (VipSilverCoolTimeKey, value);
		}
	}

	public static int VipSilverLifeLimit {
		get {
			return PlayerPrefs.GetInt (VipSilverLifeLimitKey, 2);
		}
		set {
			PlayerPrefs.SetInt (VipSilverLifeLimitKey, value);
		}
	}

	public static int VipSilverEarnedCoin {
		get {
			return PlayerPrefs.GetInt (VipSilverEarnedCoinKey, 10);
		}
		set {
			PlayerPrefs.SetInt (VipSilverEarnedCoinKey, value);
		}
	}

	public static int VipSilverCoinCost {
		get {
			return PlayerPrefs.GetInt (VipSilverCoinCostKey, 20);
		}
		set {
			PlayerPrefs.SetInt (VipSilverCoinCostKey, value);
		}
	}

	public static int VipSilverPlusBall {
		get {
			return PlayerPrefs.GetInt (VipSilverPlusBallKey, 1);
		}
		set {
			PlayerPrefs.SetInt (VipSilverPlusBallKey, value);
		}
	}

	public static string VipGoldday {
		get {
			return PlayerPrefs.GetString (VipGolddayKey, "7day");
		}
		set {
			PlayerPrefs.SetString (VipGolddayKey, value);
		}
	}

	public static int VipGoldCoolTime {
		get {
			return PlayerPrefs.GetInt (VipGoldCoolTimeKey, 21);
		}
		set {
			PlayerPrefs.SetInt (VipGoldCoolTimeKey, value);
		}
	}

	public static int VipGoldLifeLimit {
		get {
			return PlayerPrefs.GetInt (VipGoldLifeLimitKey, 3);
		}
		set {
			PlayerPrefs.SetInt (VipGoldLifeLimitKey, value);
		}
	}

	public static int VipGoldEarnedCoin {
		get {
			return PlayerPrefs.GetInt (VipGoldEarnedCoinKey, 15);
		}
		set {
			PlayerPrefs.SetInt (VipGoldEarnedCoinKey, value);
		}
	}

	public static int VipGoldCoinCost {
		get {
			return PlayerPrefs.GetInt (VipGoldCoinCostKey, 30);
		}
		set {
			PlayerPrefs.SetInt (VipGoldCoinCostKey, value);
		}
	}

	public static int VipGoldPlusBall {
		get {
			return PlayerPrefs.GetInt (VipGoldPlusBallKey, 2);
		}
		set {
			PlayerPrefs.SetInt (VipGoldPlusBallKey, value);
		}
	}

	public static string VipPlatinumday {
		get {
			return PlayerPrefs.GetString (VipPlatinumdayKey, "15day");
		}
		set {
			PlayerPrefs.SetString (VipPlatinumdayKey, value);
		}
	}

	public static int VipPlatinumCoolTime {
		get {
			return PlayerPrefs.GetInt (VipPlatinumCoolTimeKey, 18);
		}
		set {
			PlayerPrefs.SetInt (VipPlatinumCoolTimeKey, value);
		}
	}

	public static int VipPlatinumLifeLimit {
		get {
			return PlayerPrefs.GetInt (VipPlatinumLifeLimitKey, 4);
		}
		set {
			PlayerPrefs.SetInt (VipPlatinumLifeLimitKey, value);
		}
	}

	public static int VipPlatinumEarnedCoin {
		get {
			return PlayerPrefs.GetInt (VipPlatinumEarnedCoinKey, 20);
		}
		set {
			PlayerPrefs.SetInt (VipPlatinumEarnedCoinKey, value);
		}
	}

	public static int VipPlatinumCoinCost {
		get {
			return PlayerPrefs.GetInt (VipPlatinumCoinCostKey, 40);
		}
		set {
			PlayerPrefs.SetInt (VipPlatinumCoinCostKey, value);
		}
	}

	public static int VipPlatinumPlusBall {
		get {
			return PlayerPrefs.GetInt (VipPlatinumPlusBallKey, 3);
		}
		set {
			PlayerPrefs.SetInt (VipPlatinumPlusBallKey, value);
		}
	}

	/// <summary>
	/// Not written by any server id; only the getter default and setter exist.
	/// </summary>
	public static int ItemPackTargetStage {
		get {
			return PlayerPrefs.GetInt (ItemPackTargetStageKey, 40);
		}
		set {
			PlayerPrefs.SetInt (ItemPackTargetStageKey, value);
		}
	}

	public static string ItemPackContents {
		get {
			return PlayerPrefs.GetString (ItemPackContentsKey, string.Empty);
		}
		set {
			PlayerPrefs.SetString (ItemPackContentsKey, value);
		}
	}

	/// <summary>
	/// Id 150 sets type from volume, minimum stage from priceJp and maximum stage by parsing price.
	/// </summary>
	public static int DoubleCardType {
		get {
			return PlayerPrefs.GetInt (DoubleCardTypeKey, 0);
		}
		set {
			PlayerPrefs.SetInt (DoubleCardTypeKey, value);
		}
	}

	public static int DoubleCardMinStage {
		get {
			return PlayerPrefs.GetInt (DoubleCardMinStageKey, 51);
		}
		set {
			PlayerPrefs.SetInt (DoubleCardMinStageKey, value);
		}
	}

	public static int DoubleCardMaxStage {
		get {
			return PlayerPrefs.GetInt (DoubleCardMaxStageKey, 100);
		}
		set {
			PlayerPrefs.SetInt (DoubleCardMaxStageKey, value);
		}
	}

	public static int TutorialSkip {
		get {
			return PlayerPrefs.GetInt (TutorialSkipKey, 1);
		}
		set {
			PlayerPrefs.SetInt (TutorialSkipKey, value);
		}
	}

	/// <summary>
	/// Id 152 fills the four rival stages from volume, priceJp, price and descriptionJp, and
	/// FirstRivalIncentive from description.
	/// </summary>
	public static int FirstRivalStage1 {
		get {
			return PlayerPrefs.GetInt (FirstRivalStage1Key, 3);
		}
		set {
			PlayerPrefs.SetInt (FirstRivalStage1Key, value);
		}
	}

	public static int FirstRivalStage2 {
		get {
			return PlayerPrefs.GetInt (FirstRivalStage2Key, 6);
		}
		set {
			PlayerPrefs.SetInt (FirstRivalStage2Key, value);
		}
	}

	public static int FirstRivalStage3 {
		get {
			return PlayerPrefs.GetInt (FirstRivalStage3Key, 9);
		}
		set {
			PlayerPrefs.SetInt (FirstRivalStage3Key, value);
		}
	}

	public static int FirstRivalStage4 {
		get {
			return PlayerPrefs.GetInt (FirstRivalStage4Key, 12);
		}
		set {
			PlayerPrefs.SetInt (FirstRivalStage4Key, value);
		}
	}

	/// <summary>
	/// Kept as the raw string; it is not split or parsed in this class.
	/// </summary>
	public static string FirstRivalIncentive {
		get {
			return PlayerPrefs.GetString (FirstRivalIncentiveKey, "79_2&21_3&21_7&3_1");
		}
		set {
			PlayerPrefs.SetString (FirstRivalIncentiveKey, value);
		}
	}

	public static int FreeLifeCountStartStage {
		get {
			return PlayerPrefs.GetInt (FreeLifeCountStartStageKey, 4);
		}
		set {
			PlayerPrefs.SetInt (FreeLifeCountStartStageKey, value);
		}
	}

	public static int HardModeStage {
		get {
			return PlayerPrefs.GetInt (HardModeStageKey, 13);
		}
		set {
			PlayerPrefs.SetInt (HardModeStageKey, value);
		}
	}

	/// <summary>
	/// Id 153 writes FreeLifeStarCount and FreeLifeTime from volume and priceJp, then parses
	/// FreeLifeLoop from description and FreeLifeLoopStart from descriptionJp.
	/// </summary>
	public static int FreeLifeLoop {
		get {
			return PlayerPrefs.GetInt (FreeLifeLoopKey, 30);
		}
		set {
			PlayerPrefs.SetInt (FreeLifeLoopKey, value);
		}
	}

	public static int FreeLifeLoopStart {
		get {
			return PlayerPrefs.GetInt (FreeLifeLoopStartKey, 50);
		}
		set {
			PlayerPrefs.SetInt (FreeLifeLoopStartKey, value);
		}
	}

	public static int FreeLifeStarCount {
		get {
			return PlayerPrefs.GetInt (FreeLifeStarCountKey, 15);
		}
		set {
			PlayerPrefs.SetInt (FreeLifeStarCountKey, value);
		}
	}

	public static int FreeLifeTime {
		get {
			return PlayerPrefs.GetInt (FreeLifeTimeKey, 30);
		}
		set {
			PlayerPrefs.SetInt (FreeLifeTimeKey, value);
		}
	}

	/// <summary>
	/// Id 154 writes this flag and the four unlock times; defaults are 14*60*60 = 50400, 5*60 =
	/// 300, and 10*60 = 600 for challenge and for party.
	/// </summary>
	public static int unlockTimerAcative {
		get {
			return PlayerPrefs.GetInt (unlockTimerAcativeKey, 1);
		}
		set {
			PlayerPrefs.SetInt (unlockTimerAcativeKey, value);
		}
	}

	public static int unlockTime {
		get {
			return PlayerPrefs.GetInt (unlockTimeKey, 14*60*60);
		}
		set {
			PlayerPrefs.SetInt (unlockTimeKey, value);
		}
	}

	public static int unlockTimeBattle {
		get {
			return PlayerPrefs.GetInt (unlockTimeBattleKey, 5*60);
		}
		set {
			PlayerPrefs.SetInt (unlockTimeBattleKey, value);
		}
	}

	public static int unlockTimeChallenge {
		get {
			return PlayerPrefs.GetInt (unlockTimeChallengeKey, 10*60);
		}
		set {
			PlayerPrefs.SetInt (unlockTimeChallengeKey, value);
		}
	}

	public static int unlockTimeParty {
		get {
			return PlayerPrefs.GetInt (unlockTimePartyKey, 10*60);
		}
		set {
			PlayerPrefs.SetInt (unlockTimePartyKey, value);;
		}
	}

	public static int nameInputStage {
		get {
			return PlayerPrefs.GetInt (nameInputStageKey, 6);
		}
		set {
			PlayerPrefs.SetInt (nameInputStageKey, value);
		}
	}

	/// <summary>
	/// Stored inverted: 0 means true, so a device that never wrote the key reads as true; setting
	/// false stores 1.
	/// </summary>
	public const string UnityAdsStartKey = "UnityAdsStartKey";
	public static bool UnityAdsStart {
		get {
			return PlayerPrefs.GetInt (UnityAdsStartKey, 0) == 0;
		}
		set {
			PlayerPrefs.SetInt (UnityAdsStartKey, (value ? 0 : 1));
		}
	}
	/// <summary>
	/// Getter decides whether the UnityAds bonus may show now: always false once chancePoint
	/// reaches 5, otherwise it depends on unityAdsType (AnyTime always, Daily while today's count
	/// is under UnityAdsDailyDispNum, Start while UnityAdsStart holds). None gives false.
	/// </summary>
	public static bool UnityAdsActive{
		get{
			if(SaveData.instance.data.chancePoint >= 5)return false;
			if(unityAdsType == UnityAdsType.AnyTime){
				return true;
			}else if(unityAdsType == UnityAdsType.Daily){
				if(SaveData.instance.data.unityAdsDaily < UnityAdsDailyDispNum){
					return true;
				}
			}else if(unityAdsType == UnityAdsType.Start){
				if(UnityAdsStart){
					return true;
				}
			}
			return false;
		}set{
			// Assigning true is ignored; assigning false records one viewing, which is how callers
			// consume a Daily or Start allowance.
			if(value)return;
			if(unityAdsType == UnityAdsType.Daily){
				// Count stops at UnityAdsDailyDispNum; with the default of 1, the first false
				// assignment raises it from 0 to 1 and later ones do nothing.
				if(SaveData.instance.data.unityAdsDaily < UnityAdsDailyDispNum){
					SaveData.instance.data.unityAdsDaily++;
					SaveData.instance.Save();
				}
			}else if(unityAdsType == UnityAdsType.Start){
				if(UnityAdsStart){
					UnityAdsStart = false;
				}
			}
		}
	}
	/// <summary>
	/// Id 118 casts its volume into this enum only for values 0 to 3; Max marks the upper bound of
	/// that check and is not a mode.
	/// </summary>
	public enum UnityAdsType{
		None,
		Daily,
		Start,
		AnyTime,
		Max,
	}

	/// <summary>
	/// InitFlag resets this and the two numbers below to None, 1 and 5 before each reply is
	/// applied.
	/// </summary>
	public static UnityAdsType unityAdsType = UnityAdsType.None;
	public static int UnityAdsDailyDispNum = 1;
	/// <summary>
	/// Set from id 118's descriptionJp when it parses as an integer.
	/// </summary>
	public static int UnityAdsHeartMaxNum = 5;
	public static bool FacebookFlag = false;

	//---追加---
	public enum TapjoyAndCARewardMode{ TapjoyDirect }
	public enum TapjoyPlace{
		DiamondShop,
		NoLife,
		StageSelect,
		FurnitureShop,
		NormalShop,
		CoinShop
	} 
	/// <summary>
	/// One per TapjoyPlace; show and caRewardPercentage are rewritten by InitTapjoyAndCAReward and
	/// the othersList ids.
	/// </summary>
	public class TapjoyAndCAReward{
		public bool show;
		/// <summary>
		/// The initializer's 100 is always replaced by the constructor argument.
		/// </summary>
		public int caRewardPercentage = 100;
		public TapjoyPlace tapjoyPlace;

		public TapjoyAndCAReward(bool show,int caRewardPercentage,TapjoyPlace tapjoyPlace){
			this.show = show;
			this.caRewardPercentage = caRewardPercentage;
			this.tapjoyPlace = tapjoyPlace;
		}
	}
	//----------


	void Start(){
		// Lays out the shop. Optional rows shift the template down first, then each product is
		// cloned at the template position plus DistanceY times its list index. For example, a
		// template at y=0 with the item pack active (-130) and TapJoyPosition 1 (-90) starts at
		// -220, so the row at index 2 lands at -220 + 2*-90 = -400.
		DiamondShopItem item;
		int num = 0;
		Vector3 pos2 = Vector3.zero;
		if(rewardObject != null)
		{
			rewardObject.SetActive (RewardDispFlag);//---追加---tapjoyボタン
		}
		bool flag = false;//---追加---
		// The item pack and its 130-unit downward shift apply only while the first-play timer is
		// still running.
		if(SaveData.instance.data.firstPlayTimer > 0)
		{//---追加---
			itemPack.gameObject.SetActive(true);
			flag = true;
			pos = diamondShopItemBase.transform.localPosition;
			pos.y += -130f;
			diamondShopItemBase.transform.localPosition = pos;
			// Prices come from the static item-pack fields, which id 107 of the last server reply
			// may have replaced.
			itemPack.velueLabel.text = (Global.country == "JP")?"￥"+ItemPackPriceJp:"＄"+ItemPackPriceEn;
		}

		if(rewardObject != null)
		{
			rewardObject.SetActive (TapJoyPosition>0);//---追加---tapjoyボタン
			// Position 1 and 3 reserve the top row for the reward button by moving the template
			// down one row.
			if(TapJoyPosition==1 || TapJoyPosition==3){
				pos = diamondShopItemBase.transform.localPosition;
				pos.y += DistanceY;
				diamondShopItemBase.transform.localPosition = pos;
			}
		}

		// The template must be active while it is cloned so the clones start active; it is hidden
		// again after the loop.
		diamondShopItemBase.gameObject.SetActive(true);
		for(int i = 0, max = diamondInfoList.Count; i < max; i++){
			// A null entry is skipped but i still advances, so it leaves an empty row gap.
			if(diamondInfoList[i] == null)continue;

			item = (DiamondShopItem)Instantiate(diamondShopItemBase);
			item.transform.parent = diamondShopItemBase.transform.parent;
			item.transform.localScale = diamondShopItemBase.transform.localScale;
			item.transform.localEulerAngles = diamondShopItemBase.transform.localEulerAngles;
			pos = diamondShopItemBase.transform.localPosition;
			// DistanceY is negative, so each later entry sits one row lower.
			pos.y += DistanceY * i;
			item.transform.localPosition = pos;
			// Remembers the last row placed; if the list is empty it stays at Vector3.zero, and
			// the reward button then goes to y=-90.
			pos2 = pos;
			item.name = "DiamondShopItem_" + (i + 1);
			// Enum.Parse throws for a productId that is not a BillingProductId name, which stops
			// the remaining rows from being built.
			item.billingControllerCustom.BillingProductId = (Cross.Android.BillingProductId)System.Enum.Parse(
				typeof(Cross.Android.BillingProductId), diamondInfoList[i].productId);
			item.buyButtonController.productIdentifier = diamondInfoList[i].productId;
			item.index = diamondInfoList[i].index;
			item.itemSprite.spriteName = diamondInfoList[i].itemSpriteName;
			item.saleSprite.gameObject.SetActive(diamondInfoList[i].saleFlag);//---追加---
			item.addNumLabel.text = "x" + diamondInfoList[i].num;
			item.velueLabel.text = (Global.country == "JP")?
				"￥" + diamondInfoList[i].valueJP:
				"＄" + diamondInfoList[i].valueEN;
			item.descriptionLabel.text = (Global.country == "JP")?
				diamondInfoList[i].descriptionJP:
				diamondInfoList[i].descriptionEN;
			// Rows with no description text hide the label entirely.
			item.descriptionLabel.gameObject.SetActive (!string.IsNullOrEmpty (item.descriptionLabel.text));
		}
		diamondShopItemBase.gameObject.SetActive(false);
		if (TapJoyPosition == 2) {
			if(rewardObject != null)
			{
				rewardObject.transform.localPosition = pos2 + Vector3.up*DistanceY;
			}
		} else if (TapJoyPosition == 3) {
			if(rewardObject != null)
			{
				// Position 3 keeps the original button in the top row and adds a second copy one
				// row below the last product.
				GameObject go2 = (GameObject)Instantiate(rewardObject);
				go2.transform.parent = diamondShopItemBase.transform.parent;
				go2.transform.localScale = diamondShopItemBase.transform.localScale;
				go2.transform.localEulerAngles = diamondShopItemBase.transform.localEulerAngles;
				go2.transform.localPosition = pos2 + Vector3.up*DistanceY;
			}
		}

		for(int i = 0; i < vipItemList.Count; i++){
			// Chooses the fixed price text by country per row, relying on list sizes of at most
			// four VIP rows and six ticket rows.
			vipItemList [i].velueLabel.text = (Global.country == "JP") ? vipPriceListJp [i] : vipPriceListEn [i];
		}
		for(int i = 0; i < ticketItemList.Count; i++){
			ticketItemList [i].velueLabel.text = (Global.country == "JP") ? ticketPriceListJp [i] : ticketPriceListEn [i];
		}
	}

	/// <summary>
	/// Refreshes the item-pack countdown every frame, and hides the pack once the timer is no
	/// longer above zero.
	/// </summary>
	void Update(){
		if(SaveData.instance.data.firstPlayTimer > 0)
		{//アイテムパックタイマー表示
			if(itemPackTimer != null)
			{
				// Splits seconds into hh:mm:ss; for example, 3725 gives 3725/3600 = 1, 3725/60 =
				// 62 % 60 = 2 and 3725 % 60 = 5, so "01:02:05". The hour part is also reduced
				// modulo 60.
				string timeStr = ((int)(SaveData.instance.data.firstPlayTimer / 60f / 60f) % 60).ToString("00") + ":"
					+ ((int)(SaveData.instance.data.firstPlayTimer / 60f) % 60).ToString("00") + ":"
					+ ((int)SaveData.instance.data.firstPlayTimer % 60).ToString("00");
				itemPackTimer.text = timeStr;
			}
		}else if(itemPack != null)
		{
			itemPack.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Vertical spacing between shop rows; negative so that rows stack downward.
	/// </summary>
	private const float DistanceY = -90f;
	/// <summary>
	/// Scratch position reused by Start while it moves the template and places rows.
	/// </summary>
	private Vector3 pos;
	/// <summary>
	/// Defaults shown until a server reply replaces the whole list; because the list is static it
	/// is shared by every shop instance and survives scene changes. Each productId must be a
	/// BillingProductId name, and index is its position in the list.
	/// </summary>
	public static System.Collections.Generic.List<DiamondInfo> diamondInfoList =
		new System.Collections.Generic.List<DiamondInfo>(){
		new DiamondInfo("diamond1", 200, "1.99", 20, string.Empty, string.Empty, "diamond_1", 0, "BuySuccessDiamond",false),
		new DiamondInfo("diamond2", 600, "5.99", 65, string.Empty, string.Empty, "diamond_1", 1, "BuySuccessDiamond",false),
		new DiamondInfo("diamond3", 900, "8.99", 100, string.Empty, string.Empty, "diamond_1", 2, "BuySuccessDiamond",false),
		new DiamondInfo("diamond4",2100,"20.99",255,string.Empty,string.Empty,"diamond_1",3,"BuySuccessDiamond",false),
		new DiamondInfo("diamond5",3900,"38.99",520,string.Empty,string.Empty,"diamond_1",4,"BuySuccessDiamond",false),
		new DiamondInfo("diamond6",5400,"53.99",810,string.Empty,string.Empty,"diamond_1",5,"BuySuccessDiamond",false)
	};
	/// <summary>
	/// One purchasable product row, used both for diamonds here and for coins in
	/// CoinShop.coinInfoList.
	/// </summary>
	public class DiamondInfo{
		public string productId;
		public int valueJP;
		public string valueEN;
		public int num;
		public string descriptionJP;
		public string descriptionEN;
		public string itemSpriteName;
		public int index;
		public string successMethodName;
		public bool saleFlag;//---追加---

		public DiamondInfo(string productId, int valueJP, string valueEN, int num, 
		                   string descriptionJP, string descriptionEN, string itemSpriteName, 
		                   int index, string successMethodName, bool saleFlag)
		{
			this.productId = productId;
			this.valueJP = valueJP;
			this.valueEN = valueEN;
			this.num = num;
			this.descriptionJP = descriptionJP;
			this.descriptionEN = descriptionEN;
			this.itemSpriteName = itemSpriteName;
			this.index = index;
			this.successMethodName = successMethodName;
			this.saleFlag = saleFlag;
		}
	}

	//---追加---
	public static bool SaleFlag = false;//通常　ドル商品にセールスプライト表示
	/// <summary>
	/// Recomputed by each reply: true if any coin entry has deleteFlg 2.
	/// </summary>
	public static bool CoinSaleFlag = false;//コイン購入　コインにセールスプライト表示

	/// <summary>
	/// Makes the defaults reset and UnityAdsStart reset happen only on the first load in a process;
	/// later loads leave them to the reply.
	/// </summary>
	private static bool firstLoad = true;
	/// <summary>
	/// Starts an asynchronous request sending the device id; results arrive through
	/// SuccessLoadProductInfo or FailureLoadProductInfo, so values read right after this call are
	/// still the old ones.
	/// </summary>
	public static void LoadProductInfo() {
		if(firstLoad){
			InitFlag();//通信不能時用
			// Marks the Start-type UnityAds bonus as available again once per app launch.
			UnityAdsStart = true;//---追加---
			firstLoad = false;
		}
		var jo = JsonManager.Create(
			"https://bingo.example/user/loadProductInfo"
			, SuccessLoadProductInfo
			, FailureLoadProductInfo
			, null
			, new string[]{ "device_id", Global.deviceId}
		);
		jo.Start();
	}

	/// <summary>
	/// Clears the server-controlled display flags to their off state. It does not touch item-pack
	/// prices, battle coins, bingo values or any PlayerPrefs-backed property other than AdUserNo,
	/// so those keep their last values.
	/// </summary>
	private static void InitFlag(){
		RewardDispFlag = false;
		RewardTopFlag = false;
		ItemPackFlag = false;
		InitTapjoyAndCAReward ();
		EventButtonActive = false;
		WeeklyEventButtonActive = false;
		DifficultStageButtonActive = false;
		DifficultStageFree = false;
		VisitButtonActive = false;
		RouletteTwitterFlag = false;
		// This write goes to PlayerPrefs, so the stored ad user is cleared until id 113 arrives
		// again.
		AdUserNo = -1;//広告制限
		ResultSocialFlag = false;
		ResultSocialLineFlag = false;
		ResultSocialRandomFlag = false;
		ResultSocial1URL = string.Empty;
		ResultSocial2URL = string.Empty;
		unityAdsType = UnityAdsType.None;//---追加---
		UnityAdsDailyDispNum = 1;
		UnityAdsHeartMaxNum = 5;
		FacebookFlag = false;
		ResultFooterAdPercentage = 0;
		ResultFooterNormalPercentage = 0;
		ResultFooterAdNum = 0;
		ResultFooterNormalNum = 0;
		ResultHeaderPercentage = 0;
		ResultHeaderNum = 0;
		ResultSocial1URLiOS = string.Empty;
		ResultSocial2URLiOS = string.Empty;
	}

	/// <summary>
	/// Hides every offer-wall place and sets its percentage to 100; only places named by ids 102 to
	/// 106 or 120 are turned back on.
	/// </summary>
	private static void InitTapjoyAndCAReward(){
		for (int i = 0, max = TapjoyAndCARewardList.Count; i < max; i++) {
			if(TapjoyAndCARewardList[i] == null)continue;
			TapjoyAndCARewardList [i].show = false;
			TapjoyAndCARewardList [i].caRewardPercentage = 100;
		}
	}

	/// <summary>
	/// Applies one server reply. Flags are reset first, so any on/off feature missing from this
	/// reply turns off. Products and coins are rebuilt only when their lists are non-empty, and
	/// every othersList entry is then routed by id.
	/// </summary>
	private static void SuccessLoadProductInfo(JsonOperation jo){
		// Runs before the null check, so an unreadable reply still clears all flags.
		InitFlag ();
		ProductInfo productInfo = jo.GetJson<ProductInfo>();
		if(productInfo == null)return;

		// Sale flags are cleared even when no product list came back, which leaves no sale marker
		// showing.
		SaleFlag = false;
		if(productInfo.productList != null && productInfo.productList.Count > 0){
			// Only a non-empty list replaces the defaults; a null or empty productList keeps
			// whatever was shown before.
			diamondInfoList.Clear();
			for(int i = 0, max = productInfo.productList.Count; i < max; i++){
				if(productInfo.productList[i] == null)continue;

				// index is the position in the reply, counting null entries that were skipped.
				diamondInfoList.Add(
					new DiamondInfo(
						productInfo.productList[i].productId,
						productInfo.productList[i].priceJp,
						productInfo.productList[i].price,
						productInfo.productList[i].volume,
						productInfo.productList[i].descriptionJp,
						productInfo.productList[i].description,
						productInfo.productList[i].spriteName,
						i,
						"BuySuccessDiamond",
						(productInfo.productList[i].deleteFlg == 2)
					)
				);
				// deleteFlg 2 marks a product as on sale; one such product turns on the shop-wide
				// SaleFlag.
				if(productInfo.productList[i].deleteFlg == 2)SaleFlag = true;
			}
		}
		CoinSaleFlag = false;
		if(productInfo.coinList != null && productInfo.coinList.Count > 0){
			CoinShop.coinInfoList.Clear();
			for(int i = 0, max = productInfo.coinList.Count; i < max; i++){
				if(productInfo.coinList[i] == null)continue;

				// Coin entries get an empty successMethodName, unlike diamonds, which name
				// BuySuccessDiamond.
				CoinShop.coinInfoList.Add(
					new DiamondInfo(
						productInfo.coinList[i].productId,
						productInfo.coinList[i].priceJp,
						productInfo.coinList[i].price,
						productInfo.coinList[i].volume,
						productInfo.coinList[i].descriptionJp,
						productInfo.coinList[i].description,
						productInfo.coinList[i].spriteName,
						i,
						string.Empty,
						(productInfo.coinList[i].deleteFlg == 2)
					)
				);
				if(productInfo.coinList[i].deleteFlg == 2)CoinSaleFlag = true;
			}
		}

		// Entries are applied in reply order, so a repeated id ends with the last one's values.
		// int.Parse throws on a null or non-numeric string, which ends the loop and leaves later
		// entries unapplied while earlier PlayerPrefs writes stay.
		if(productInfo.othersList != null && productInfo.othersList.Count > 0){
			for (int i = 0, max = productInfo.othersList.Count; i < max; i++) {
				if(productInfo.othersList[i] == null)continue;

				if(productInfo.othersList[i].id == 101)
				{//Tapjoyのオンオフ
					//note: 0 = off, 1=on
					RewardDispFlag = true;
					// The presence of id 101 turns the button on; its volume only picks
					// RewardTopFlag.
					RewardTopFlag = (productInfo.othersList[i].volume == 0)?false:true;
				}else if(productInfo.othersList[i].id == 102)
				{//DiamondShopのCAOWパーセンテージ
					// Index 0 matches TapjoyPlace.DiamondShop, and so on through index 4 for
					// NormalShop.
					TapjoyAndCARewardList[0].show = true;
					TapjoyAndCARewardList[0].caRewardPercentage = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 103)
				{//NoLifeのCAOWパーセンテージ
					TapjoyAndCARewardList[1].show = true;
					TapjoyAndCARewardList[1].caRewardPercentage = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 104)
				{//StageSelectのCAOWパーセンテージ
					TapjoyAndCARewardList[2].show = true;
					TapjoyAndCARewardList[2].caRewardPercentage = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 105)
				{//FurnitureShopのCAOWパーセンテージ
					TapjoyAndCARewardList[3].show = true;
					TapjoyAndCARewardList[3].caRewardPercentage = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 106)
				{//NormalShopのCAOWパーセンテージ
					TapjoyAndCARewardList[4].show = true;
					TapjoyAndCARewardList[4].caRewardPercentage = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 107)
				{//アイテムパック
					// Item-pack values are plain statics that InitFlag never resets, so they keep
					// the last reply's values.
					ItemPackPriceJp = productInfo.othersList[i].priceJp;
					ItemPackPriceEn = productInfo.othersList[i].price;
					ItemPackDesJp = productInfo.othersList[i].descriptionJp;
					ItemPackDesEn = productInfo.othersList[i].description;
					ItemPackNum = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 108)
				{//Tapjoy、CAオファーウォール、広告表示ステージ指定
					// The matched ad user keeps the stage from id 113: when 113 comes first this
					// skips, and when 108 comes first 113 overwrites it.
					if(AdUserCheck)continue;
					AdDispStage = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 109)
				{//イベントボタン表示
					EventButtonActive = true;
				}else if(productInfo.othersList[i].id == 110)
				{//週末イベントボタン表示
					WeeklyEventButtonActive = true;
				}else if(productInfo.othersList[i].id == 111)
				{//ハードステージボタン表示
					DifficultStageButtonActive = true;
					DifficultStageFree = (productInfo.othersList[i].volume == 0)?false:true;
				}else if(productInfo.othersList[i].id == 112)
				{//お友達一覧ボタン表示
					// A volume above 151 leaves the friends button off; 0 or up to 151 turns it
					// on.
					if(productInfo.othersList[i].volume != 0 && productInfo.othersList[i].volume > 151)continue;
					VisitButtonActive = true;
				}else if(productInfo.othersList[i].id == 113)
				{//広告を表示させないユーザー
					// priceJp picks the user number, and volume is that user's ad stage.
					AdUserNo = (int)productInfo.othersList[i].priceJp;
					if(AdUserCheck){
						AdDispStage = productInfo.othersList[i].volume;
					}
				}else if(productInfo.othersList[i].id == 114)
				{//ステージ終了フッター景品配布コイン
					ResultFooterNormalPercentage = productInfo.othersList[i].volume;
					ResultFooterNormalNum = (int)productInfo.othersList[i].priceJp;
				}else if(productInfo.othersList[i].id == 115)
				{//ステージ終了フッター広告配布コイン
					ResultFooterAdPercentage = productInfo.othersList[i].volume;
					ResultFooterAdNum = (int)productInfo.othersList[i].priceJp;
				}else if(productInfo.othersList[i].id == 116)
				{//ルーレットTwitterネタ
					RouletteTwitterFlag = (productInfo.othersList[i].volume == 0)?false:true;
				}else if(productInfo.othersList[i].id == 117)
				{//ステージ終了ソーシャルボタン
					// Volume 1 shows the first button and 3 picks one at random; volume 2 shows
					// the line button only in Japanese. Any other volume leaves the buttons off,
					// though the URLs below are still stored.
					if(productInfo.othersList[i].volume == 1){
						ResultSocialFlag = true;
						ResultSocialLineFlag = false;
					}else if(productInfo.othersList[i].volume == 2 && Utility.Japanese){
						ResultSocialFlag = true;
						ResultSocialLineFlag = true;
					}else if(productInfo.othersList[i].volume == 3){
						ResultSocialFlag = true;
						ResultSocialRandomFlag = true;
						ResultSocialLineFlagRnadomShuffle();
					}
					ResultSocial1URL = productInfo.othersList[i].descriptionJp;
					ResultSocial2URL = productInfo.othersList[i].description;

					// productId holds the two iOS URLs joined by '_': "a_b" gives "a" for button 1
					// and "b" for button 2, and a single part sets only button 1.
					if(!string.IsNullOrEmpty (productInfo.othersList [i].productId)) {
						string[] splitStr = productInfo.othersList [i].productId.Split ('_');
						if (splitStr != null) {
							if (splitStr.Length > 0) {
								ResultSocial1URLiOS = splitStr [0];
							}
							if (splitStr.Length > 1) {
								ResultSocial2URLiOS = splitStr [1];
							}
						}
					}
				}else if(productInfo.othersList[i].id == 118)//---追加---
				{//UnityAdsログインボーナス動画広告
					// Values outside 0 to 3 keep the None set by InitFlag.
					if(productInfo.othersList[i].volume >= 0 && productInfo.othersList[i].volume < (int)UnityAdsType.Max){
						unityAdsType = (UnityAdsType)productInfo.othersList[i].volume;
					}
					// Zero or negative keeps the default daily limit of 1.
					if(productInfo.othersList[i].priceJp > 0){
						UnityAdsDailyDispNum = productInfo.othersList[i].priceJp;
					}
					if(!string.IsNullOrEmpty (productInfo.othersList [i].descriptionJp)){
						int num = 0;
						// A non-numeric string keeps the default of 5 instead of throwing, unlike
						// the int.Parse calls used by later ids.
						if(int.TryParse(productInfo.othersList[i].descriptionJp,out num)){
							UnityAdsHeartMaxNum = num;
						}
					}
				}else if(productInfo.othersList[i].id == 119)
				{//フェイスブックがいいね前チェックあり
					// Same rule as id 112: a volume above 151 leaves FacebookFlag off.
					if(productInfo.othersList[i].volume != 0 && productInfo.othersList[i].volume > 151)continue;
					FacebookFlag = true;
				}else if(productInfo.othersList[i].id == 120)
				{//その他のCAオファーウォールのパーセンテージ
					// Index 5 is TapjoyPlace.CoinShop.
					TapjoyAndCARewardList[5].show = true;
					TapjoyAndCARewardList[5].caRewardPercentage = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 121)
				{//ステージ終了フッバッジ配布数
					ResultHeaderPercentage = productInfo.othersList[i].volume;
					ResultHeaderNum = (int)productInfo.othersList[i].priceJp;
				}else if(productInfo.othersList[i].id == 122)
				{//古いバージョンのBGM，背景
					// Plain static with no reset in InitFlag, so it holds its value until another
					// reply sends id 122.
					oldGameFlag = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 123)
				{//対戦終了ヘッダーバッジ配布数
					BattleResultHeaderPercentage = productInfo.othersList[i].volume;
					BattleResultHeaderNum = (int)productInfo.othersList[i].priceJp;
				}else if(productInfo.othersList[i].id == 124)
				{//対戦終了配布コイン１、２
					BattleGetCoin1 = productInfo.othersList[i].volume;
					BattleGetCoin2 = (int)productInfo.othersList[i].priceJp;
				}else if(productInfo.othersList[i].id == 125)
				{//対戦終了配布コイン３、４
					BattleGetCoin3 = productInfo.othersList[i].volume;
					BattleGetCoin4 = (int)productInfo.othersList[i].priceJp;
				}else if(productInfo.othersList[i].id == 126)
				{//ビンゴカードの値段
					BingoCardPrice = (int)productInfo.othersList[i].priceJp;
				}else if(productInfo.othersList[i].id == 127)
				{//ビンゴ制限時間プラスマイナス値
					BingoSecondMIN = productInfo.othersList[i].volume;
					BingoSecondMAX = (int)productInfo.othersList[i].priceJp;
				}else if(productInfo.othersList[i].id == 128)
				{
					UnityAdsParcent = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 129)
				{
					AdColonyParcent = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 130)
				{
					AdLovinParcent = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 131)
				{
					FyberFlag = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 132)
				{
					VungleParcent = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 133)
				{
					ChartboostParcent = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 134)
				{//ルーレットの動画参加パーセンテージ
					RouletteVideoPercentage = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 135)
				{//ルーレットのAdmobMediationの動画
					AdmobVideoMediationSwitch = (productInfo.othersList[i].volume == 1);
				}else if(productInfo.othersList[i].id == 136)
				{//アイテムパックセール
					// From here on, values are written to PlayerPrefs and persist even if later
					// replies omit the id.
					FirstSaleFlag = (productInfo.othersList[i].volume == 1);
					FirstSaleTimer = productInfo.othersList[i].priceJp;
					// descriptionJp must hold a whole number or parsing throws.
					FirstSaleStage = int.Parse (productInfo.othersList[i].descriptionJp);
				}else if(productInfo.othersList[i].id == 137)
				{//動画視聴ボーナス設定
					VideoRewardBonusOn = (productInfo.othersList[i].volume == 1);
					VideoRewardBonusCondition = productInfo.othersList[i].priceJp;
					// price, descriptionJp and description are parsed as integers here and by ids
					// 139 to 154.
					VideoRewardBonusConditionValue = int.Parse (productInfo.othersList[i].price);
					VideoRewardBonusInterest = int.Parse (productInfo.othersList[i].descriptionJp);
				}else if(productInfo.othersList[i].id == 138)
				{
					AppLovinInterstitial = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 139)
				{
					// Five unlock stages arrive in one entry, spread across all five of its value
					// fields.
					StageUnlock1 = productInfo.othersList[i].volume;
					StageUnlock2 = productInfo.othersList[i].priceJp;
					StageUnlock3 = int.Parse (productInfo.othersList[i].price);
					StageUnlock4 = int.Parse (productInfo.othersList[i].descriptionJp);
					StageUnlock5 = int.Parse (productInfo.othersList[i].description);
				}else if(productInfo.othersList[i].id == 140)
				{
					SaleActive = productInfo.othersList[i].volume;
					SaleActiveStage = productInfo.othersList[i].priceJp;
				}else if(productInfo.othersList[i].id == 142)
				{
					// This id stores strings rather than numbers: spriteName becomes the miss
					// times and price the percentages.
					PartyMissTime = productInfo.othersList[i].spriteName;
					PartyMissParcent = productInfo.othersList[i].price;
				}else if(productInfo.othersList[i].id == 143)
				{
					// Takes priceJp, not volume, for the button position.
					TapJoyPosition = productInfo.othersList[i].priceJp;
				}else if(productInfo.othersList[i].id == 144)
				{
					TitletoTutorial = productInfo.othersList[i].volume;
					FreeHartFlag = int.Parse (productInfo.othersList[i].description);
					FreeLifeCountStartStage = int.Parse (productInfo.othersList[i].descriptionJp);
				}else if(productInfo.othersList[i].id == 145)
				{
					DailyMissionFlag = productInfo.othersList[i].volume;
					DailyMissionStartStage = productInfo.othersList[i].priceJp;
					DailyMissionEndStage = int.Parse (productInfo.othersList[i].price);
				}else if(productInfo.othersList[i].id == 146)
				{
					// The day text comes from spriteName and is parsed only at purchase time by
					// LeadingNumber.
					VipBronzeday = productInfo.othersList[i].spriteName;
					VipBronzeCoolTime = productInfo.othersList[i].volume;
					VipBronzeLifeLimit = productInfo.othersList[i].priceJp;
					VipBronzeEarnedCoin = int.Parse (productInfo.othersList[i].price);
					VipBronzeCoinCost = int.Parse (productInfo.othersList[i].descriptionJp);
					VipBronzePlusBall = int.Parse (productInfo.othersList[i].description);
				}else if(productInfo.othersList[i].id == 147)
				{
					VipSilverday = productInfo.othersList[i].spriteName;
					VipSilverCoolTime = productInfo.othersList[i].volume;
					VipSilverLifeLimit = productInfo.othersList[i].priceJp;
					VipSilverEarnedCoin = int.Parse (productInfo.othersList[i].price);
					VipSilverCoinCost = int.Parse (productInfo.othersList[i].descriptionJp);
					VipSilverPlusBall = int.Parse (productInfo.othersList[i].description);
				}else if(productInfo.othersList[i].id == 148)
				{
					VipGoldday = productInfo.othersList[i].spriteName;
					VipGoldCoolTime = productInfo.othersList[i].volume;
					VipGoldLifeLimit = productInfo.othersList[i].priceJp;
					VipGoldEarnedCoin = int.Parse (productInfo.othersList[i].price);
					VipGoldCoinCost = int.Parse (productInfo.othersList[i].descriptionJp);
					VipGoldPlusBall = int.Parse (productInfo.othersList[i].description);
				}else if(productInfo.othersList[i].id == 149)
				{
					VipPlatinumday = productInfo.othersList[i].spriteName;
					VipPlatinumCoolTime = productInfo.othersList[i].volume;
					VipPlatinumLifeLimit = productInfo.othersList[i].priceJp;
					VipPlatinumEarnedCoin = int.Parse (productInfo.othersList[i].price);
					VipPlatinumCoinCost = int.Parse (productInfo.othersList[i].descriptionJp);
					VipPlatinumPlusBall = int.Parse (productInfo.othersList[i].description);
				}else if(productInfo.othersList[i].id == 150)
				{
					// DoubleCardMaxStage must be numeric text in price.
					DoubleCardType = productInfo.othersList[i].volume;
					DoubleCardMinStage = productInfo.othersList[i].priceJp;
					DoubleCardMaxStage = int.Parse (productInfo.othersList[i].price);
				}else if(productInfo.othersList[i].id == 151)
				{
					TutorialSkip = productInfo.othersList[i].volume;
				}else if(productInfo.othersList[i].id == 152)
				{
					FirstRivalStage1 = productInfo.othersList[i].volume;
					FirstRivalStage2 = productInfo.othersList[i].priceJp;
					FirstRivalStage3 = int.Parse (productInfo.othersList[i].price);
					FirstRivalStage4 = int.Parse (productInfo.othersList[i].descriptionJp);
					// Stored as received; no parsing.
					FirstRivalIncentive = productInfo.othersList[i].description;
				}else if(productInfo.othersList[i].id == 153)
				{
					FreeLifeStarCount = productInfo.othersList[i].volume;
					FreeLifeTime = productInfo.othersList[i].priceJp;
					FreeLifeLoop = int.Parse (productInfo.othersList[i].description);
					FreeLifeLoopStart = int.Parse (productInfo.othersList[i].descriptionJp);
				}else if(productInfo.othersList[i].id == 154)
				{
					// Times are stored as sent; they are read back as seconds by whatever uses
					// them.
					unlockTimerAcative = productInfo.othersList[i].volume;
					unlockTime = productInfo.othersList[i].priceJp;
					unlockTimeBattle = int.Parse (productInfo.othersList[i].price);
					unlockTimeChallenge = int.Parse (productInfo.othersList[i].descriptionJp);
					unlockTimeParty = int.Parse (productInfo.othersList[i].description);
				}else if(productInfo.othersList[i].id == 155)
				{
					// Only volume is used for this id.
					nameInputStage = productInfo.othersList[i].volume;
				}
			}
		}
	}

	private static void FailureLoadProductInfo(JsonOperation jo){
	}

	/// <summary>
	/// Linear search returning the first entry whose productId equals the argument exactly, or null
	/// when none does or the list is empty.
	/// </summary>
	public static DiamondInfo GetDiamondInfo(string productId)
	{
		for(int i = 0, max = diamondInfoList.Count; i < max; i++){
			if(diamondInfoList[i] == null)continue;

			if(diamondInfoList[i].productId == productId){
				return diamondInfoList[i];
			}
		}

		return null;
	}
	//----------

	public void OpenShop(string buttonName)
	{
		// Shows the panel named by buttonName and hides the other two; any other name changes
		// nothing.
		if(buttonName == "diamond"){
			diamondObj.SetActive(true);
			vipObj.SetActive(false);
			ticketObj.SetActive(false);
		}else if(buttonName == "vip" ){
			diamondObj.SetActive(false);
			vipObj.SetActive(true);
			// The help opens only once per device, because the PlayerPrefs flag is set right
			// after.
			if(PlayerPrefs.GetInt(FirstOpenVip,0) == 0){
				vipHelp.OpenHelp();
				PlayerPrefs.SetInt(FirstOpenVip, 1);
			}
			ticketObj.SetActive(false);
		}else if(buttonName == "ticket" ){
			diamondObj.SetActive(false);
			vipObj.SetActive(false);
			ticketObj.SetActive(true);
		}
	}

	/// <summary>
	/// Shape of the server reply read by jo.GetJson; one ProductData type serves diamonds, coins
	/// and settings entries.
	/// </summary>
	[System.Serializable]
	public class ProductInfo{
		public List<ProductData> productList;
		public List<ProductData> othersList;
		public List<ProductData> coinList;

		/// <summary>
		/// For othersList entries, id selects the setting, and each id gives its own meaning to
		/// volume, priceJp, price, descriptionJp, description, spriteName and productId.
		/// </summary>
		[System.Serializable]
		public class ProductData{
			public int id;
			public string productId;
			public string name;
			public string spriteName;
			public int volume;
			public int priceJp;//---int型に変更---
			public string price;
			public string descriptionJp;
			public string description;
			public int deleteFlg;
			public int categoryId;//--カテゴリーIDを追加---
		}
	}

	/// <summary>
	/// Ticket packs ticket1 to ticket6; until the first ticket purchase each gives double.
	/// </summary>
	static readonly int[] ticketNumList = { 25, 35, 50, 130, 350, 500 };

	/// <summary>
	/// Grants a store product after its purchase completed: the item-pack sale's contents, a
	/// diamond pack's diamonds, the shop's item pack (ItemPackNum diamonds), a store dog, a VIP
	/// pass (its tier and days) or a ticket pack's tickets.
	/// </summary>
	public static void BuySuccessDiamond(string productId)
	{
		// Checked first, so the sale product is granted by ItemPackManager even if its id also
		// starts with a prefix tested below.
		if(productId == ItemPackManager.SaleProductId){
			ItemPackManager.GetItem();
			return;
		}

		// The diamond list is searched before the prefix checks, so a listed product id that
		// starts with "vip" or "ticket" is granted as diamonds.
		DiamondInfo diamondInfo = GetDiamondInfo(productId);
		if(diamondInfo != null){
			BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.Diamond, 0, diamondInfo.num);
		}else if(productId == "starterpack"){
			BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.Diamond, 0, ItemPackNum);
		}else if(productId.StartsWith("cat")){
			// The digits after "cat" must form an integer: "cat12" passes 12, while "cat" alone
			// makes int.Parse throw.
			BuyDiamondButton.GetCat(int.Parse(productId.Substring(3)));
		}else if(productId.StartsWith("vip")){
			// Ids must be "vip1" to "vip4"; other numbers fall outside the days array.
			int vipId = int.Parse(productId.Substring(3));
			string[] days = { VipBronzeday, VipSilverday, VipGoldday, VipPlatinumday };
			SaveData.instance.data.vip_id = vipId;
			// For example, "vip2" reads VipSilverday, default "3day", so 3 * 86400 = 259200
			// seconds of remaining time.
			SaveData.instance.vip_remaining_time = LeadingNumber(days[vipId - 1]) * 24 * 60 * 60;
			// Tier categories are assumed to follow Vip1 in order, so vipId 2 maps to Vip1 + 1.
			BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.Vip1 + (vipId - 1), 0, 1);
		}else if(productId.StartsWith("ticket")){
			int ticketId = int.Parse(productId.Substring(6));
			// For example, "ticket3" reads ticketNumList[2] = 50, doubled to 100 while buyticket
			// is still 0 or less.
			int num = ticketNumList[ticketId - 1] * (SaveData.instance.data.buyticket <= 0 ? 2 : 1);
			// Incremented after the amount is computed, so only the first ticket purchase gets the
			// doubled amount.
			SaveData.instance.data.buyticket++;
			BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.buyticket, 0, num);
		}
	}

	/// <summary>
	/// The number a VIP day setting starts with: "7day" gives 7.
	/// </summary>
	static int LeadingNumber(string text)
	{
		// Stops at the first non-digit: "15day" gives 1, then 15; text with no leading digit, or
		// an empty string, gives 0. A null argument throws on text.Length.
		int num = 0;
		for(int i = 0; i < text.Length && char.IsDigit(text[i]); i++){
			num = num * 10 + (text[i] - '0');
		}
		return num;
	}
}
