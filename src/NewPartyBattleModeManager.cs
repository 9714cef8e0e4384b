/*
 * Drives one party bingo battle from countdown to result screen, as a per-frame state machine
 * keyed on the static gameMode. Awake builds the CPU opponents and the bingo total, then each
 * Update advances those opponents, redraws the header digits and runs the handler for the current
 * mode. When every player card and opponent card has finished, the Result mode scores the player's
 * bingo cards, updates the party rank labels, sends the points and a play record to the server,
 * and switches to Clear to open the result window. A lost connection, or a pause longer than five
 * seconds, sets connectError, which stops all further updates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObveZa.Enums;
using Cross.Android.Ad;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// モード全般の管理
/// </summary>
public class NewPartyBattleModeManager : MonoBehaviour
{
	/// <summary>
	/// Battle states stored in gameMode; UpdateGame acts on each one and the public and private
	/// mode setters below move between them.
	/// </summary>
	public enum GameMode
	{
		Init,
		Title,
		Redy,
		Bingo,
		Clear,
		Result,
		GameOver,
		Miss,
		Stop,
		Maching,
		End
	}

	/// <summary>
	/// Static, so it outlives a scene load; Awake puts it back to Title at the start of every
	/// battle.
	/// </summary>
	public     static GameMode gameMode = GameMode.Title;

	private static bool firstClearFlag = false;

	/// <summary>
	/// Mode seen on the previous frame; UpdateGame runs a mode's handler only once this matches
	/// gameMode, so each mode change waits one frame.
	/// </summary>
	private      GameMode    initMode = GameMode.Title;
	public       UILabel     resultBingoLineLabel;
	private      float       curve      = 0;
	private      bool        gameresult = false;
	private      bool        gameOverFlg = false;
	public       AudioSource clear, continu, gameOver, result;
	public       AudioSource count3, count2, count1, countGo;
	public       GameObject  backGround;
	public       UISprite    filter;

	public       LevelUpManager levelUpManager;
	public       LevelMeter     levelMeter;

	public bool colerEraizer = false;
	public bool deleteOne    = false;

	public       MessageWindow messageWindow;
	public       int           addNum     = 0;
	public       int           point      = 0;
	public       int           maxball    = 0;
	/// <summary>
	/// Remaining ball count drawn in the footer and header digit sprites; Start loads it from the
	/// battle info and Continue adds five.
	/// </summary>
	public       int           zanki      = 0;
	public       int           addball    = 0;
	public       int           drawball   = 0;
	public       int           totalPepole      = 0;
	public       int           totalBingoCard   = 0;
	public       int           totalBingoNumber = 0;
	public       int           currentBingoNumber = 0;

	public GameObject last;
	public MessageWindow bingoLogo;
	public UISprite lastNum1, lastNum10;
	public UISprite maxNum1, maxNum10;
	public NewPartyBattleBlockManager blockManager;
	public UILabel stageLabel;
	public NewPartyBattleRankingManager rankmanager;

	public  MessageWindow           connectErrorWindow;
	public  MessageWindow           rankUpWindow;
	public  UISprite                beforRank;
	public  UISprite                afterRank;

	private bool rankup;
	public  MessageWindow           getFirstRankUpRewardWindow;
	public  UILabel                 getFirstRankUpRewardLabel;
	public  UILabel     thisgameRankLabel;
	public  UILabel     getPointLabel;
	public  UILabel     nextPointLabel;
	public  UILabel     nextPointTitleLabel;
	private List<Tbl_Stage>    listStage;
	public  ResultWindow resultWindow;
	private int         stageNo;

	public  static int  beforScore = 0;
	public  static int  count      = 0;

	public  int    bet         =    50;

	public  static int  totalBet     = 0;

	private float playTime       =  0.0f;
	private float connectTime    =  0.0f;
	public  bool  connectError   =    false;
	private long  logoutTime     =    0;

	private float  speed                   = 10.0f;
	public  int    restTouchTotal          =   0;
	private float  restTouchValue          =   0;

	private float          countdownTimer        =    0.0f;
	public  UISprite       countdownSprite;
	public  MessageWindow  countDownWindow;
	/// <summary>
	/// Counts countdown sounds already played, from 0 to 4, so each of the four cues plays only
	/// once while countdownTimer rises.
	/// </summary>
	public  int            countDown             =    0;
	public  MessageWindow  diamondWindow;
	private int            continueCount         =    0;
	public  MessageWindow  missWindow;

	public  Score          score;

	[HideInInspector] public bool resultFlag;
	public int prevStarTotal;
	private int starTotal;
	private bool gameendFlag;
	private bool retryFlag;

	public BuyDiamondButton  lifeBuyButton;

	public UISprite resultBingoCard1;
	public UISprite resultBingoCard2;
	public UISprite resultBingoCard3;
	public UISprite resultBingoCard4;
	private int                        getcoin = 0;
	public  int                        bingoNum = 0;

	public  int  missNum;
	/// <summary>
	/// PlayerPrefs key holding earned points the server has not yet accepted; they are added to the
	/// next point upload.
	/// </summary>
	const string GetPointKey = "GetPointKey";
	private int  getpoint = 0;

	private float buttonAnimationTimer      = 0.0f;
	private float ratio                     = 0.0f;
	private float ratioPlus                 = 0.0f;
	private float ratioSpeed                = 0.0f;
	private const int RatioFrame = 45;

	public  int buyMode = 0;
	public  UILabel buyTitle;
	public  UILabel buyDescription;
	public  MessageWindow      buyItemWindow;
	public  MessageWindow      continueWindow;

	public  StarManager        starManager;

	private bool newCat          = false;
	private bool endFlag         = false;

	public  MessageWindow      lastStageClearWindow;

	[SerializeField] private AdController adResultInterstitial;
	public List<GameObject>    adIconRewardTopList;
	public List<GameObject>    adIconRewardDownList;
	private int                adDispStage;

	public List<NewPartyBattleEnemy> enemyList = new List<NewPartyBattleEnemy>();

	public string colerEraizerKey = "colerEraizerNum";
	public string deleteOneKey = "DeleteOneNum";

	public List<CallMethod> clearCallMethodList = new List<CallMethod>();

	public List<GameObject> resultEndButtonList = new List<GameObject>();

	/// <summary>
	/// Closes one open banner, resets the mode to Title and creates the opponents before Start
	/// reads the stage and ball count.
	/// </summary>
	void Awake()
	{
		if (BannerObject.bannerviewCount > 0)
		{
			BannerObject.bannerviewCount--;
			BannerObject.controller.Close();
		}
		gameMode = GameMode.Title;
		InitAnalytics();
		InitGame();
		InitAd();
	}

	void Start()
	{
		MainManager.instance.AnalyticsLogScreen("Battle");

		stageNo = WorldManager.GetStageNumber();
		stageLabel.text = "Result";
		MainManager.instance.SetBGM(MainManager.BgmType.BgmNewGame);

		// Start reads the ball count after Awake, so the opponent setup in InitGame does not
		// depend on it.
		zanki = NewPartyBattleInfoManager.ballcount;

		// 広告ロード
		if (SaveData.instance.data.stageStars.Count >= DiamondShop.AdDispStage - 1)
			adResultInterstitial.Load();
	}

	/// <summary>
	/// Nothing runs once connectError is set; the scene stays frozen behind the error window.
	/// </summary>
	void Update()
	{
		if (connectError) return;
		UpdateTimer();
		// 共通ゲームアップデート
		UpdateGame();

		// Each digit is its own sprite named by value, e.g. zanki 23 gives "n_num_2" and
		// "n_num_3".
		lastNum10.spriteName = "n_num_" + zanki / 10;
		lastNum1.spriteName  = "n_num_" + zanki % 10;

		// ヘッダースコア
		blockManager.headerManager.score100Logo.spriteName = "n_num_" + point / 100;
		// Splits point into three digits, e.g. 347 gives 3, 4 and 7; the split assumes point stays
		// within 0 to 999.
		blockManager.headerManager.score10Logo.spriteName  = "n_num_" + point % 100 / 10;
		blockManager.headerManager.score1Logo.spriteName   = "n_num_" + point % 10;
	}

	/// <summary>
	/// Adds frame time to playTime, which is sent with the play records, and tracks how long the
	/// device has been offline.
	/// </summary>
	private void UpdateTimer()
	{
		playTime += Time.deltaTime;
		if (gameMode != GameMode.Result)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				connectTime += Time.deltaTime;
				// More than five seconds of continuous offline time outside the Result mode opens
				// the error window; any frame with a connection resets the count.
				if (5.0f < connectTime)
				{
					connectErrorWindow.Open();
					connectError = true;
				}
			}
			else
			{
				connectTime = 0.0f;
			}
		}
	}

	/// <summary>
	/// Stores the tick count on pause and, on resume, treats an absence longer than five seconds
	/// like a lost connection.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			logoutTime = System.DateTime.Now.Ticks;
		}
		else if (logoutTime > 0)
		{
			// The tick difference is divided as a long before conversion, so the offset is in
			// whole seconds.
			float offset = (System.DateTime.Now.Ticks - logoutTime) / TimeSpan.TicksPerSecond;
			if (5 < offset)
			{
				connectErrorWindow.Open();
				connectError = true;
			}
		}
	}
		

	public float restTouch
	{
		get { return restTouchValue;  }
		set { restTouchValue = value; }
	}

	private void UpdateRestTouch()
	{
	}

	private void RestTouchDecrement()
	{
		restTouch--;
	}

	private void InitAnalytics()
	{
	}

	/// <summary>
	/// Gives every battle user a random number of opponent cards, each run as its own
	/// NewPartyBattleEnemy.
	/// </summary>
	private void InitGame()
	{
		for (int i = 0; i < NewPartyBattleInfoManager.BattleUserList.Count; i++)
		{
			// The integer Range excludes its upper bound, so each user gets from 1 to needSeat - 1
			// cards; with needSeat 4 that is 1 to 3.
			int set = UnityEngine.Random.Range(1, NewPartyBattleInfoManager.needSeat);
			for (int j = 0; j < set; j++)
			{
				NewPartyBattleEnemy enemy = new NewPartyBattleEnemy();
				enemy.Init(NewPartyBattleInfoManager.cpu_delay_hole, NewPartyBattleInfoManager.cpu_miss_probability, NewPartyBattleInfoManager.BattleUserList[i].userName, NewPartyBattleInfoManager.BattleUserList[i].set_avatar_id);
				enemyList.Add(enemy);
				totalBingoCard++;
			}
		}
		// Game end target: the player's cards plus all opponent cards, e.g. 2 player cards and 5
		// opponent cards give 7.
		totalBingoNumber = NewPartyBattleBlockManager.BingoCardNum + totalBingoCard;
	}

	/// <summary>
	/// Called from Update each frame; opponents advance in every mode, but mode handlers run only
	/// when the mode is unchanged since the previous frame.
	/// </summary>
	public void UpdateGame()
	{
		if (zanki > 0)
		{
			blockManager.headerManager.lastBallNum10.spriteName = "n_num_" + zanki / 10;
			blockManager.headerManager.lastBallNum1.spriteName  = "n_num_" + zanki % 10;
		}
		else
		{
			// At zero or below only the ones digit is reset; the tens sprite keeps whatever it
			// last showed.
			blockManager.headerManager.lastBallNum1.spriteName  = "n_num_" + 0;
		}
		float deltaTime = Time.deltaTime;
		// An opponent whose Update returns true has finished its card: it joins the ranking list
		// and counts toward totalBingoNumber.
		for (int i = 0; i < enemyList.Count; i++)
		{
			if (enemyList[i].Update(deltaTime))
			{
				rankmanager.AddRankList(enemyList[i].name, enemyList[i].avatar);
				currentBingoNumber += 1;
			}
		}
		// The else branch copies the new mode and skips the handlers for this frame.
		if (initMode == gameMode)
		{
			switch (gameMode)
			{
			// The countdown shows 3, 2 and 1 across the first three seconds and plays the Go sound
			// after three; leaving Title happens through CountDownClose or another mode setter.
			case GameMode.Title:
				countDownWindow.Open();
				countdownTimer += Time.deltaTime;

				if (3.0f < countdownTimer)
				{
					if (countDown == 3)
					{
						countGo.Play();
						countDown++;
					}
					countDownWindow.Close();
				}
				else if (2.0f < countdownTimer)
				{
					if (countDown == 2)
					{
						count1.Play();
						countDown++;
					}
					countdownSprite.spriteName = "countdown_1";
				}
				else if (1.0f < countdownTimer)
				{
					if (countDown == 1)
					{
						count2.Play();
						countDown++;
					}
					countdownSprite.spriteName = "countdown_2";

				}
				else
				{
					if (countDown == 0)
					{
						count3.Play();
						countDown++;
					}
					countdownSprite.spriteName = "countdown_3";

				}
				break;
			// Play in progress or paused: the battle ends once the finished-card count reaches the
			// total from InitGame.
			case GameMode.Redy:
			case GameMode.Stop:
				if (currentBingoNumber >= totalBingoNumber)
				{
					gameMode = GameMode.Result;
				}
				bingoLogo.Close();
				break;
			// The bingo logo stays open until the mouse button or touch is released, which returns
			// play to Redy.
			case GameMode.Bingo:
				bingoLogo.Open();
				if (Input.GetMouseButtonUp(0))
				{
					gameMode = GameMode.Redy;
				}
				break;
			case GameMode.End:
				gameMode = GameMode.Result;
				break;
			case GameMode.Result:
				GameResult();
				break;
			case GameMode.Clear:
				GameClear();
				break;
			case GameMode.Miss:
				break;

			}
		}
		else
		{
			initMode = gameMode;
		}
	}

	public void EndBingo()
	{
		gameMode = GameMode.Redy;
	}

	/// <summary>
	/// Costs 10 diamonds for 5 more balls and reopens play; with fewer than 10 diamonds it only
	/// opens the diamond window.
	/// </summary>
	private void Continue()
	{
		if (SaveData.instance.data.diamondPoint >= 10)
		{
			if (!Block.muteFlag) continu.Play();
			SaveData.instance.data.diamondPoint -= 10;
			// maxball, zanki and addball all rise by five so the maximum, remaining and added
			// counts stay in step.
			maxball                             += 5;
			maxNum10.spriteName = "n_num_" + maxball / 10;
			maxNum1.spriteName  = "n_num_" + maxball % 10;
			zanki                               += 5;
			addball += 5;
			resultWindow.InitOpenAnimation();
			continueCount++;
			continueWindow.Close();
			gameMode      = GameMode.Redy;
			resultFlag    = false;
			gameresult    = false;

			// The ticket count logged depends on whether the event ticket flag is set.
			var stageNum = StageData.EventTicketFlag ? SaveData.instance.data.eventContinueTicket : SaveData.instance.data.continuePoint;

			// Item category 33 marks any event mode and 3 marks normal play in the usage record.
			var coinCategory = StageData.EventTicketFlag || StageData.EndlessEventFlag || WorldManager.worldMode == WorldManager.Mode.Event1
				                   ? 33
				                   : 3;

			const int itemCount = 0;
			var json = JsonManager.Create("https://api.example/history/insertUserItems", new[]
			{
				"device_id", Global.deviceId,
				"item_category", coinCategory.ToString(),
				"item_id", (itemCount + 1).ToString(),
				"coin_type", WorldManager.GetStageNumberAsServer().ToString(),
				"coin_usage", "1",
				"coin_before", 0.ToString(),
				"coin_after", 0.ToString(),
				"user_state01", ((int)restTouch).ToString(),
				"user_state02", (stageNum + 1).ToString(),
				"user_state03", stageNum.ToString(),
				"app_ver", "2"

			});
			// The usage record is sent without callbacks, so a failed send is not retried.
			json.Start();

			SaveData.instance.Save();
		}
		else
		{
			diamondWindow.Open();
		}
	}

	public void MatchingClose()
	{
		gameMode = GameMode.Title;
	}

	/// <summary>
	/// Ends the countdown, starts play and calls blockManager.Push.
	/// </summary>
	public void CountDownClose()
	{
		gameMode  = GameMode.Redy;
		blockManager.Push();
	}

	public void Miss()
	{
		countdownTimer = 0.0f;
		gameMode       = GameMode.Miss;
		missWindow.Open();
	}

	public void EndMiss()
	{
		gameMode = GameMode.Redy;
	}

	/// <summary>
	/// Runs every frame while in Clear, so resultFlag keeps the rewards, the battle counter and the
	/// window opening to a single pass.
	/// </summary>
	private void GameClear()
	{
		if (!resultFlag)
		{
			last.SetActive(false);


			resultWindow.rankingSendFlag = false;
			SaveData.instance.loginStrokeNum += getcoin;
			SaveData.instance.loginEatNum    += NewPartyBattleBlockManager.BingoCardNum * DiamondShop.BingoCardPrice;
			foreach (var action in clearCallMethodList) action.Send();
			if (!resultWindow.gameObject.activeSelf) resultWindow.gameObject.SetActive(true);
			if (!resultWindow.gameObject.activeSelf) resultWindow.gameObject.SetActive(true);
			resultWindow.Open();
			resultFlag = true;
			gameresult = true;

			SaveData.instance.data.battleNum++;

			MainManager.instance.OpenInformationDialog(DialogNumber.MINIGAME_COMPLETION);
		}
	}

	/// <summary>
	/// gameendFlag is never cleared, so scoring and the uploads in GameChaeck happen once per scene
	/// even though Result and checkEndBingoCard can both reach here.
	/// </summary>
	public void GameResult()
	{
		if (gameendFlag) return;
		gameendFlag = true;

		GameChaeck();
	}

	/// <summary>
	/// retryFlag stops a second tap from loading the scene twice; the ad, when shown, calls AllEnd
	/// as its callback.
	/// </summary>
	private void Retry()
	{
		if (retryFlag) return;
		retryFlag = true;
		// 広告表示
		if (adDispStage - 1 <= SaveData.instance.data.stageStars.Count)
		{
			adResultInterstitial.Show(AllEnd);
		}
		SceneManager2.instance.Load("StageSelect000");
	}

	/// <summary>
	/// retryFlag is set only when a chance point exists, so after the buy window the player can try
	/// again.
	/// </summary>
	private void RetrySameStage()
	{
		if (retryFlag) return;
		if (SaveData.instance.data.chancePoint > 0)
		{
			retryFlag = true;
			WorldManager.SetStageNumber(stageNo);
			SceneManager2.instance.Load("NewStage");
		}
		else
		{
			lifeBuyButton.OpenBuyWindow();
		}
	}

	/// <summary>
	/// Scores the finished battle: marks result card sprites, turns card rankings into a point
	/// total and rank progress, uploads both and moves to Clear.
	/// </summary>
	public void GameChaeck()
	{
		// Slots the player owns start as not-bingo and unused slots among the four are dimmed to
		// half alpha.
		switch (blockManager.bingoCardList.Count)
		{
			case 1:
				resultBingoCard1.spriteName = "card_notbingo";
				resultBingoCard2.alpha      = 0.5f;
				resultBingoCard3.alpha      = 0.5f;
				resultBingoCard4.alpha      = 0.5f;
				break;
			case 2:
				resultBingoCard1.spriteName = "card_notbingo";
				resultBingoCard2.spriteName = "card_notbingo";
				resultBingoCard3.alpha      = 0.5f;
				resultBingoCard4.alpha      = 0.5f;
				break;
			case 3:
				resultBingoCard1.spriteName = "card_notbingo";
				resultBingoCard2.spriteName = "card_notbingo";
				resultBingoCard3.spriteName = "card_notbingo";
				resultBingoCard4.alpha      = 0.5f;
				break;
			case 4:
				resultBingoCard1.spriteName = "card_notbingo";
				resultBingoCard2.spriteName = "card_notbingo";
				resultBingoCard3.spriteName = "card_notbingo";
				resultBingoCard4.spriteName = "card_notbingo";
				break;
		}

		// Despite its name this is a sum of the rank multipliers of all bingo cards; the three
		// minimums start at 999 as "no ranking".
		float rankAverage = 0.0f;
		int   minNum      = 999;
		int   minNum2     = 999;
		int   minNum3     = 999;
		for (int j = 0; j < blockManager.bingoCardList.Count; j++)
		{
			if (blockManager.bingoCardList[j].bingoFlag)
				switch (j)
				{
					case 0:
						resultBingoCard1.spriteName  = "card_bingo";
						rankAverage += GetCoinNum(blockManager.bingoCardList[j].ranking);
						// A new lowest ranking pushes the old minimum down a slot: rankings 3 then
						// 1 leave minNum 1, minNum2 3 and minNum3 999.
						if (minNum > blockManager.bingoCardList[j].ranking)
						{
							if (minNum2 > minNum)
							{
								if (minNum3 > minNum2) minNum3 = minNum2;
								minNum2 = minNum;
							}
							minNum = blockManager.bingoCardList[j].ranking;
						}
						break;
					case 1:
						resultBingoCard2.spriteName = "card_bingo";
						rankAverage        += GetCoinNum(blockManager.bingoCardList[j].ranking);
						if (minNum > blockManager.bingoCardList[j].ranking)
						{
							if (minNum2 > minNum)
							{
								if (minNum3 > minNum2) minNum3 = minNum2;
								minNum2 = minNum;
							}
							minNum = blockManager.bingoCardList[j].ranking;
						}
						break;
					case 2:
						resultBingoCard3.spriteName = "card_bingo";
						rankAverage += GetCoinNum(blockManager.bingoCardList[j].ranking);
						if (minNum > blockManager.bingoCardList[j].ranking)
						{
							if (minNum2 > minNum)
							{
								if (minNum3 > minNum2) minNum3 = minNum2;
								minNum2 = minNum;
							}
							minNum = blockManager.bingoCardList[j].ranking;
						}
						break;
					case 3:
						resultBingoCard4.spriteName = "card_bingo";
						rankAverage        += GetCoinNum(blockManager.bingoCardList[j].ranking);
						if (minNum > blockManager.bingoCardList[j].ranking)
						{
							if (minNum2 > minNum)
							{
								if (minNum3 > minNum2) minNum3 = minNum2;
								minNum2 = minNum;
							}
							minNum = blockManager.bingoCardList[j].ranking;
						}
						break;
				}
		}
		// With no bingo the sum is 0 and is raised to 1, so the player keeps at least the raw
		// point score.
		if (rankAverage < 1.0f) rankAverage = 1.0f;

		// e.g. point 120 with multipliers 1.5 and 0.8 sums to 2.3, giving getpoint 276 after
		// truncation.
		getpoint = (int) (point * rankAverage);
		if (minNum >= 999)
			thisgameRankLabel.text = "-";
		else
			thisgameRankLabel.text = minNum.ToString();

		getPointLabel.text     = getpoint.ToString();

		NewPartyBattleInfoManager.rankscore += getpoint;
		// Points from earlier battles that the server never confirmed are added to the rank score
		// here as well.
		NewPartyBattleInfoManager.rankscore += PlayerPrefs.GetInt(GetPointKey, 0);

		// Below rank id 22 the label shows points to the next rank; from 22 on it shows points
		// needed to keep the current rank.
		if (NewPartyBattleInfoManager.rankId < 22)
		{
			nextPointTitleLabel.text  = MainManager.instance.GetLanguageIsJapanese(false) ? "次のランクまで " : "Up to the next rank ";
			for (int i = 0; i < NewPartyBattleInfoManager.mstDataList.Count; i++)
			{
				if (NewPartyBattleInfoManager.mstDataList[i].rank_id == NewPartyBattleInfoManager.rankId + 1)
				{
					// Reaching the next rank's target sets rankup for AllEnd and shows the
					// distance to the rank after it, taken from the following master entry.
					if (NewPartyBattleInfoManager.mstDataList[i].target_point - NewPartyBattleInfoManager.rankscore <= 0)
					{
						rankup               = true;
						beforRank.spriteName = "icon_partyrank_" + (NewPartyBattleInfoManager.rankId + 1);
						afterRank.spriteName = "icon_partyrank_" + (NewPartyBattleInfoManager.rankId + 2);
						nextPointLabel.text = (NewPartyBattleInfoManager.mstDataList[i + 1].target_point - NewPartyBattleInfoManager.rankscore).ToString();
					}
					else
					{
						nextPointLabel.text = (NewPartyBattleInfoManager.mstDataList[i].target_point - NewPartyBattleInfoManager.rankscore).ToString();
					}
				}
			}
		}
		else
		{
			nextPointTitleLabel.text  = MainManager.instance.GetLanguageIsJapanese(false) ? "ランクキープまであと" : "Until you keep this rank ";
			for (int i = 0; i < NewPartyBattleInfoManager.mstDataList.Count; i++)
			{
				if (NewPartyBattleInfoManager.mstDataList[i].rank_id == NewPartyBattleInfoManager.rankId)
				{
					// Borderline distance is shown only while positive; a score at or past it
					// shows 0.
					if (NewPartyBattleInfoManager.mstDataList[i].borderline_point - NewPartyBattleInfoManager.rankscore > 0)
					{
						nextPointLabel.text = (NewPartyBattleInfoManager.mstDataList[i].borderline_point - NewPartyBattleInfoManager.rankscore).ToString();
					}
					else
					{
						nextPointLabel.text = "0";
					}
				}
			}
		}

		{
			// Sends the pending points plus this battle's points; success clears the pending key
			// and failure adds getpoint to it.
			JsonOperation json = JsonManager.Create("https://api.example/party/updateUserDataPoint", success, failed, null, new string[]
			{
				"device_id", Global.deviceId,
				"point", (PlayerPrefs.GetInt(GetPointKey, 0) + getpoint).ToString()
			});
			json.Start();
		}

		{
			// Play record 507 holds rank, card count, earned points, play seconds and the three
			// lowest rankings, with 999 for an empty slot.
			string[] requestParam = new string[]
			{
				"device_id", Global.deviceId,
				"action_category", "507",
				"action_state01", NewPartyBattleInfoManager.rankId.ToString(),
				"action_state02", NewPartyBattleBlockManager.BingoCardNum.ToString(),
				"action_state03", getpoint.ToString(),
				"user_state01", ((int)playTime).ToString(),
				"user_state02", minNum.ToString(),
				"user_state03", minNum2.ToString(),
				"user_state04", minNum3.ToString()
			};
			JsonOperation json = JsonManager.Create("https://api.example/history/insertUserAction_2", requestParam);
			json.Start();
		}

		// Clear runs GameClear one frame later, after initMode catches up.
		gameMode = GameMode.Clear;

		// Moves the ticket login bonus flag from 2 to 3 once a battle has been scored; other
		// values are left alone.
		if (NewPartyBattleInfoManager.ticketLoginBonusFlag == 2)
			NewPartyBattleInfoManager.ticketLoginBonusFlag = 3;
	}

	/// <summary>
	/// Server accepted the total, so nothing stays pending.
	/// </summary>
	void success(JsonOperation json)
	{
		PlayerPrefs.SetInt(GetPointKey, 0);
	}

	/// <summary>
	/// Keeps this battle's points so the next GameChaeck sends them again and counts them into the
	/// rank score.
	/// </summary>
	void failed(JsonOperation json)
	{
		PlayerPrefs.SetInt(GetPointKey, PlayerPrefs.GetInt(GetPointKey, 0) + getpoint);
	}

	/// <summary>
	/// Looks up the rank multiplier for one card ranking in the game rank master; a ranking with no
	/// entry adds 0 to the sum.
	/// </summary>
	private float GetCoinNum(int rank)
	{
		for (int i = 0; i < NewPartyBattleInfoManager.mstDataGameRankList.Count; i++)
		{
			if (NewPartyBattleInfoManager.mstDataGameRankList[i].rank == rank)
			{
				return float.Parse(NewPartyBattleInfoManager.mstDataGameRankList[i].magnification);
			}
		}
		return 0.0f;
	}
	/// <summary>
	/// Takes the bet from the second save's points and starts play; a bet of zero or less does
	/// nothing.
	/// </summary>
	private void Play()
	{
		if (bet > 0)
		{
			SaveData2.instance.data.point -= bet;
			totalBet += bet;
			gameMode  = GameMode.Redy;
		}
	}

	/// <summary>
	/// Ends the battle once bingoNum reaches the player's card count.
	/// </summary>
	private void checkEndBingoCard()
	{
		if (bingoNum >= blockManager.bingoCardList.Count)
		{
			GameResult();
		}
	}

	/// <summary>
	/// True when the stage being played is the next one without stars, e.g. stage 5 with 4 starred
	/// stages.
	/// </summary>
	private static bool CheckFirstClear(int stageStarsCount)
	{
		return WorldManager.GetStageNumber() - 1 == stageStarsCount;
	}

	/// <summary>
	/// Skips continuing and goes straight to scoring.
	/// </summary>
	public void ModeResult()
	{
		continueWindow.Close();
		gameMode = GameMode.Result;
	}

	/// <summary>
	/// firstClearFlag is static so it survives scene loads; it is consumed here to play the
	/// next-stage motion once.
	/// </summary>
	private void StageBack()
	{
		if (firstClearFlag)
		{
			firstClearFlag = false;
			StageMapManager.SetNextStageMotion();
		}
		StageSelectManager.ReadyWindowStartOpen = false;
		SceneManager2.instance.Load("StageSelect000");
	}

	/// <summary>
	/// Points the level meter's end callback at the level-up window or at CloseLevelUpAnime, then
	/// plays the new-star tween or closes directly.
	/// </summary>
	private void StartLevelUpAnime()
	{
		if (levelUpManager.levelUp)
		{
			levelMeter.callMethod.target     = levelUpManager.gameObject;
			levelMeter.callMethod.methodName = "Open";
		}
		else
		{
			levelMeter.callMethod.target     = gameObject;
			levelMeter.callMethod.methodName = "CloseLevelUpAnime";
		}

		if (starManager.newStarFlag)
		{
			starManager.StartNewStarTween();
		}
		else
		{
			CloseLevelUpAnime();
		}
	}

	/// <summary>
	/// Adds only the stars gained in this play, the difference from the previous total.
	/// </summary>
	private void EndLevelUpAnime()
	{
		levelMeter.AddHaveStar(starTotal - prevStarTotal);
	}

	/// <summary>
	/// endFlag lets LastStageCheck run; ShowAd then finishes the result screen through AllEnd.
	/// </summary>
	private void CloseLevelUpAnime()
	{
		endFlag = true;
		levelUpManager.Finish();
		ShowAd();
	}

	/// <summary>
	/// Only in Tutorial or Difficult mode, on the last stage and after the level-up step ends, does
	/// the last-stage window get its text and open flag.
	/// </summary>
	private void LastStageCheck()
	{
		if (!endFlag) return;
		if (stageNo == WorldManager.GetStageTotal())
		{
			if (WorldManager.worldMode == WorldManager.Mode.Tutorial || WorldManager.worldMode == WorldManager.Mode.Difficult)
			{
				lastStageClearWindow.text = MainManager.instance.GetLanguageIsJapanese(false)
					? "最終ステージをクリアしました。\nステージ追加のアップデートまで\nもうしばらくお待ちください。"
					: "Last stage is cleared!\nPlease wait until \naddition of more stages.";
				lastStageClearWindow.openFlag = true;
			}
		}
	}

	/// <summary>
	/// A stage past the starred count has no record and gives 0; otherwise stars use a zero-based
	/// index, e.g. stage 3 reads entry 2.
	/// </summary>
	private int GetPrevStarTotal(int stageNumber, int stageStarsCount)
	{
		if (stageNumber > stageStarsCount) return 0;

		return WorldManager.GetStageStars()[stageNumber - 1];
	}

	// リザルトの終了ボタンを有効、無効にする
	private void SetResultEndButton(bool dispFlag)
	{
		// A null list is skipped rather than failing.
		if (resultEndButtonList != null) {
			for (int i = 0, max = resultEndButtonList.Count; i < max; ++i) {
				resultEndButtonList[i].SetActive(dispFlag);
			}
		}
	}

	/// <summary>
	/// Goes straight to AllEnd without showing an ad.
	/// </summary>
	private void ShowAd()
	{

		AllEnd(false);
	}

	/// <summary>
	/// The unused bool matches the callback type passed to the interstitial Show call in Retry.
	/// </summary>
	private void AllEnd(bool dummy)
	{
		Debug.Log("AllEnd");
		NewPartyBattleInfoManager.openWindow = true;
		if (rankup)
		{
			rankUpWindow.Open();
			// The first rank-up reward is paid only when the new rank, rankId + 1, exceeds the
			// highest rank already rewarded.
			if (SaveData.instance.data.getRankupFirstReward < NewPartyBattleInfoManager.rankId + 1)
			{
				SaveData.instance.data.getRankupFirstReward = NewPartyBattleInfoManager.rankId + 1;
				var ticket = 0;
				// New rank 1 to 4 pays 2 tickets, 5 to 8 pays 3, 9 to 12 pays 4; e.g. rankId 6
				// means rank 7 and 3 tickets.
				if (1 <= NewPartyBattleInfoManager.rankId + 1 && 4 >= NewPartyBattleInfoManager.rankId + 1)
				{
					ticket = 2;
				}
				else if (5 <= NewPartyBattleInfoManager.rankId + 1 && 8 >= NewPartyBattleInfoManager.rankId + 1)
				{
					ticket = 3;
				}
				else if (9 <= NewPartyBattleInfoManager.rankId + 1 && 12 >= NewPartyBattleInfoManager.rankId + 1)
				{
					ticket = 4;
				}
				else if (13 <= SaveData.instance.data.getRankupFirstReward)
				{
					// This reads the stored value just set to the new rank, so ranks 13 and above
					// pay 5.
					ticket = 5;
				}
				getFirstRankUpRewardLabel.text = ticket.ToString();
				getFirstRankUpRewardWindow.Open();
				SaveData.instance.data.freeticket += ticket;
			}
		}
		// End buttons appear only now, after any rank-up windows have been opened.
		SetResultEndButton(true);
		MainManager.instance.DecreaseStagePlayLockTime(DiamondShop.unlockTimeParty);
	}

	private void Stop()
	{
		gameMode = GameMode.Stop;
	}

	private void CloseMenu()
	{
		gameMode = GameMode.Redy;
	}

	/// <summary>
	/// The footer icons share the ad threshold: they can appear once the starred-stage count
	/// reaches AdDispStage - 1.
	/// </summary>
	private void InitAd()
	{
		adDispStage = DiamondShop.AdDispStage;
		if (SaveData.instance.data.stageStars.Count >= adDispStage - 1)
		{
			// リザルト画面の表示条件を満たしているので、アイコン表示 条件はステージクリア数
			SetResultFooterIconAd(adIconRewardTopList, DiamondShop.BattleResultHeaderPercentage, DiamondShop.BattleResultHeaderNum);
		}
	}

	/// <summary>
	/// Range(0, 100) yields 0 to 99, so percentage 30 shows the icons on about 30% of battles.
	/// </summary>
	private void SetResultFooterIconAd(List<GameObject> list, int percentage, int dispNum)
	{
		// ヘッダー上段を表示させ判定
		if (UnityEngine.Random.Range(0, 100) < percentage)
		{
			// 表示対象オブジェクトのList内を走査してActive
			for (int i = 0, max = list.Count; i < max; ++i)
			{
				// Null slots are skipped but still count toward dispNum, since the index i is
				// compared directly.
				if (list[i] == null) continue;
				if (i < dispNum)
				{
					// 表示num以内ならば、表示
					list[i].SetActive(true);
				}
			}
		}
	}
	/// <summary>
	/// Sends play record 508 with the lowest rankings and loads stage select; getpoint is 0 unless
	/// GameChaeck has already run.
	/// </summary>
	private void MoveStageSelect()
	{
		int minNum = 999;
		int minNum2 = 999;
		int minNum3 = 999;
		for (int j = 0; j < blockManager.bingoCardList.Count; j++)
		{
			if (blockManager.bingoCardList[j].bingoFlag)
				switch (j)
				{
					case 0:
						resultBingoCard1.spriteName = "card_bingo";
						// Each ranking fills the first slot it beats: rankings 2, 5, 1 leave
						// minNum 1, minNum2 5 and minNum3 999.
						if (minNum > blockManager.bingoCardList[j].ranking)
						{
							minNum = blockManager.bingoCardList[j].ranking;
						}
						else if (minNum2 >  blockManager.bingoCardList[j].ranking)
						{
							minNum2 = blockManager.bingoCardList[j].ranking;
						}
						else if (minNum3 > blockManager.bingoCardList[j].ranking)
						{
							minNum3 = blockManager.bingoCardList[j].ranking;
						}
						break;
					case 1:
						resultBingoCard2.spriteName = "card_bingo";
						if (minNum > blockManager.bingoCardList[j].ranking)
						{
							minNum = blockManager.bingoCardList[j].ranking;
						}
						else if (minNum2 >  blockManager.bingoCardList[j].ranking)
						{
							minNum2 = blockManager.bingoCardList[j].ranking;
						}
						else if (minNum3 > blockManager.bingoCardList[j].ranking)
						{
							minNum3 = blockManager.bingoCardList[j].ranking;
						}
						break;
					case 2:
						resultBingoCard3.spriteName = "card_bingo";
						if (minNum > blockManager.bingoCardList[j].ranking)
						{
							minNum = blockManager.bingoCardList[j].ranking;
						}
						else if (minNum2 >  blockManager.bingoCardList[j].ranking)
						{
							minNum2 = blockManager.bingoCardList[j].ranking;
						}
						else if (minNum3 > blockManager.bingoCardList[j].ranking)
						{
							minNum3 = blockManager.bingoCardList[j].ranking;
						}
						break;
					case 3:
						resultBingoCard4.spriteName = "card_bingo";
						if (minNum > blockManager.bingoCardList[j].ranking)
						{
							minNum = blockManager.bingoCardList[j].ranking;
						}
						else if (minNum2 >  blockManager.bingoCardList[j].ranking)
						{
							minNum2 = blockManager.bingoCardList[j].ranking;
						}
						else if (minNum3 > blockManager.bingoCardList[j].ranking)
						{
							minNum3 = blockManager.bingoCardList[j].ranking;
						}
						break;
				}
		}
		{
			string[] requestParam = new string[]
			{
				"device_id", Global.deviceId,
				"action_category", "508",
				"action_state01", NewPartyBattleInfoManager.rankId.ToString(),
				"action_state02", NewPartyBattleBlockManager.BingoCardNum.ToString(),
				"action_state03", getpoint.ToString(),
				"user_state01", ((int)playTime).ToString(),
				"user_state02", minNum.ToString(),
				"user_state03", minNum2.ToString(),
				"user_state04", minNum3.ToString()
			};
			JsonOperation json = JsonManager.Create("https://api.example/history/insertUserAction_2", requestParam);
			json.Start();
		}
		// The scene load follows the record send at once, without waiting for a reply.
		SceneManager2.instance.Load("StageSelect000");
	}
}
