/*
 * Drives the party battle screen. Start asks the server for party info, and success stores the
 * rank master rows in statics and fills the rank, score, reward and time-limit widgets. Update
 * then counts the deadline down once less than a day is left. The gray button color records that
 * the event is off or over, and Open reads it back. A pending season reward is shown by OpenEnd,
 * claimed by GetReward and credited in GetRewardSuccess, and the once-only login bonus is granted
 * through a PlayerPrefs flag. A battle runs OpenCardSelect, PlayBattle, SuccessGetUser and
 * PlayPartyGame, which spends tickets; the ranking lists come through GetRanking and
 * ChangeRanking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

public class NewPartyBattleInfoManager : MonoBehaviour {
	[SerializeField]
	public ItemPackManager itemPackManager;
	[SerializeField]
	public UISprite newPartyButton;
	[SerializeField]
	public GameObject partyLoginCheck;
	[SerializeField]
	public UILabel nextScoreLabel;
	[SerializeField]
	public UILabel currentScoreLabel;
	[SerializeField]
	public UISprite rankSprite;
	[SerializeField]
	public GameObject reward1;
	[SerializeField]
	public UILabel reward1Num;
	[SerializeField]
	public GameObject reward2;
	[SerializeField]
	public UILabel reward2Num;
	[SerializeField]
	public GameObject rewardNon;
	[SerializeField]
	public GameObject timeLimitObj;
	[SerializeField]
	public UILabel timeLimitLabel;
	[SerializeField]
	public MessageWindow descriptionWindow;
	[SerializeField]
	public MessageWindow preparedWindow;
	[SerializeField]
	public MessageWindow loginBonusWindow;
	/// <summary>
	/// Rank master rows copied from the party info response in success. They are read by the reward
	/// lookup, OpenCardSelect, PlayBattle and OpenErrorRank.
	/// </summary>
	public static List<PartyMstDataDto> mstDataList;
	public static List<PartyMstDataGameRankDto> mstDataGameRankList;
	/// <summary>
	/// Values copied from the info response and kept static; nothing else in this class reads them.
	/// </summary>
	public static int rewardGetTicket = 0;
	public static int rewardCoolTime = 0;
	/// <summary>
	/// The player's score and rank from user_data. rankId stays 0 when no user data arrives, and
	/// OpenCardSelect and PlayBattle then fall back to the rank_id 1 row.
	/// </summary>
	public static int rankscore = 0;
	public static int rankId = 0;
	/// <summary>
	/// needSeat is set by OpenCardSelect and ballcount by PlayBattle, from the master row of the
	/// player's rank.
	/// </summary>
	public static int needSeat = 0;
	public static int ballcount = 0;
	public static int cpu_delay_hole = 0;
	public static int cpu_miss_probability = 0;
	public static int cpu_shake_width = 0;
	[SerializeField]
	public UILabel rankingChangeLabel;
	[SerializeField]
	public GameObject pinch_of_relegation;
	[SerializeField]
	public UISprite rankingButton;
	/// <summary>
	/// Login bonus state kept in PlayerPrefs, default 0. OpenEnd and RewardClose grant the bonus at
	/// 3 for events 4 and up or at 1 for earlier events, then reset it to 0. PlayBattle counts 1 as
	/// one free card, and PlayPartyGame changes it to 2 after use.
	/// </summary>
	public static int ticketLoginBonusFlag{
		get{
			return PlayerPrefs.GetInt(ticketLoginBonusFlagKey,0);
		}
		set{
			PlayerPrefs.SetInt(ticketLoginBonusFlagKey,value);
		}
	}
	/// <summary>
	/// Persisted in PlayerPrefs with default 0; this class does not read it.
	/// </summary>
	public static int ticketRouletFlag{
		get{
			return PlayerPrefs.GetInt(ticketRouletFlagKey,0);
		}
		set{
			PlayerPrefs.SetInt(ticketRouletFlagKey,value);
		}
	}
	/// <summary>
	/// Last event id seen from the server, persisted across sessions. An id of 4 or more sends
	/// rewards, login bonuses and ticket spending through freeticket.
	/// </summary>
	public static int NewPartyBattleEventId {
		get {
			return PlayerPrefs.GetInt (NewPartyBattleEventIdKey, 0);		
		}
		set {
			PlayerPrefs.SetInt (NewPartyBattleEventIdKey, value);
		}
	}
	private const string ticketLoginBonusFlagKey = "ticketLoginBonusFlagKey";
	private const string ticketRouletFlagKey = "ticketRouletFlagKey";
	private const string NewPartyBattleEventIdKey = "NewPartyBattleEventIdKey";
	[SerializeField]
	public MessageWindow rewardWindow;
	[SerializeField]
	public GameObject reward1Object;
	[SerializeField]
	public UILabel reward1Label;
	[SerializeField]
	public GameObject reward2Object;
	[SerializeField]
	public UILabel reward2Label;
	[SerializeField]
	public UILabel rewardScoreLabel;
	[SerializeField]
	public UISprite rewardRankSprite;

	/// <summary>
	/// Set only when less than a day remains, so Update ticks remainingTime per frame only in that
	/// case.
	/// </summary>
	private bool remainingFlag;
	/// <summary>
	/// Seconds left until the event ends, from the server's end time minus its current time.
	/// </summary>
	private float remainingTime;
	/// <summary>
	/// Reward amounts found in success for the rank named by the response's reward field, credited
	/// later by GetRewardSuccess.
	/// </summary>
	private int diamondNum;
	private int ticketNum;
	private int vipticketNum;
	/// <summary>
	/// loginticketNum comes from the rank's master row and vipticketNum from the VIP level; their
	/// sum is the login bonus.
	/// </summary>
	private int loginticketNum;
	/// <summary>
	/// Set when the server reports a pending reward; OpenEnd clears it and opens the reward window.
	/// </summary>
	private bool reward;
	/// <summary>
	/// Either 0 or 1, sent as last_week; ChangeRanking flips it.
	/// </summary>
	private int lastWeek;
	/// <summary>
	/// True while the server reports the ranking as inactive; GetRanking then shows the tally
	/// window.
	/// </summary>
	private bool rankingTallyFlag;
	/// <summary>
	/// True when the ranking must be fetched. False means the rows in rankingList are current and
	/// GetRanking just reopens rankWindow.
	/// </summary>
	private bool rankingChangeFlag = true;
	[SerializeField]
	public MessageWindow rankingTallyWindow;
	public NewPartyRankingIndex userdata;
	public NewPartyRankingIndex rankingIndex;
	/// <summary>
	/// Rows cloned from the rankingIndex template; ChangeRanking destroys them before fetching the
	/// other week.
	/// </summary>
	private List<NewPartyRankingIndex> rankingList = new List<NewPartyRankingIndex>();
	[SerializeField]
	public MessageWindow rankWindow;
	[SerializeField]
	public MessageWindow connectWindow;
	[SerializeField]
	public MessageWindow helpWindow;
	[SerializeField]
	public GameObject bingoCardFilter1;
	[SerializeField]
	public GameObject bingoCardFilter2;
	[SerializeField]
	public GameObject bingoCardFilter3;
	[SerializeField]
	public GameObject bingoCardFilter4;
	[SerializeField]
	public DiamondShop diamondshop;
	[SerializeField]
	public MessageWindow diamondshopWindow;
	[SerializeField]
	public MessageWindow selectCardWindow;
	/// <summary>
	/// Number of cards picked in PlayBattle. PlayPartyGame lowers it by one when the free bonus
	/// card applies, then deducts it.
	/// </summary>
	private int useTicket;
	/// <summary>
	/// PlayerPrefs keys that carry the logout time and remaining seconds across a pause.
	/// </summary>
	private const string partyLogOutTimeKey = "partyLogOutTimeKey";
	private const string partyRemainingTimeKey = "partyRemainingTimeKey";
	/// <summary>
	/// When set before success runs, success opens the description window itself and then clears
	/// it.
	/// </summary>
	public static bool openWindow = false;
	/// <summary>
	/// Blocks repeated PlayBattle calls while matching is pending; it is cleared when the shop
	/// opens instead or when FailedGetUser runs.
	/// </summary>
	private bool playBattkeflag;
	[SerializeField]
	public MessageWindow matchingWindow;
	/// <summary>
	/// Set by FailedGetUser so the next PlayPartyGame neither loads the scene nor deducts tickets;
	/// PlayPartyGame resets it after each call.
	/// </summary>
	private bool errorGetUser;
	[SerializeField]
	public UILabel errorLabel;
	[SerializeField]
	public MessageWindow errorWindow;
	/// <summary>
	/// Opponents received in SuccessGetUser, static so they outlive this screen.
	/// </summary>
	public static List<PartyBattleUser> BattleUserList = new List<PartyBattleUser> ();
	/// <summary>
	/// Help texts; OpenHelp picks one by the language setting.
	/// </summary>
	private string help_jp = "・パーティはランクで対戦人数が決まっています\n" +
	"・ランクアップすることで多くの人と対戦できます\n" +
	"・パーティーに参加するにはチケットが必要です\n" +
	"・チケットは以下の方法で入手できます\n" +
	"　・パーティを1日1回プレイする事で獲得\n" +
	"　・パーティー画面のルーレットを回す\n" +
	"・シート1枚につき、チケット1枚必要です\n" +
	"・パーティーは1週間毎に集計されます\n" +
	"・ランクアップするほど、報酬が多くなります\n" +
	"・次のシーズンは前シーズンのランクから開始です\n" +
	"・シーズン中に一度もプレイしなかった場合は、\n" +
	"報酬はありません。\n" +
	"さらに、ランクが一つ下がります。\n" +
	"・ポイントはパーティーをプレイすることで貯まり、\n" +
	"一定以上貯めるとランクアップします。\n" +
	"・ランクによって、プレイできる枚数が増加します。\n"; 
	private string help_en = "・The party is ranked and players is decided.\n" +
	"・You can play against many people by rank up.\n" +
	"・To join the party requires a ticket.\n" +
	" ・Tickets can be obtained in the following way.\n" +
	"　・Earn once a day by playing a party once\n" +
	"　・Turn roulette on party screen \n" +
	"・One sheet requires one ticket.\n" +
	"・Party are Aggregate every week.\n" +
	"・The more you rank up, the more reward.\n" +
	"・The next season will start from \n" +
	"the rank of the previous season.\n" +
	"・If you did not play during the season,\n" +
	"There is no reward.The rank drops by one.\n" +
	"· Points are get by playing parties,\n" +
	"If you get more than points will rank up.\n" +
	"・If rank up you can increase sheets you can play.\n"; 
	// Use this for initialization
	void Start () {
		// Requests party info for this device; success or failed then sets up the screen.
		JsonOperation op = JsonManager.Create("https://api.example/party/loadPartyInfo",
		                                      success,
		                                      failed,
		                                      null,
		                                      "device_id",
		                                      Global.deviceId);
		op.Start();
	}

	/// <summary>
	/// On pause, saves the clock as a tick string, since ticks are a long, together with the
	/// seconds left. On resume, takes the seconds spent away off the remaining time.
	/// </summary>
	void OnApplicationPause(bool pause){
		if (pause) {
			PlayerPrefs.SetString (partyLogOutTimeKey, DateTime.Now.Ticks.ToString());
			PlayerPrefs.SetFloat (partyRemainingTimeKey, remainingTime);
		} else {
			remainingTime = PlayerPrefs.GetFloat (partyRemainingTimeKey, (float)DateTime.Now.Ticks);
			long logOutTicks;
			// A missing or unparsable saved time falls back to now, so nothing is subtracted.
			if (!long.TryParse (PlayerPrefs.GetString (partyLogOutTimeKey, string.Empty), out logOutTicks)) {
				logOutTicks = DateTime.Now.Ticks;
			}
			// DateTime ticks are 100 ns, so 10,000,000 make a second; a 90 s pause gives
			// 900,000,000 ticks and subtracts 90.
			float spendTime = (DateTime.Now.Ticks - logOutTicks) / 10000000.0f;
			remainingTime -= spendTime;
		}
	}

	// Update is called once per frame
	void Update () {
		// Runs only when under a day is left. At zero or below it grays the button and hides the
		// timer; otherwise it shows HH:MM, so 5430 s gives 5430/3600 = 1 hour and 90 % 60 = 30
		// minutes, that is "01:30".
		if (remainingFlag) {
			remainingTime -= Time.deltaTime;
			if (remainingTime <= 0) {
				newPartyButton.color = Color.gray;
				timeLimitObj.SetActive(false);
			}
			else{
				string text = ((MainManager.instance.GetLanguageIsJapanese (false)) ? ("残り ") : ("Last "));
				string timeText = "" + ((int)(remainingTime / 60 / 60) % 60).ToString("00") + ":" + ((int)(remainingTime / 60) % 60).ToString("00");
				timeLimitLabel.text = text + timeText;
				newPartyButton.color = Color.white;
			}
		}
	}

	private void success(JsonOperation json){
		PartyInfoJson partyInfoJson = json.GetJson<PartyInfoJson>();

		// An inactive event grays the button, hides the timer and leaves every other field as it
		// was.
		if (!partyInfoJson.active) {
			newPartyButton.color = Color.gray;
			timeLimitObj.SetActive(false);
			return;
		} else {
			// On a new event id of 4 or more, the change dialog is shown only when an earlier id
			// was stored; a first id is taken silently. The new id is stored in every case.
			if(NewPartyBattleEventId != partyInfoJson.event_id){
				if (partyInfoJson.event_id >= 4) {
					if(NewPartyBattleEventId == 0){
						NewPartyBattleEventId = partyInfoJson.event_id;
					}else{
						MainManager.instance.infomanager.ChangePartyIdDialog(partyInfoJson.event_id);

					}
				}
				NewPartyBattleEventId = partyInfoJson.event_id;

			}

			// Both times come as "MM-dd HH:mm" with no year, so they parse into the same year. A
			// December server time with a January end moves the end a year on; for example 12-30
			// 23:00 to 01-02 12:00 then leaves about 3.5 days instead of a negative span.
			DateTime notificationDatetime = DateTime.ParseExact(partyInfoJson.eventEndDatetime,"MM-dd HH:mm",null);

			DateTime serverTime = DateTime.ParseExact(partyInfoJson.serverTime,"MM-dd HH:mm",null);
			if(serverTime.Month == 12 && notificationDatetime.Month == 1){
				notificationDatetime = notificationDatetime.AddYears(1);
			}
			// Once the server time is past the end, the button is grayed and the timer and login
			// marker are hidden.
			if(serverTime > notificationDatetime){
				// 終了
				newPartyButton.color = Color.gray;
				timeLimitObj.SetActive(false);
				partyLoginCheck.SetActive(false);
				return;
			}

			partyLoginCheck.SetActive(ticketLoginBonusFlag == 3);

			// Time left. With a day or more the label shows whole days only, such as one day and
			// five hours as "1day ", and Update does not tick; with less it shows HH:MM and sets
			// remainingFlag so Update counts down.
			TimeSpan spentTime =  notificationDatetime - serverTime;

			remainingTime = (float)spentTime.TotalSeconds;
			// An inactive ranking grays its button, and GetRanking opens the tally window instead.
			rankingTallyFlag = !partyInfoJson.ranking_active;
			if(rankingTallyFlag){
				rankingButton.color = Color.gray;
			}
			string text = ((MainManager.instance.GetLanguageIsJapanese (false)) ? ("残り ") : ("Last "));
			if (spentTime.Days > 0) {
				text += ((MainManager.instance.GetLanguageIsJapanese (false) ? (spentTime.Days + "日 ") : (spentTime.Days + "day ")));
			}
			else{
				text += string.Format("{0:D2}", spentTime.Hours) + ":" + string.Format("{0:D2}", spentTime.Minutes);
				remainingFlag = true;
			}
			timeLimitObj.SetActive(true);
			timeLimitLabel.text = text;
			rewardGetTicket = partyInfoJson.reward_ad_get_ticket;
			rewardCoolTime = partyInfoJson.reward_ad_cooltime;
			mstDataList = partyInfoJson.mstDataList;
			mstDataGameRankList = partyInfoJson.mstDataGameRankList;
			if(!partyInfoJson.active){
				return;
			}
			// Fills defaults from the rank_id 1 row: its target points, login tickets and the
			// no-reward icon. The user data below overwrites them when present.
			for(int i=0; i<partyInfoJson.mstDataList.Count; i++){
				if(partyInfoJson.mstDataList[i].rank_id == 1){
					string text2 = ((MainManager.instance.GetLanguageIsJapanese (false)) ? ("次のランクまで ") : ("Up to the next rank "));
					nextScoreLabel.text = text2 + partyInfoJson.mstDataList[i].target_point + "pt";
					loginticketNum = partyInfoJson.mstDataList[i].loginbonus_ticket;
					rewardNon.SetActive(true);
					reward1.SetActive(false);
					reward2.SetActive(false);
					break;
				}
			}
			// A negative rank_score counts as no user data. The sprite index is rank + 1, so rank
			// 0 uses icon_partyrank_1.
			if (partyInfoJson.user_data != null && partyInfoJson.user_data.rank_score >= 0) {
				rankscore = partyInfoJson.user_data.rank_score;
				currentScoreLabel.text = partyInfoJson.user_data.rank_score + "pt";
				rankId = partyInfoJson.user_data.current_rank;
				rankSprite.spriteName = "icon_partyrank_" + (partyInfoJson.user_data.current_rank + 1);
				
				for (int i = 0; i < partyInfoJson.mstDataList.Count; i++) {
					if (partyInfoJson.user_data.current_rank == partyInfoJson.mstDataList[i].rank_id) {
						// Rank 22 is handled apart: below borderline_point it shows the relegation
						// warning and the shortfall, so borderline 500 and score 320 show "180pt";
						// at or above it shows "-".
						if(partyInfoJson.user_data.current_rank == 22){
							if(partyInfoJson.mstDataList[i].rank_id == 22){
								if(partyInfoJson.user_data.rank_score >= partyInfoJson.mstDataList[i].borderline_point){
									pinch_of_relegation.SetActive(false);
									nextScoreLabel.text = "-";
								}else{
									rewardNon.SetActive(true);
									pinch_of_relegation.SetActive(true);
									string text2 = ((MainManager.instance.GetLanguageIsJapanese (false)) ? ("ランクキープまであと") : ("Until you keep this rank "));
									nextScoreLabel.text = text2 + (partyInfoJson.mstDataList[i].borderline_point - partyInfoJson.user_data.rank_score) + "pt";
								}
								// Each reward icon shows when its amount is above 0, and either
								// one hides the no-reward icon.
								if(partyInfoJson.mstDataList[i].incentive_ticket > 0){
									reward1.SetActive(true);
									reward1Num.text = "" + partyInfoJson.mstDataList[i].incentive_ticket;
									rewardNon.SetActive(false);
								}
								if(partyInfoJson.mstDataList[i].incentive_diamond > 0){
									reward2.SetActive(true);
									reward2Num.text = "" + partyInfoJson.mstDataList[i].incentive_diamond;
									rewardNon.SetActive(false);
								}
								// Two icons stack at y -5 and -47; a single one sits at y -18.
								if(reward1.activeSelf && reward2.activeSelf){
									reward1.transform.localPosition = new Vector3(-30, -5, 0);
									reward2.transform.localPosition = new Vector3(-30, -47, 0);
								}else if(reward1.activeSelf){
									reward1.transform.localPosition = new Vector3(-30, -18, 0);
								}else if(reward2.activeSelf){
									reward2.transform.localPosition = new Vector3(-30, -18, 0);
								}
								loginticketNum = partyInfoJson.mstDataList[i].loginbonus_ticket;
								// VIP level adds login tickets: level 1 adds 1, levels 2 and 3 add
								// 2, and level 4 adds 3.
								switch (SaveData.instance.data.vip_id) {
								case 1://ブロンズ
									vipticketNum ++;
									break;
								case 2://シルバー
									vipticketNum += 2;
									break;
								case 3://ゴールド
									vipticketNum += 2;
									break;
								case 4://プラチナ
									vipticketNum += 3;
									break;
								}
							}
						}else{
							// Below rank 22, a negative current_score shows the relegation warning
							// and no reward instead of the rank's incentives.
							if(partyInfoJson.user_data.current_score >= 0){
								if(partyInfoJson.mstDataList[i].incentive_ticket > 0){
									reward1.SetActive(true);
									reward1Num.text = "" + partyInfoJson.mstDataList[i].incentive_ticket;
									rewardNon.SetActive(false);
								}
								if(partyInfoJson.mstDataList[i].incentive_diamond > 0){
									reward2.SetActive(true);
									reward2Num.text = "" + partyInfoJson.mstDataList[i].incentive_diamond;
									rewardNon.SetActive(false);
								}
								if(reward1.activeSelf && reward2.activeSelf){
									reward1.transform.localPosition = new Vector3(-30, -5, 0);
									reward2.transform.localPosition = new Vector3(-30, -47, 0);
								}else if(reward1.activeSelf){
									reward1.transform.localPosition = new Vector3(-30, -18, 0);
								}else if(reward2.activeSelf){
									reward2.transform.localPosition = new Vector3(-30, -18, 0);
								}
								pinch_of_relegation.SetActive(false);
							}else{
								rewardNon.SetActive(true);
								pinch_of_relegation.SetActive(true);
							}
							loginticketNum = partyInfoJson.mstDataList[i].loginbonus_ticket;
							switch (SaveData.instance.data.vip_id) {
							case 1://ブロンズ
								vipticketNum ++;
								break;
							case 2://シルバー
								vipticketNum += 2;
								break;
							case 3://ゴールド
								vipticketNum += 2;
								break;
							case 4://プラチナ
								vipticketNum += 3;
								break;
							}
							// The next target comes from the row after the match in list order;
							// 1000 target and 750 score show "250pt". If the match is the last
							// row, "-" is shown.
							if (i + 1 < partyInfoJson.mstDataList.Count) {
								string text2 = ((MainManager.instance.GetLanguageIsJapanese (false)) ? ("次のランクまで ") : ("Up to the next rank "));
								nextScoreLabel.text = text2 + ((int)(partyInfoJson.mstDataList[i + 1].target_point - partyInfoJson.user_data.rank_score)) + "pt";
							} else {
								nextScoreLabel.text = "-";
							}
							break;
						}
					}
				}
			} else {
				// Without user data, placeholders replace the score and rank icon.
				currentScoreLabel.text = "- pt";
				rankSprite.spriteName = "icon_partyrank_1";
			}
			// reward names the rank whose rewards are pending; if several rows match, the last one
			// found sets the amounts. With diamonds both rows show; otherwise only the ticket row
			// shows, centered at y -18.
			if (partyInfoJson.reward > 0) {	//ユーザー情報取得後にランクに応じて報酬取得(ランクがリターンのとき)
				for (int i = 0; i < mstDataList.Count; i++) {
					if(mstDataList[i].rank_id == partyInfoJson.reward){
						diamondNum = mstDataList[i].incentive_diamond;
						ticketNum = mstDataList[i].incentive_ticket;
					}
				}
				rewardRankSprite.spriteName = "icon_partyrank_" + (partyInfoJson.reward + 1);
				rewardScoreLabel.text = partyInfoJson.rewardscore.ToString ();
				if(diamondNum > 0){
					reward1Object.SetActive (true);
					reward2Object.SetActive(true);
					reward1Label.text = ticketNum.ToString();
					reward2Label.text = diamondNum.ToString();
				}else{
					reward1Object.SetActive (true);
					reward2Object.SetActive(false);
					reward1Object.transform.localPosition = new Vector3(0, -18f, 0);
					reward1Label.text = ticketNum.ToString();
				}
				reward = true;		//報酬画面はフラグをたて遷移後に開く
			}


			// Getting here means the event is active and not over, so the button turns white. Open
			// runs while openWindow is still true, which makes it take its openWindow branch.
			newPartyButton.color = Color.white;
			if (openWindow) {
				Open();
				openWindow = false;
				itemPackManager.CheckSale(6);
			}
		}
	}
	
	/// <summary>
	/// Any info request failure leaves the screen disabled, the same as an ended event.
	/// </summary>
	private void failed(JsonOperation json){
		newPartyButton.color = Color.gray;
		timeLimitObj.SetActive(false);
		partyLoginCheck.SetActive(false);
	}
	/// <summary>
	/// Claims the pending reward on the server. Only a success callback is given, so the local
	/// credit happens only after a reply.
	/// </summary>
	public void GetReward(){
		JsonOperation op = JsonManager.Create("https://api.example/party/getreward",
		                                      GetRewardSuccess,
		                                      "device_id",
		                                      Global.deviceId);
		op.Start();
	}
	/// <summary>
	/// Credits the amounts found in success. Events 4 and up add the tickets to freeticket and
	/// earlier events to ticket; the data is saved and then the window closes.
	/// </summary>
	public void GetRewardSuccess(JsonOperation json){
		if(diamondNum > 0){
			SaveData.instance.data.diamondPoint += diamondNum;
		}
		if(ticketNum > 0){
			if(NewPartyBattleEventId >= 4){
				SaveData.instance.data.freeticket += ticketNum;
			}else{
				SaveData.instance.data.ticket += ticketNum;
			}
		}
		SaveData.instance.Save();
		rewardWindow.Close();
	}

	/// <summary>
	/// The button color acts as state, with gray for inactive, ended or failed. When opened from
	/// success, a gray button opens nothing; a normal call shows the prepared window when gray and
	/// the description otherwise.
	/// </summary>
	public void Open(){
		if (openWindow) {
			if(newPartyButton.color != Color.gray){
				descriptionWindow.Open ();
			}
		} else {
			if (newPartyButton.color == Color.gray) {
				preparedWindow.Open ();
			} else {
				descriptionWindow.Open ();
			}
		}
	}
	/// <summary>
	/// A pending reward takes priority and its window opens first. Otherwise the login bonus is
	/// checked here, and RewardClose runs the same bonus step.
	/// </summary>
	public void OpenEnd(){
		if (reward) {
			reward = false;
			rewardWindow.Open ();
		} else {
			// Grants the bonus at most once per flag setting by resetting the flag to 0. It adds
			// the tickets to freeticket and sends an action record with category 504 and the
			// total; login 2 and VIP 3 show "x2+3" and add 5.
			if((NewPartyBattleEventId >= 4 && ticketLoginBonusFlag == 3) || (NewPartyBattleEventId < 4 && ticketLoginBonusFlag == 1)) {
				loginBonusWindow.Open();
				if(vipticketNum > 0){
					loginBonusWindow.textMesh.text = "x" + loginticketNum + "+" + vipticketNum;
				}else{
					loginBonusWindow.textMesh.text = "x" + loginticketNum;
				}
				ticketLoginBonusFlag = 0;
				SaveData.instance.data.freeticket += loginticketNum + vipticketNum;
				JsonOperation op = JsonManager.Create("https://api.example/history/insertUserAction_2",
				                                      "device_id",
				                                      Global.deviceId,
				                                      "action_category",
				                                      "504",
				                                      "action_state01",
				                                      "1",
				                                      "action_state02",
				                                      (loginticketNum + vipticketNum).ToString());
				op.Start();
				partyLoginCheck.SetActive(false);
			}
		}
	}
	public void RewardClose(){
		// Same login bonus step as in OpenEnd: the same condition, flag reset, free ticket credit
		// and action record.
		if((NewPartyBattleEventId >= 4 && ticketLoginBonusFlag == 3) || (NewPartyBattleEventId < 4 && ticketLoginBonusFlag == 1)) {
			loginBonusWindow.Open();
			if(vipticketNum > 0){
				loginBonusWindow.textMesh.text = "x" + loginticketNum + "+" + vipticketNum;
			}else{
				loginBonusWindow.textMesh.text = "x" + loginticketNum;
			}
			ticketLoginBonusFlag = 0;
			SaveData.instance.data.freeticket += loginticketNum + vipticketNum;
			JsonOperation op = JsonManager.Create("https://api.example/history/insertUserAction_2",
			                                      "device_id",
			                                      Global.deviceId,
			                                      "action_category",
			                                      "504",
			                                      "action_state01",
			                                      "1",
			                                      "action_state02",
			                                      (loginticketNum + vipticketNum).ToString());
			op.Start();
			partyLoginCheck.SetActive(false);
		}
	}


	/// <summary>
	/// A fetch starts only when rankingChangeFlag is set. The flag is cleared as the request
	/// starts, so later calls reopen rankWindow with the rows already built.
	/// </summary>
	public void GetRanking(){
		if (rankingTallyFlag) {
			rankingTallyWindow.Open();
			return;
		}
		if (rankingChangeFlag) {
			connectWindow.Open ();
			JsonOperation op = JsonManager.Create("https://api.example/party/GetRanking",
			                                      successRanking,
			                                      failedRanking,
			                                      null,
			                                      "device_id",
			                                      Global.deviceId,
			                                      "last_week",
			                                      lastWeek.ToString());
			rankingChangeFlag = false;
			op.Start();
		} else {
			rankWindow.Open ();
		}
	}
	/// <summary>
	/// Flips between this and last week, destroys the current rows and fetches again.
	/// rankingChangeFlag is set first so that GetRanking really sends a request.
	/// </summary>
	private void ChangeRanking(){
		if (lastWeek == 1) {
			lastWeek = 0;
			rankingChangeFlag = true;
			rankingChangeLabel.text = MainManager.instance.GetLanguageIsJapanese(false)? "先週": "ThisWeek";
			for (int i = 0; i < rankingList.Count; i++){
				Destroy(rankingList[i].gameObject);
			}
			rankingList.Clear();
			GetRanking();
		} else if (lastWeek == 0) {
			lastWeek = 1;
			rankingChangeFlag = true;
			rankingChangeLabel.text = MainManager.instance.GetLanguageIsJapanese(false)? "今週": "LastWeek";
			for (int i = 0; i < rankingList.Count; i++){
				Destroy(rankingList[i].gameObject);
			}	
			rankingList.Clear();
			GetRanking();
		}
	}
	/// <summary>
	/// Fills the player's own row first: a negative score shows "-pt", and a user_rank of 0 or less
	/// shows the out-of-ranking text.
	/// </summary>
	private void successRanking(JsonOperation json){
		PartyRankingJson rankingJson = json.GetJson<PartyRankingJson> ();
		
		userdata.userName.text = SaveData.instance.data.userName;
		if (rankingJson.user_data != null) {
			userdata.rank.spriteName = "icon_partyrank_" + (rankingJson.user_data.current_rank + 1);
			if(rankingJson.user_data.current_score >= 0){
				userdata.score.text = rankingJson.user_data.current_score + "pt";
			}else{
				userdata.score.text = "-pt";
			}
		} else {
			userdata.rank.spriteName = "icon_partyrank_" + 1;
			userdata.score.text = "-pt";
		}
		if(rankingJson.user_rank > 0){
			userdata.ranking.text = rankingJson.user_rank + "th";
		}else{
			userdata.ranking.text = MainManager.instance.GetLanguageIsJapanese(false)? "圏外": "OutRanks";
		}
		
		// The template is switched on only while cloning so the clones start active. Each clone
		// sits 85 units below the previous one, so index 2 is 170 below the template, and its
		// place number is the list index + 1.
		rankingIndex.gameObject.SetActive(true);
		for (int i = 0; i < rankingJson.eventRankList.Count; i ++) {
			NewPartyRankingIndex ranks = ((GameObject)Instantiate(rankingIndex.gameObject)).GetComponent<NewPartyRankingIndex> ();
			ranks.transform.parent = rankingIndex.transform.parent;
			ranks.transform.localScale = rankingIndex.transform.localScale;
			
			Vector3 vec = rankingIndex.transform.localPosition;
			vec.y -= i * 85;
			ranks.transform.localPosition = vec;
			ranks.userName.text = rankingJson.eventRankList[i].user_name;
			ranks.rank.spriteName = "icon_partyrank_" + (rankingJson.eventRankList[i].current_rank + 1);
			ranks.score.text = rankingJson.eventRankList[i].current_score + "pt";
			ranks.ranking.text = (i+1) + "th";
			rankingList.Add (ranks);
		}
		rankingIndex.gameObject.SetActive(false);
		connectWindow.Close ();
		rankWindow.Open ();
	}
	
	
	/// <summary>
	/// Closes the connecting window and shows a connection error.
	/// </summary>
	private void failedRanking(JsonOperation json){
		connectWindow.Close();
		errorLabel.text = "ConnectionError";
		errorWindow.Open();
	}
	private void OpenHelp(){
		helpWindow.textMesh.text = MainManager.instance.GetLanguageIsJapanese(false)? help_jp : help_en;
		helpWindow.Open ();
	}
	/// <summary>
	/// Takes need_seat from the player's rank row, or the rank 1 row when rankId is 0. Then it
	/// turns on the filter of each card slot above that count, so need_seat 2 covers slots 3 and 4.
	/// </summary>
	private void OpenCardSelect(){
		for(int i=0; i<mstDataList.Count; i++){
			if(rankId > 0){
				if(mstDataList[i].rank_id == rankId){
					needSeat = mstDataList[i].need_seat;
					break;
				}
			}else{
				if(mstDataList[i].rank_id == 1){
					needSeat = mstDataList[i].need_seat;
					break;
				}
			}
		}
		if(needSeat < 1){
			bingoCardFilter1.SetActive(true);
		}
		if(needSeat < 2){
			bingoCardFilter2.SetActive(true);
		}
		if(needSeat < 3){
			bingoCardFilter3.SetActive(true);
		}
		if(needSeat < 4){
			bingoCardFilter4.SetActive(true);
		}
		selectCardWindow.Open ();
	}
	/// <summary>
	/// num is the card count as text. A login bonus flag of 1 makes one card free, so 3 cards need
	/// 2 tickets from ticket plus freeticket. On enough tickets it looks up the rank's bot limit
	/// and ball count and requests opponents; otherwise it opens the ticket shop.
	/// </summary>
	private void PlayBattle(string num){
		if (playBattkeflag) {
			return;
		}
		playBattkeflag = true;
		useTicket = int.Parse (num);
		int retryTicket = (ticketLoginBonusFlag == 1) ? useTicket - 1 : useTicket;
		if(retryTicket <= SaveData.instance.data.ticket + SaveData.instance.data.freeticket){
			int limit = 0;
			for(int i=0; i<mstDataList.Count; i++){
				if(rankId > 0){
					if(mstDataList[i].rank_id == rankId){
						limit = mstDataList[i].bot;
						ballcount = mstDataList[i].ball_count;
						break;
					}
				}else{
					if(mstDataList[i].rank_id == 1){
						limit = mstDataList[i].bot;
						ballcount = mstDataList[i].ball_count;
						break;
					}
				}
			}
			NewPartyBattleBlockManager.BingoCardNum = useTicket;
			matchingWindow.Open ();
			JsonOperation op = JsonManager.Create("https://api.example/party/GetBattleUser",
			                                      SuccessGetUser,
			                                      FailedGetUser,
			                                      null,
			                                      "device_id",
			                                      Global.deviceId,
			                                      "limit",
			                                      limit.ToString());
			op.Start();
		} else {
			playBattkeflag = false;
			diamondshop.OpenShop("ticket");
			diamondshopWindow.Open();
		}
	}
	/// <summary>
	/// Stores the opponents and lets the matching window close itself after a random 1.5 to 5
	/// seconds.
	/// </summary>
	private void SuccessGetUser(JsonOperation json){
		PartyBattleUser2Json getJson = json.GetJson<PartyBattleUser2Json>();
		BattleUserList = getJson.UserList;
		matchingWindow.UpdateautoCloseTimer(UnityEngine.Random.Range(1.5f, 5f));
	}
	/// <summary>
	/// Skipped after a failed opponent request. For events 4 and up, flag 1 takes one card off and
	/// becomes 2. Free tickets are spent first and any shortfall moves to ticket, so free 2 with 3
	/// cards leaves free 0 and ticket down 1. A free count of 0 charges ticket only, and earlier
	/// events use ticket.
	/// </summary>
	private void PlayPartyGame(){
		if (!errorGetUser) {
			SceneManager2.instance.Load ("NewPartyBattle");
			if(NewPartyBattleEventId >= 4){
				if (ticketLoginBonusFlag == 1) {
					useTicket--;
					ticketLoginBonusFlag = 2;
				}
				if(SaveData.instance.data.freeticket > 0){
					SaveData.instance.data.freeticket -= useTicket;
					if(SaveData.instance.data.freeticket < 0){
						SaveData.instance.data.ticket += SaveData.instance.data.freeticket;
						SaveData.instance.data.freeticket = 0;
					}
				}else{
					SaveData.instance.data.ticket -= useTicket;
				}
			}else{
				SaveData.instance.data.ticket -= useTicket;
			}
		}
		errorGetUser = false;
	}
	/// <summary>
	/// Marks the failure for PlayPartyGame, clears the battle guard so PlayBattle can run again,
	/// and shows a connection error.
	/// </summary>
	private void FailedGetUser(JsonOperation json){
		errorGetUser = true;
		playBattkeflag = false;
		matchingWindow.Close();
		errorLabel.text = "ConnectionError";
		errorWindow.Open();
	}
	/// <summary>
	/// Explains a locked card slot. The first rank whose need_seat equals num gives its name to the
	/// message; with no match a generic wait message is shown.
	/// </summary>
	private void OpenErrorRank(string num){
		int need_seat = int.Parse (num);
		string need_seatstring = string.Empty;
		for(int i=0; i<mstDataList.Count; i++){
			if(mstDataList[i].need_seat == need_seat){
				need_seatstring = mstDataList[i].rank_name;
				break;
			}
		}
		if (string.IsNullOrEmpty (need_seatstring)) {
			if(MainManager.instance.GetLanguageIsJapanese(false)){
				errorLabel.text = "ランク解放までお待ちください。";
			}else{
				errorLabel.text = "Please wait until release of rank";
			}
		} else {
			if(MainManager.instance.GetLanguageIsJapanese(false)){
				errorLabel.text = need_seatstring + "に到達で解放されます。";
			}else{
				errorLabel.text = "Released on arrival at " + need_seatstring;
			}
		}
		errorWindow.Open();
	}
	/// <summary>
	/// Party info response, with one public field per key read from the reply.
	/// </summary>
	[Serializable]
	public class PartyInfoJson{
		public bool active;
		public int lastTime;
		public int event_id;
		public int reward_ad_get_ticket;
		public int reward_ad_cooltime;
		public string cpu_delay_hole;
		public string cpu_miss_probability;
		public string eventEndDatetime;
		public string serverTime;
		public PartyUserDataDto user_data;
		public List<PartyMstDataDto> mstDataList = new List<PartyMstDataDto>();
		public List<PartyMstDataGameRankDto> mstDataGameRankList = new List<PartyMstDataGameRankDto>();
		public List<PartyNotificationDto> notificationList = new List<PartyNotificationDto>();
		/// <summary>
		/// Rank id whose season reward is pending, or 0 for none; rewardscore is shown with it.
		/// </summary>
		public int reward;
		public int rewardscore;
		public bool ranking_active;
		[Serializable]
		public class PartyUserDataDto{
			public int event_id;
			public int user_id;
			public int current_rank;
			public int rank_score;
			public int current_score;
			public int reward_flag;
			public int set_avatar_id;
			public string user_name;
		}
		[Serializable]
		public class PartyNotificationDto{
			public int id;
			public int event_id;
			public int size;
			public string title_jp;
			public string title_en;
			public string description_jp;
			public string description_en;
		}
	}

	/// <summary>
	/// Per-event rank entry with its magnification as text, kept in mstDataGameRankList.
	/// </summary>
	[Serializable]
	public class PartyMstDataGameRankDto{
		public int event_id;
		public int rank;
		public string magnification;
	}

	/// <summary>
	/// One master row per rank: the points needed to advance or stay, seats, bots, balls and
	/// incentives.
	/// </summary>
	[Serializable]
	public class PartyMstDataDto{
		public int rank_id;
		public int min_event_id;
		public string rank_name;
		public int loginbonus_ticket;
		public int need_seat;
		public int target_point;
		public int borderline_point;
		public int bot;
		public int ball_count;
		public int incentive_ticket;
		public int incentive_diamond;
		public int cpu_delay_hole;
		public int cpu_miss_probability;
		public int cpu_shake_width;
	}

	/// <summary>
	/// Ranking reply: the player's own data and place, plus the listed entries in place order.
	/// </summary>
	[Serializable]
	public class PartyRankingJson{
		public int eventId;
		public PartyUserDataDto user_data;
		public int user_rank;
		public List<PartyUserDataDto> eventRankList = new List<PartyUserDataDto>();
		
		[Serializable]
		public class PartyUserDataDto{
			public int event_id;
			public int user_id;
			public int current_rank;
			public int rank_score;
			public int current_score;
			public int reward_flag;
			public int set_avatar_id;
			public string user_name;
		}
	}
	
	/// <summary>
	/// Opponent list reply from the battle user request.
	/// </summary>
	[Serializable]
	public class PartyBattleUser2Json{
		public List<PartyBattleUser> UserList = new List<PartyBattleUser>();
	}
	[Serializable]
	public class PartyBattleUser{
		public int user_id;
		public string userName;
		public int set_avatar_id;
	}
}
