/*
 * Runs one stage of the bingo board game. The static gameMode value is a state machine that Update
 * steps every frame through the start window, the countdown, play, the continue offer and the
 * result. Other scripts and UI callbacks move play on by writing gameMode or by calling public
 * methods such as EndBingo, Miss, CountDownClose and the skill buttons, and UpdateGame reacts one
 * frame after each change. At the end GameChaeck counts the stars earned, and GameClear or
 * GameOver writes save data, posts history records through JsonManager and opens the result
 * window. ShowAd then leads to AllEnd, which reveals the exit buttons and any pending reward
 * windows.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;
using Cross.Android.Ad;
using System;

public class NewStageModeManager : MonoBehaviour {

	/// <summary>
	/// Set by SaveStarData when the saved stage is the next unplayed one and is not the last.
	/// Because it is static, it survives scene loads. StageBack, Retry and TutorialSkip reset it,
	/// and at that point they queue the next-stage motion on the map.
	/// </summary>
	private static bool firstClearFlag = false;
	/// <summary>
	/// Other scripts read and write this shared mode. UpdateGame acts on a new value only from the
	/// frame after it is written, because initMode trails one frame behind.
	/// </summary>
	public static GameMode gameMode = GameMode.Title;
	/// <summary>
	/// When true, ClearALL targets show the maxClear number passed to InitClearLabel instead of the
	/// all-squares text. RetrySameStage sets it back to false before it reloads the stage.
	/// </summary>
	public static bool DoubleSheat = false;

	/// <summary>
	/// States handled by UpdateGame. Init shows the start window and Title runs the countdown.
	/// Ready and Bingo are play, End offers a continue, and Result turns into Clear or GameOver.
	/// Miss and Stop run nothing, so play waits until a method sets another mode.
	/// </summary>
	public enum GameMode
	{
		Init,
		Title,
		Ready,
		Bingo,
		Clear,
		Result,
		GameOver,
		Miss,
		Stop,
		End,
	}
	/// <summary>
	/// The condition behind each of the three stars. Bingo compares the star's number with
	/// score.currentValue, and Clear and ClearALL compare with clearMath. Zanki compares with the
	/// zanki count left at the end, and only CheckStar tests it.
	/// </summary>
	public enum ClearTarget
	{
		Bingo = 1,
		Clear = 2,
		Zanki = 3,
		ClearALL = 4,
		End = 5,
	}

	public UILabel star1ResultLabel;
	public UILabel star2ResultLabel;
	public UILabel star3ResultLabel;
	public UILabel star1GameLabel;
	public UILabel star2GameLabel;
	public UILabel star3GameLabel;
	public UILabel star1StartLabel;
	public UILabel star2StartLabel;
	public UILabel star3StartLabel;
	private float curve;
	private bool gameresult = false;
	private bool gameOverFlg = false;
	public AudioSource clear;
	public AudioSource continu;
	public AudioSource gameOver;
	public AudioSource result;
	public AudioSource count3;
	public AudioSource count2;
	public AudioSource count1;
	public AudioSource countGo;
	public UISprite filter;
	public LevelUpManager levelUpManager;
	public LevelMeter levelMeter;
	public UISprite text;
	public bool colerEraizer;
	public bool deleteOne;
	public MessageWindow messageWindow;
	private float speed = 10f;
	public string colerEraizerKey = "colerEraizerNum";
	public string deleteOneKey = "DeleteOneNum";
	public int addNum;
	public int point;
	public int maxball;
	/// <summary>
	/// Shown as two digit sprites in Update. EndBingo ends play when it is no longer positive, and
	/// each Continue adds 5.
	/// </summary>
	public int zanki;
	public int clearMath;
	public UILabel stageNumberLabel;
	public int star1Num;
	public int star2Num;
	public int star3Num;
	public UILabel star1num;
	public UILabel star1NumMax;
	public UILabel star2num;
	public UILabel star2NumMax;
	public UILabel star3num;
	public UILabel star3NumMax;
	public UISprite star1GameSprite;
	public UISprite star2GameSprite;
	public UISprite star3GameSprite;
	/// <summary>
	/// Grows by 5 on every Continue, together with maxball and zanki.
	/// </summary>
	public int addball;
	public int drawball;
	public GameObject last;
	public MessageWindow bingoLogo;
	public AudioSource Bingo;
	public UISprite lastNum1;
	public UISprite lastNum10;
	public UISprite maxNum1;
	public UISprite maxNum10;
	public NewBlockManager blockManager;
	public UILabel stageLabel;
	private ORMAccess refORMAccess;
	public GameObject continueDiamondButton;
	public GameObject continueTicketButton;
	public UILabel continueTicketLabel;
	public UISprite backGround;
	public MessageWindow tutorialWindow;
	public MessageWindow lifeLimitedWindow;
	public GameObject retryButton;
	public GameObject retrySameButton;
	public GameObject dailyMissionRetryButton;
	public GameObject menuRetryButton;
	public GameObject menuStageSelectButton;
	public GameObject tutorialSkip;
	public GameObject vipIconObj;
	public UISprite vipIcon;
	private List<Tbl_Stage> listStage;


	// シェア
	public ResultWindow resultWindow;

	public int stageNo;

	/// <summary>
	/// The static fields keep their values across scene loads, so values written before this scene
	/// loads are still there when it starts. RetrySameStage and DailyMissionRetry set some of them
	/// just before they reload NewStage.
	/// </summary>
	public static int count;
	public static int totalBet = 0;
	public GameObject searchSale;
	public GameObject timeSale;
	public static int firstRivalFlag;
	public static int nextRivalstage;
	public static bool dailyMission = false;
	public static bool dailyMissionRetry = false;
	public static int dailyMissionStageNo = 0;
	public static int stageVIPFlag;
	/// <summary>
	/// Chosen once in Start; it decides whether ShowAd uses the AppLovin interstitial or the
	/// serialized AdController.
	/// </summary>
	private bool applovinFlag = false;

	public int bet = 50;
	/// <summary>
	/// Seconds accumulated in UpdateTimer since this component began updating. The result history
	/// records send it truncated to an int.
	/// </summary>
	private float playTime;

	public int restTouchTotal = 0;

	private float restTouchValue;

	public TextMesh stageNumberText;

	/// <summary>
	/// Seconds spent in Title mode, which drives the countdown steps; Miss resets it to zero.
	/// </summary>
	private float countdownTimer = 0f;
	public UISprite countdownSprite;
	public MessageWindow countDownWindow;
	public MessageWindow startWindow;
	/// <summary>
	/// Index of the next countdown sound, from 0 to 3. Each step plays its sound once and then
	/// increments, so no sound repeats on later frames.
	/// </summary>
	public int countDown = 0;

	public MessageWindow diamondWindow;

	/// <summary>
	/// Number of paid continues in this run, sent in every result history record.
	/// </summary>
	private int continueCount = 0;

	public MessageWindow missWindow;

	public Score score;
	public UISprite num1;
	public UISprite num10;

	public UILabel rateNum;
	public UILabel missNum;
	/// <summary>
	/// Makes GameOver and GameClear run their body once, even though UpdateGame calls them every
	/// frame while their mode holds. Continue clears it so that a later end can build the result
	/// again.
	/// </summary>
	[HideInInspector]
	public bool resultFlag = false;

	/// <summary>
	/// Stars previously saved for this stage. EndLevelUpAnime adds starTotal minus this value to
	/// the level meter, so a replay that does not beat the record adds nothing.
	/// </summary>
	public int prevStarTotal = 0;
	/// <summary>
	/// Stars earned in this run, from 0 to 3, set by GameChaeck through CheckStar.
	/// </summary>
	private int starTotal = 0;

	public UILabel getCoinLabel;
	/// <summary>
	/// Set when GameClear starts the free-life count; AllEnd then opens lifeLimitedWindow.
	/// </summary>
	private bool lifeLimitedWindowFlag = false;

	/// <summary>
	/// Set by the first Retry or RetrySameStage that loads a scene, so repeated presses cannot
	/// start a second load.
	/// </summary>
	private bool retryFlag = false;

	public BuyDiamondButton lifeBuyButton;

	public UISprite bingoLineCheck;
	public UISprite clearBlockCheck;
	public UISprite allBlockCheck;
	public UISprite skillGauge;
	public GameObject freeNumobj;
	public GameObject searchNumobj;
	public GameObject timeNumobj;
	public UISprite freeNumLabel;
	public UISprite searchNumLabel;
	public UISprite timeNumLabel;

	public GameObject freeItemNumobj;
	public GameObject searchItemNumobj;
	public GameObject timeItemNumobj;
	public UISprite freeItemNumLabel;
	public UISprite searchItemNumLabel;
	public UISprite timeItemNumLabel;

	public GameObject freediamondNumobj;
	public GameObject searchdiamondNumobj;
	public GameObject timediamondNumobj;
	public UILabel searchdiamondNumLabel;
	public UILabel timediamondNumLabel;
	/// <summary>
	/// Diamond costs of buying each skill mid-stage. While salePlayTimer is positive, Awake lowers
	/// the search price to 3 and the time price to 1.
	/// </summary>
	public int freePrice = 7;
	public int searchPrice = 5;
	public int timePrice = 3;
	/// <summary>
	/// These counts belong to this stage only. The gauge adds to them through AddSkill, and buying
	/// adds to them too. They are separate from the saved hammerPoint, rainbowPoint and bombPoint
	/// stocks, which FreeSkill, SearchSkill and TimeSkill fall back on.
	/// </summary>
	[HideInInspector]
	public int freeNum;
	[HideInInspector]
	public int searchNum;
	[HideInInspector]
	public int timeNum;

	private const int skillMax = 100;
	/// <summary>
	/// Update also uses this value as the base-10 divisor that splits zanki into a tens digit and a
	/// ones digit.
	/// </summary>
	private const int skillAdd = 10;

	public UISprite freeSprite;
	public UISprite searchSprite;
	public UISprite timeSprite;

	/// <summary>
	/// Cycles from 0 up to 0.4 seconds while any skill is active. Below 0.2 the button shows its on
	/// sprite, and from 0.2 to 0.4 it shows the light sprite, which makes it blink.
	/// </summary>
	private float buttonAnimationTimer = 0f;

	/// <summary>
	/// ratio is the displayed gauge fill and ratioPlus is its target. The target can exceed 1 to
	/// hold more than one skill's worth. ratioSpeed is the step per frame.
	/// </summary>
	private float ratio;
	private float ratioPlus;
	private float ratioSpeed;
	private const int RatioFrame = 45;

	/// <summary>
	/// Position in the fixed tutorial order of skill grants: free, then search, then time.
	/// </summary>
	private int tutorialSkillCount = 0;
	public bool freeSkillFlag;
	public bool searchSkillFlag;
	/// <summary>
	/// Set to 3 whenever the search skill starts, whether from the stage count or from the saved
	/// stock.
	/// </summary>
	public int searchSkilCount;
	public bool timeSkillFlag;

	/// <summary>
	/// Which skill the open buy window is for: 1 free, 2 search, 3 time. BuySkill dispatches on it;
	/// any other value buys nothing.
	/// </summary>
	public int buyMode = 0;
	public UILabel buyTitle;
	public UILabel buyDescription;
	public MessageWindow buyItemWindow;
	public StarManager starManager;

	private bool newCat = false;
	public MessageWindow continueWindow;

	/// <summary>
	/// Each target pairs with its star number field, star1Num to star3Num; all three default to
	/// Bingo.
	/// </summary>
	public ClearTarget star1Target = ClearTarget.Bingo;
	public ClearTarget star2Target = ClearTarget.Bingo;
	public ClearTarget star3Target = ClearTarget.Bingo;

	/// <summary>
	/// Set in CloseLevelUpAnime; LastStageCheck shows the last-stage message only once it is set.
	/// </summary>
	private bool endFlag = false;

	public MessageWindow lastStageClearWindow;

	/// <summary>
	/// Each entry's Send runs once in GameClear, for both daily-mission clears and normal clears.
	/// </summary>
	public List<CallMethod> clearCallMethodList = new List<CallMethod>();

	//インタースティシャルフラグ
	[SerializeField]
	private AdController adResultInterstitial;
	// SNS
	public NormalTweetButton snsButton;
	public GameObject social;
	//特典用アイコン
	public List<GameObject> adIconRewardTopList;
	public List<GameObject> adIconRewardDownList;
	/// <summary>
	/// Read from DiamondShop in InitAd. Ads and reward icons appear only once at least adDispStage
	/// minus 1 stages are saved.
	/// </summary>
	private int adDispStage;

	public UISprite slashCol2;
	public UISprite slashCol3;

	//チュートリアムで非表示対象にしたい要素のリスト
	[SerializeField]
	private List<GameObject> tutorialOffObjectList;

	#region 初回撃破特典
	/// <summary>
	/// Set during GameClear when a reward has been granted. FirstRivalOpen, called from AllEnd,
	/// opens the reward window only when it is set.
	/// </summary>
	private bool firstRivalOpenFlag = false;
	[SerializeField]
	private MessageWindow firstRivalWindow;
	[SerializeField]
	private UILabel firstRivalDescription;
	[SerializeField]
	private UILabel firstRivalDiamondNum;
	[SerializeField]
	private UISprite firstRivalDiamondSprite;
	#endregion

	#region Unity Function
	/// <summary>
	/// Runs before Start. It resets gameMode to Init while initMode is still Title, so the first
	/// Update only catches initMode up, and the start window opens on the second frame.
	/// </summary>
	private void Awake(){
		gameMode = GameMode.Init;

		if(WorldManager.worldMode==WorldManager.Mode.Difficult){
			backGround.spriteName = "bg_4_2";
		}
		MainManager.instance.AllSpriteTranslationInit();
		// Playing costs one chancePoint unless this is a daily mission or freeLifeTimer is still
		// running. GameClear gives the point back on a first clear under the same timer condition.
		if(!dailyMission&&SaveData.instance.data.freeLifeTimer<=0f){
			SaveData.instance.data.chancePoint -= 1;
		}
		InitAnalytics();
		InitSocial();
		InitAd();
		// Sale prices apply while salePlayTimer is positive. GameClear sets that timer to
		// 4*24*60*60 = 345600 seconds when the configured sale stage sets a new record.
		if(SaveData.instance.data.salePlayTimer>0f){
			searchPrice = 3;
			timePrice = 1;
			searchdiamondNumLabel.text = "x1";
			timediamondNumLabel.text = "x1";
			searchSale.SetActive(true);
			timeSale.SetActive(true);
		}

		// A stored DailyPlayToStage of 1 sends one play-history record and is then reset to 0, so
		// each set flag is reported only once.
		if(!dailyMission&&PlayerPrefs.GetInt("DailyPlayToStage",0)==1){
			List<string> param = new List<string> {
				"device_id",Global.deviceId,
				"action_category","401"
			};
			//Playを書き込み
			ObveZa.MonoBehaviour.WWW.Json.JsonOperation joInsertPlay = JsonManager.Create ("https://game-api.example/history/insertUserAction_2", param.ToArray());
			joInsertPlay.Start ();
			PlayerPrefs.SetInt("DailyPlayToStage",0);
		}
	}
	// Use this for initialization
	void Start () {
		MainManager.instance.AnalyticsLogScreen("Stage");
		// Fixed for the whole scene. GameClear later advances WorldManager's stage number, but
		// stageNo keeps the stage actually played, which RetrySameStage, LastStageCheck,
		// UpdateSkill and SendGroupRank use.
		stageNo = WorldManager.GetStageNumber();
		if(dailyMission){
			stageLabel.text = "DailyMission";
			stageNumberLabel.text = "DailyMission";
			// Daily missions hide both retry buttons and move the stage-select button to the
			// menu's centre.
			menuRetryButton.SetActive(false);
			menuStageSelectButton.transform.localPosition = Vector3.zero;	
			retrySameButton.SetActive(false);
		}else{
			stageLabel.text = "Stage" + stageNo;
			stageNumberLabel.text = "Stage" + stageNo;
		}
		MainManager.instance.SetBGM(MainManager.BgmType.BgmNewGame);
		// The setting works as a percentage. Random.Range(0,100) returns 0 to 99, so a value of 30
		// chooses AppLovin for 30 of the 100 outcomes and the AdController for the rest. The
		// chosen ad is preloaded now so it is ready at the result.
		if(DiamondShop.AppLovinInterstitial>UnityEngine.Random.Range(0,100)){							
			applovinFlag = true;
			AppLovin.PreloadInterstitial(null);
		}else{
			adResultInterstitial.Load();
		}


		// The skip button appears only on tutorial stages, and only when DiamondShop.TutorialSkip
		// is 1.
		tutorialSkip.SetActive(blockManager.TutorialFlg && DiamondShop.TutorialSkip==1);
		// Tutorial stages skip the start window and the countdown. Setting initMode and gameMode
		// together to Ready avoids the one-frame lag in UpdateGame, and the first block is pushed
		// at once.
		if (blockManager.TutorialFlg)
		{
			initMode = GameMode.Ready;
			gameMode = GameMode.Ready;
			blockManager.Push();
		}

		// Must run after TutorialFlg is known, because the gauge speed depends on it.
		InitSkillGauge();
	}

	// Update is called once per frame
	void Update () {
		// Per-frame order: play timer, then the state machine, skill buttons and gauge,
		// remaining-count digits, and last the star progress labels.
		UpdateTimer();

		UpdateGame();

		UpdateSkill();
		UpdateSkillGauge();

		// For example, zanki 23 gives the sprites n_num_2 and n_num_3. Only values from 0 to 99
		// map onto two single-digit sprite names.
		lastNum10.spriteName = "n_num_" + zanki / skillAdd;
		lastNum1.spriteName = "n_num_" + zanki % skillAdd;

		UpdateClear();
	}
		
	void UpdateTimer(){
		this.playTime += Time.deltaTime;
	}

	/// <summary>
	/// Plain wrapper over restTouchValue; Continue sends its truncated value with the item record.
	/// </summary>
	public float restTouch{
		get{return restTouchValue;}
		set{restTouchValue = value;}
	}
		
	private void UpdateRestTouch(){
	}

	/// <summary>
	/// 残タッチ数を 1 減らす
	/// </summary>
	private void RestTouchDecrement(){
		restTouch -= 1;
	}

	private void InitAnalytics()
	{
	}
	#endregion

	#region Game

	private GameMode initMode = GameMode.Title;
	public void UpdateGame()
	{
		// initMode trails gameMode by one frame. On the frame gameMode changes, only initMode is
		// updated and no case runs. From then on the matching case runs every frame while the mode
		// holds, so the cases are written to be repeated.
		if (initMode == gameMode)
		{
			switch (gameMode)
			{
			case GameMode.Init:
				startWindow.Open();
				break;
			case GameMode.Title:
				countDownWindow.Open();
				// Timeline: up to 1 s shows 3, then up to 2 s shows 2, then up to 3 s shows 1.
				// After 3 s the go sound plays and the window closes. Each branch plays its sound
				// only while countDown equals its step, so starting from 0 the sounds play once
				// each in the order 3, 2, 1, go.
				countdownTimer += Time.deltaTime;
				if (countdownTimer > 3f)
				{
					if (countDown == 3)
					{
						countGo.Play();
						countDown++;
					}
					countDownWindow.Close();
				}
				else if (countdownTimer > 2f)
				{
					if (countDown == 2)
					{
						count1.Play();
						countDown++;
					}
					countdownSprite.spriteName = "countdown_1";
				}
				else if (countdownTimer > 1f)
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
			case GameMode.Ready:
				if (Input.GetMouseButtonUp(0))
				{
					gameMode = GameMode.Ready;
				}
				// While play is in Ready, the bingo logo is kept closed each frame.
				bingoLogo.Close();
				break;
			// The logo stays open until a mouse or touch release returns play to Ready.
			case GameMode.Bingo:
				bingoLogo.Open();
				if (Input.GetMouseButtonUp(0))
				{
					gameMode = GameMode.Ready;
				}
				break;
			case GameMode.End:
				// With maxball below 71 a continue is offered. The ticket button shows with the
				// remaining count when continuePoint is positive, and the diamond button
				// otherwise. At 71 or more, play goes straight to Result.
				if (maxball < 71)
				{
					if(SaveData.instance.data.continuePoint > 0){
						continueTicketButton.SetActive(true);
						continueDiamondButton.SetActive(false);
						continueTicketLabel.text = "x"+SaveData.instance.data.continuePoint;
					}else{
						continueTicketButton.SetActive(false);
						continueDiamondButton.SetActive(true);
					}
					continueWindow.Open();
				}
				else
				{
					gameMode = GameMode.Result;
				}
				break;
			// Result lasts only briefly. GameResult picks Clear or GameOver, and because of the
			// initMode lag that case starts running two frames later.
			case GameMode.Result:
				GameResult();
				break;
			case GameMode.Clear:
				GameClear();
				break;
			case GameMode.GameOver:
				GameOver();
				break;
			case GameMode.Miss:
				break;
			case GameMode.Stop:
				break;
			}
		}
		else
		{
			initMode = gameMode;
		}
	}

	/// <summary>
	/// An end with zanki left keeps play in Ready; zanki at zero or below moves to End and the
	/// continue offer.
	/// </summary>
	public void EndBingo()
	{
		if (zanki > 0)
		{
			gameMode = GameMode.Ready;
		}
		else
		{
			gameMode = GameMode.End;
		}
	}

	/// <summary>
	/// Pays for five more with a ticket first and 10 diamonds second, and with neither it opens the
	/// diamond window. Example: maxball 30 becomes 35, so the digit sprites read 3 and 5, and zanki
	/// and addball also rise by 5.
	/// </summary>
	private void Continue()
	{
		if (SaveData.instance.data.diamondPoint >= 10|| SaveData.instance.data.continuePoint>0)
		{
			if (!Block.muteFlag)
			{
				continu.Play();
			}
			// Only a diamond payment is reported to the server; a ticket payment sends nothing.
			bool moneyFlag = false;
			if(SaveData.instance.data.continuePoint>0){
				SaveData.instance.data.continuePoint --;
			}else{
				SaveData.instance.data.diamondPoint -= 10;
				moneyFlag = true;
			}
			maxball += 5;
			maxNum10.spriteName = "n_num_" + maxball / 10;
			maxNum1.spriteName = "n_num_" + maxball % 10;
			zanki += 5;
			addball += 5;
			// Resets the result window and the result flags so a later End can build a new result,
			// then returns play to Ready.
			resultWindow.InitOpenAnimation();
			continueCount++;
			continueWindow.Close();
			gameMode = GameMode.Ready;
			resultFlag = false;
			gameresult = false;
			if (moneyFlag)
			{
				// stageType holds the event-ticket count or the continue-ticket count.
				// user_state02 and user_state03 carry that count plus one and the count as it is.
				// The item category is 33 for event, endless-event or Event1 play and 3 otherwise.
				int stageType = StageData.EventTicketFlag ? SaveData.instance.data.eventContinueTicket : SaveData.instance.data.continuePoint;
				int responseCode = (StageData.EventTicketFlag || StageData.EndlessEventFlag || WorldManager.worldMode == WorldManager.Mode.Event1 )? 33 : 3;
				List<string> param = new List<string> {
					"device_id",Global.deviceId,
					"item_category",responseCode.ToString(),
					"item_id","1",
					"coin_type",WorldManager.GetStageNumberAsServer().ToString(),
					"coin_usage","1",
					"coin_before","0",
					"coin_after","0",
					"user_state01",((int)restTouch).ToString(),
					"user_state02",(stageType+1).ToString(),
					"user_state03",stageType.ToString(),
					"app_ver","2"
				};
				ObveZa.MonoBehaviour.WWW.Json.JsonOperation joInsert = JsonManager.Create("https://game-api.example/history/insertUserItems", param.ToArray());
				joInsert.Start ();
			}

			// Saves the spent ticket or diamonds, then resumes play by advancing the tutorial step
			// and pushing a block.
			SaveData.instance.Save();
			blockManager.TutorialNext();
			blockManager.Push();
		}
		else
		{
			diamondWindow.Open();
		}
	}

	/// <summary>
	/// Moves from the start window to the countdown.
	/// </summary>
	public void StartClose(){
		gameMode = GameMode.Title;
	}

	/// <summary>
	/// Moves from the countdown to play and pushes the first block.
	/// </summary>
	public void CountDownClose(){
		gameMode = GameMode.Ready;
		blockManager.Push();
	}

	/// <summary>
	/// Miss mode runs no case, so play waits for EndMiss. countdownTimer is zeroed but countDown is
	/// not.
	/// </summary>
	public void Miss(){
		countdownTimer = 0f;
		gameMode = GameMode.Miss;
		missWindow.Open();
	}

	public void EndMiss(){
		gameMode = GameMode.Ready;
	}
		
	/// <summary>
	/// Shows score.currentValue divided by 25 using result digit sprites. Example: 275 gives 11, so
	/// the ones digit becomes result_num1 and moves left, and the tens digit becomes result_num1
	/// and is shown. 100 gives the single sprite result_num4.
	/// </summary>
	private void BingoLine()
	{
		if (num1 != null)
		{
			if (score.currentValue / 25 >= 10)
			{
				num1.spriteName = "result_num" + score.currentValue / 25 % 10;
				num1.transform.localPosition = new Vector3(-135f, 15f, -100f);
				num10.spriteName = "result_num" + (score.currentValue / 25 / 10).ToString();
				num10.enabled = true;
			}
			else
			{
				num1.spriteName = "result_num" + (score.currentValue / 25).ToString();
			}
		}
	}

	/// <summary>
	/// Builds the failure result once, guarded by resultFlag. It plays the game-over sound if
	/// gameOverFlg is set and the result sound otherwise, unless muted, and shows zero coins and
	/// zero stars.
	/// </summary>
	public void GameOver()
	{
		if (!resultFlag)
		{
			resultWindow.rankingSendFlag = false;

			if (gameOverFlg)
			{
				if (!Block.muteFlag)
				{
					gameOver.Play();
				}
			}
			else
			{
				if (!Block.muteFlag)
				{
					result.Play();
				}
			}
			getCoinLabel.text = "0";

			if(!resultWindow.gameObject.activeSelf)resultWindow.gameObject.SetActive(true);
			starManager.InitStar(0,0);

			// Daily-mission stages are sent offset by 100000; other stages use
			// GetStageNumberAsServer. The record also carries play time, remaining zanki, maxball,
			// score and continueCount.
			List<string> param = new List<string> {
				"device_id",Global.deviceId,
				"action_category","7",
				"action_state01",(dailyMission) ? (dailyMissionStageNo+100000).ToString (): WorldManager.GetStageNumberAsServer ().ToString (),
				"action_state02","0",
				"action_state03",((int)playTime).ToString(),
				"user_state01",zanki.ToString(),
				"user_state02",maxball.ToString(),
				"user_state03",score.currentValue.ToString(),
				"user_state04",continueCount.ToString(),
				"app_ver","2"
			};
			ObveZa.MonoBehaviour.WWW.Json.JsonOperation joInsert = JsonManager.Create("https://game-api.example/history/insertUserAction2_2", param.ToArray());
			joInsert.Start ();

			Acquisition();
			resultWindow.Open();
			// The bingo total accumulates in save data across plays; GameClear adds to it in the
			// same way.
			SaveData.instance.data.stage_bingoCount += score.currentValue;
			// The video reward bonus is used up by this result. Condition 1 counts results, and
			// condition 2 rolls a new chance of VideoRewardBonusConditionValue percent for the
			// next one.
			DiamondShop.VideoRewardBonus = false;
			if(DiamondShop.VideoRewardBonusCondition == 1){
				DiamondShop.VideoRewardBonusCount++;
			}else if(DiamondShop.VideoRewardBonusCondition == 2){
				DiamondShop.VideoRewardBonusParcentOn = UnityEngine.Random.Range(0,100)<DiamondShop.VideoRewardBonusConditionValue;
			}
			// On a first daily-mission failure the daily retry button replaces the normal one.
			// After that retry has been used, only the retry logo changes.
			if (dailyMission)
			{
				if(!dailyMissionRetry){
					dailyMissionRetryButton.SetActive(true);
					retryButton.SetActive(false);
				}else{
					if(MainManager.instance.GetLanguageIsJapanese(true)){
						resultWindow.retryLogo.spriteName = "logo_20_jp";
					}else{
						resultWindow.retryLogo.spriteName = "logo_20";
					}
				}
			}
			vipIconObj.SetActive(false);
			StageSelectManager.StageEndSaleFlag = true;
			resultFlag = true;
			gameresult = true;
			// The interstitial waits until the result window has finished opening, and ShowAd then
			// leads to AllEnd.
			resultWindow.window.openFinish = delegate() {
				//インタースティシャル
				ShowAd();
			};
		}
	}

	/// <summary>
	/// Scores how well the drawn numbers were used. For each number drawn so far, ary2 from 0 up to
	/// pushNum, it checks every square of every 5x5 sheet. A matching square counts toward rider
	/// when it is already holed and toward chaser otherwise.
	/// </summary>
	public void Acquisition()
	{
		int rider = 0;
		int chaser = 0;
		for (int i = 0; i < blockManager.pushNum; i++)
		{
			for (int j = 0; j < blockManager.blocksList.Count; j++)
			{
				for (int h = 0; h < 5; h++)
				{
					for (int w = 0; w < 5; w++)
					{
						// Double squares carry two numbers, BlockNum and BlockNum2. For each
						// number, doubleholenum 1 or 2 counts as holed for that number in the same
						// way hole does.
						if (blockManager.blocksList[j][h, w].type == NewBlock.BlockType.Double)
						{
							if (blockManager.blocksList[j][h, w].BlockNum == blockManager.ary2[i])
							{
								if (blockManager.blocksList[j][h, w].hole)
								{
									rider++;
									// A holed first-number match skips the second-number check for
									// this square, so a square counts toward rider at most once
									// per drawn number.
									continue;
								}
								else if (blockManager.blocksList[j][h, w].doubleholenum == 1)
								{
									rider++;
									continue;
								}
								else
								{
									chaser++;
								}
							}
							if (blockManager.blocksList[j][h, w].BlockNum2 == blockManager.ary2[i])
							{
								if (blockManager.blocksList[j][h, w].hole)
								{
									rider++;
								}
								else if (blockManager.blocksList[j][h, w].doubleholenum == 2)
								{
									rider++;
								}
								else
								{
									chaser++;
								}
							}
						}
						else if (blockManager.blocksList[j][h, w].type != NewBlock.BlockType.Skill &&
                            blockManager.blocksList[j][h, w].type != NewBlock.BlockType.Bomb &&
                            blockManager.blocksList[j][h, w].type != NewBlock.BlockType.Unbreakable &&
                            blockManager.blocksList[j][h, w].type != NewBlock.BlockType.Free)
						{
							if (blockManager.blocksList[j][h, w].BlockNum == blockManager.ary2[i])
							{
								if (blockManager.blocksList[j][h, w].hole)
								{
									rider++;
								}
								else
								{
									chaser++;
								}
							}
						}
					}
				}
			}
		}
		// If either count is zero the rate shows 0%, even when every match is in rider. Example:
		// rider 3 and chaser 1 give Math.Round(3/4*100), which shows 75%.
		if(rider == 0 || chaser == 0){
			rateNum.text = "0%";
		}else{
			rateNum.text = System.Math.Round((double)rider / (rider + chaser) * 100) + "%";
		}
		// The chaser count is shown with a counter suffix when the language is Japanese.
		missNum.text = (MainManager.Japanese(false)?(chaser +"回"):chaser.ToString());
	}

	/// <summary>
	/// True when the stage being played is the one right after the saved ones. For example, with 4
	/// stages saved, stage 5 returns true and stage 3 returns false.
	/// </summary>
	private static bool CheckFirstClear(int stageStarsCount)
	{
		int crrStageNumber = WorldManager.GetStageNumber() - 1;
		if (crrStageNumber == stageStarsCount)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Builds the clear result once, guarded by resultFlag. A daily mission grants a fixed diamond
	/// and reports the clear. A normal stage pays coins, may start the free-life count, updates the
	/// saved stars, rank and level, and advances WorldManager's stage number. Both kinds then open
	/// the result window and may grant the tiered first-rival reward.
	/// </summary>
	private void GameClear()
	{
		if (!resultFlag)
		{
			// 全部で何面か？
			int allCnt = WorldManager.GetStageTotal();
			
			// 現在何面か
			int currentStageNumber = WorldManager.GetStageNumber();

			int currentWorldNumber = WorldManager.GetWorldNumber();
			// セーブ済みのステージ数はいくらか
			int saveFinishedStageCount = WorldManager.GetStageStarsCount();

			// stageStarsData
			int coinNum = SaveData.instance.GetStageCoinNum(currentStageNumber, starTotal);

			if (dailyMission)
			{
				#region 初回撃破特典

				// The daily-mission reward is one diamond. No count is shown, and the reward
				// window opens later from AllEnd.
				firstRivalDiamondSprite.spriteName = "diamond";
				firstRivalDiamondNum.text = string.Empty;
				SaveData.instance.data.diamondPoint ++;
				firstRivalDescription.text = MainManager.instance.GetLanguageIsJapanese(false) ? "報酬を獲得しました！" : "You got a reward!";
				firstRivalOpenFlag = true;
				#endregion

				// 新規星動きを作る
				prevStarTotal = starTotal;
				starManager.InitStar(starTotal,prevStarTotal);
				if(MainManager.instance.GetLanguageIsJapanese(true)){
					resultWindow.retryLogo.spriteName = "logo_20_jp";
				}else{
					resultWindow.retryLogo.spriteName = "logo_20";
				}
				getCoinLabel.text = "0";
				List<string> param = new List<string> {
					"device_id",Global.deviceId,
					"action_category","6",
					"action_state01",(dailyMissionStageNo+100000).ToString (),
					"action_state02",starTotal.ToString(),
					"action_state03",((int)playTime).ToString(),
					"user_state01",zanki.ToString(),
					"user_state02",maxball.ToString(),
					"user_state03",score.currentValue.ToString(),
					"user_state04",continueCount.ToString(),
					"app_ver","2"
				};
				ObveZa.MonoBehaviour.WWW.Json.JsonOperation joInsert = JsonManager.Create("https://game-api.example/history/insertUserAction2_2", param.ToArray());
				joInsert.Start ();
			}
			else
			{
				//コインボーナス処理
				int coinBonus = 0;
				int vipCoinBonus = 0;
				// Example of the video bonus: coinNum 45 with interest 5 gives
				// Math.Ceiling(45*0.5) = 23 extra coins.
				if(DiamondShop.VideoRewardBonus){
					coinBonus = (int)System.Math.Ceiling(coinNum*(DiamondShop.VideoRewardBonusInterest * 0.1));
				}
				vipIconObj.SetActive(false);
				
				// The VIP bonus is a percentage of coinNum, rounded up. Example: coinNum 45 at 10
				// gives Math.Ceiling(4.5) = 5. A stageVIPFlag outside 1 to 4 adds nothing but
				// still shows the VIP icon.
				if(stageVIPFlag > 0){
					switch(stageVIPFlag){
						case 1:
							vipCoinBonus = (int)System.Math.Ceiling(coinNum*(DiamondShop.VipBronzeEarnedCoin * 0.01));
							break;
						case 2:
							vipCoinBonus = (int)System.Math.Ceiling(coinNum*(DiamondShop.VipSilverEarnedCoin * 0.01));
							break;
						case 3:
							vipCoinBonus = (int)System.Math.Ceiling(coinNum*(DiamondShop.VipGoldEarnedCoin * 0.01));				
							break;
						case 4:
							vipCoinBonus = (int)System.Math.Ceiling(coinNum*(DiamondShop.VipPlatinumEarnedCoin * 0.01));		
							break;
					}
					
					vipIconObj.SetActive(true);
					vipIcon.spriteName = "icon_vipcard_"+SaveData.instance.data.vip_id;
				}
				getCoinLabel.text = (coinNum + coinBonus + vipCoinBonus).ToString();
				SaveData.instance.data.coinNum += (coinNum + coinBonus+vipCoinBonus);
				
				last.SetActive(false);
				// A first clear gives back the chancePoint that Awake charged, under the same
				// condition that freeLifeTimer is not running.
				if(CheckFirstClear(saveFinishedStageCount) && SaveData.instance.data.freeLifeTimer <= 0f){
					SaveData.instance.data.chancePoint += 1;
				}
				if (!Block.muteFlag)
				{
					clear.Play();
				}
				resultWindow.rankingSendFlag = false;
				levelMeter.notStart = true;
				levelMeter.Init();
				
				levelMeter.gameObject.SetActive(true);
				
				bool newStageFlag = currentStageNumber > saveFinishedStageCount;
				prevStarTotal = starTotal;
				
				// In Story mode, when the free-life count has not started and no timer is running,
				// it starts on the configured start stage. In loop mode it also starts every 50
				// stages from FreeLifeLoopStart. For example, a loop start of 100 matches stages
				// 100, 150 and 200.
				if (WorldManager.worldMode == WorldManager.Mode.Story && SaveData.instance.data.freeLifeStartStar < 0 && SaveData.instance.data.freeLifeTimer <= 0f)
				{
					if (currentStageNumber == DiamondShop.FreeLifeCountStartStage || (DiamondShop.FreeLifeLoop == 1 && currentStageNumber >= DiamondShop.FreeLifeLoopStart && (currentStageNumber - DiamondShop.FreeLifeLoopStart) % 50 == 0))
					{
						//クリア時の星が、未クリアならハートタイマー開始
						if (currentStageNumber > saveFinishedStageCount)
						{
							SaveData.instance.data.freeLifeStartStar = WorldManager.getStageStarsNumAll() + starTotal;
							lifeLimitedWindowFlag = true;
						
							List<string> lifeParam = new List<string> {
								"device_id",Global.deviceId,
								"action_category","300",
								"action_state01",SaveData.instance.data.stageStars.Count.ToString(),
								"action_state02",(WorldManager.getStageStarsNumAll()+ starTotal).ToString()
							};
							ObveZa.MonoBehaviour.WWW.Json.JsonOperation joLifeInsert = JsonManager.Create("https://game-api.example/history/insertUserAction_2", lifeParam.ToArray());
							joLifeInsert.Start ();
							
						}
					}
				}

				bool updateFlag = false;
				//以前のステージクリア数とステージ番号を比較
				if (currentStageNumber > saveFinishedStageCount || starTotal > WorldManager.GetStageStars()[currentStageNumber-1])
				{
					// updateFlag is true only for a newly cleared stage, and only then does
					// SendGroupRank run.
					updateFlag = currentStageNumber > saveFinishedStageCount;
					// With NotUpdateFlag clear, it saves stars, may start the sale timer, reads
					// prevStarTotal, sends the ranking score and levels up. With the flag set,
					// Difficult mode still saves its stars, and other modes save nothing.
					if(!StageData.NotUpdateFlag){
						// セーブ系
						SaveStarData(currentStageNumber, starTotal);
						// セール区間
						if(DiamondShop.SaleActive == 1 && currentStageNumber == DiamondShop.SaleActiveStage){
							SaveData.instance.data.salePlayTimer = (float)(4*24*60*60);
						}
						prevStarTotal = GetPrevStarTotal(currentStageNumber, saveFinishedStageCount);
						//ランキング送信処理
						RankingManager.SetScoreNewVersion();
						//プレイヤーレベルのアップ処理
						levelUpManager.LevelUp();
					}else if((int)WorldManager.worldMode == (int)WorldManager.Mode.Difficult){
						if (currentStageNumber > saveFinishedStageCount || starTotal > WorldManager.GetStageStars()[currentStageNumber-1])
						{
							SaveStarData(currentStageNumber, starTotal);
						}
					}
					
					if(updateFlag){
						SendGroupRank();
					}
				}
				// A replay in Difficult mode counts only when the story and difficult stage lists
				// are both complete and this stage is not yet marked in difficult2. It then marks
				// the stage, sends the sum of all marks and returns one chancePoint unless free
				// life is running.
				if(!updateFlag && (int)WorldManager.worldMode == (int)WorldManager.Mode.Difficult && StageData.stageTotal == SaveData.instance.data.stageStars.Count && 
				DifficultStageData.stageTotal == SaveData.instance.stageStarsData.difficult.Count &&
				SaveData.instance.stageStarsData.difficult2[currentStageNumber-1] == 0){
					SaveData.instance.stageStarsData.difficult2[currentStageNumber-1] = 1;
					int cnt = 0;
					for(int i=0;i<SaveData.instance.stageStarsData.difficult2.Count;i++){
						cnt += SaveData.instance.stageStarsData.difficult2[i];
					}
					WorldManager.SaveStarDataDifficult2(currentStageNumber,1);
					ObveZa.MonoBehaviour.WWW.Json.JsonOperation joGroupInsert = JsonManager.Create("https://game-api.example/group/updateUserDataPoint",new string[]{
						"device_id",Global.deviceId,
						"point",cnt.ToString()
					});
					joGroupInsert.Start ();
					if(SaveData.instance.data.freeLifeTimer <= 0f){
						SaveData.instance.data.chancePoint += 1;
					}
				}
				
				//新規星動きを作る
				starManager.InitStar(starTotal,prevStarTotal);
				
				List<string> param = new List<string> {
					"device_id",Global.deviceId,
					"action_category","6",
					"action_state01",(WorldManager.GetStageNumberAsServer ()).ToString (),
					"action_state02",starTotal.ToString(),
					"action_state03",((int)playTime).ToString(),
					"user_state01",zanki.ToString(),
					"user_state02",maxball.ToString(),
					"user_state03",score.currentValue.ToString(),
					"user_state04",continueCount.ToString(),
					"app_ver","2"
				};
				ObveZa.MonoBehaviour.WWW.Json.JsonOperation joInsert = JsonManager.Create("https://game-api.example/history/insertUserAction2_2", param.ToArray());
				joInsert.Start ();
			}
			// Each entry in clearCallMethodList runs once per clear, after the save and server
			// steps above.
			for (int i = 0; i < clearCallMethodList.Count; i++)
			{
				clearCallMethodList[i].Send();
			}
			if(!resultWindow.gameObject.activeSelf)resultWindow.gameObject.SetActive(true);
			
			// Advances WorldManager to the next stage unless this was the last stage. It crosses
			// into the next world when the stage number is a multiple of stageMax. Example: with
			// stageMax 20, clearing stage 40 raises the world number and sets stage 41.
			if (currentStageNumber != allCnt)
			{
				if(!StageData.NotUpdateFlag || (StageData.OldMapEventFlag||WorldManager.worldMode == WorldManager.Mode.Difficult)){
					if(MainManager.instance.GetLanguageIsJapanese(true)){
						resultWindow.retryLogo.spriteName = "logo_20_jp";
					}else{
						resultWindow.retryLogo.spriteName = "logo_20";
					}
					if(currentStageNumber%StageMapManager.CurrentStageMap.stageMax==0){
						currentWorldNumber++;
						WorldManager.SetWorldNumber(currentWorldNumber);
					}
					currentStageNumber++;
					WorldManager.SetStageNumber(currentStageNumber);
				}
			}
			if(!resultWindow.gameObject.activeSelf)resultWindow.gameObject.SetActive(true);
			
			// The exit buttons stay hidden until AllEnd shows them after the ad.
			SetResultEndButton(false);
			Acquisition();
			resultWindow.Open();
			StageSelectManager.StageClearSaleFlag = true;
			DiamondShop.VideoRewardBonus = false;
			if(DiamondShop.VideoRewardBonusCondition == 1){
				DiamondShop.VideoRewardBonusCount++;
			}else if(DiamondShop.VideoRewardBonusCondition == 2){
				DiamondShop.VideoRewardBonusParcentOn = UnityEngine.Random.Range(0,100)<DiamondShop.VideoRewardBonusConditionValue;
			}
			//ビンゴ数保存用
			SaveData.instance.data.stage_bingoCount += score.currentValue;
			resultFlag = true;
			gameresult = true;

			// firstRivalFlag picks a tier from 1 to 4. DiamondShop.FirstRivalIncentive is split on
			// '&', and entry firstRivalFlag-1 is split on '_' into a category number and an
			// amount. The item is granted and shown before saving. Tiers 1 to 3 also name
			// nextRivalstage; any other positive value grants nothing but is still saved and
			// reported.
			if(firstRivalFlag>0){
				string[] str = DiamondShop.FirstRivalIncentive.Split('&');
				string[] incentive = str[firstRivalFlag-1].Split('_');

				if(firstRivalFlag==1){
					BuyDiamondWindow.SetSpriteName(firstRivalDiamondSprite,(BuyDiamondWindow.Category)int.Parse(incentive[0]),0);
					firstRivalDiamondNum.text = "x"+incentive[1];
					BuyDiamondWindow.GetItem((BuyDiamondWindow.Category)int.Parse(incentive[0]), 0, int.Parse(incentive[1]),0,true);
					if(MainManager.instance.GetLanguageIsJapanese(false)){
						firstRivalDescription.text = "報酬を獲得しました！\n"+"ステージ"+nextRivalstage+"をクリアするとさらに豪華な報酬がもらえます";
					}else{
						firstRivalDescription.text = "You got a reward!\n"+"If you clear the next "+nextRivalstage+"stage you will get rewards!";
					}
				}else if(firstRivalFlag==2){
					BuyDiamondWindow.SetSpriteName(firstRivalDiamondSprite,(BuyDiamondWindow.Category)int.Parse(incentive[0]),0);
					firstRivalDiamondNum.text = "x"+incentive[1];
					BuyDiamondWindow.GetItem((BuyDiamondWindow.Category)int.Parse(incentive[0]), 0, int.Parse(incentive[1]),0,true);
					if(MainManager.instance.GetLanguageIsJapanese(false)){
						firstRivalDescription.text = "報酬を獲得しました！\n"+"ステージ"+nextRivalstage+"をクリアするとさらに豪華な報酬がもらえます";
					}else{
						firstRivalDescription.text = "You got a reward!\n"+"If you clear the next "+nextRivalstage+"stage you will get rewards!";
					}
				}else if(firstRivalFlag==3){		
					BuyDiamondWindow.SetSpriteName(firstRivalDiamondSprite,(BuyDiamondWindow.Category)int.Parse(incentive[0]),0);
					firstRivalDiamondNum.text = "x"+incentive[1];
					BuyDiamondWindow.GetItem((BuyDiamondWindow.Category)int.Parse(incentive[0]), 0, int.Parse(incentive[1]),0,true);
					if(MainManager.instance.GetLanguageIsJapanese(false)){
						firstRivalDescription.text = "報酬を獲得しました！\n"+"ステージ"+nextRivalstage+"をクリアするとさらに豪華な報酬がもらえます";
					}else{
						firstRivalDescription.text = "You got a reward!\n"+"If you clear the next "+nextRivalstage+"stage you will get rewards!";
					}
				}else if(firstRivalFlag==4){
					BuyDiamondWindow.SetSpriteName(firstRivalDiamondSprite,(BuyDiamondWindow.Category)int.Parse(incentive[0]),0);
					firstRivalDiamondNum.text = "x"+incentive[1];
					BuyDiamondWindow.GetItem((BuyDiamondWindow.Category)int.Parse(incentive[0]), 0, int.Parse(incentive[1]),0,true);
					firstRivalDescription.text = MainManager.instance.GetLanguageIsJapanese(false) ? "報酬を獲得しました！" : "You got a reward!";
				}
				SaveData.instance.Save();
				//発生した報酬ステージを記録する
				List<string> param = new List<string> {
					"device_id",Global.deviceId,
					"action_category","202",
					"action_state01",firstRivalFlag.ToString()
				};
				ObveZa.MonoBehaviour.WWW.Json.JsonOperation joInsert = JsonManager.Create("https://game-api.example/history/insertUserAction_2", param.ToArray());
				joInsert.Start ();
				firstRivalOpenFlag = true;
			}

		}
	}

	/// <summary>
	/// Turns Result into Clear or GameOver through GameChaeck.
	/// </summary>
	private void GameResult()
	{
		GameChaeck();
	}

	/// <summary>
	/// Rebuilds the full list of saved stars, with starTotal placed at index stageNumber-1, and
	/// hands it to WorldManager. It also decides firstClearFlag first: the flag is set only when
	/// this stage comes right after the saved ones and more than one stage remains.
	/// </summary>
	public static void SaveStarData(int stageNumber, int starTotal)
	{
		firstClearFlag = false;
		// 過去保存済みのステージ数
		int oldStageSaveNumber = WorldManager.GetStageStarsCount();
		// 過去保存済みの星滓
		List<int> oldStageStars = WorldManager.GetStageStars();

		//クリアした判定（StageMap - 1([-1]は0から始まる数字の均し)が過去保存済みのステージ数と一緒なら）)
		if (CheckFirstClear(oldStageSaveNumber) && oldStageSaveNumber + 1 < WorldManager.GetStageTotal())
		{
			firstClearFlag = true;
		}
			
		List<int> newStageStars = new List<int>();
		// i < 新しいステージ保存数
		// newStageStars.Count = 星アレイ数
		for (int i = 0; ; i++)
		{
			if (i == stageNumber - 1)
			{
				newStageStars.Add(starTotal);
			}
			else if (i < oldStageSaveNumber)
			{
				newStageStars.Add(oldStageStars[i]);
			}
			if (i >= newStageStars.Count)
			{
				break;
			}
		}
		WorldManager.SaveStarData(newStageStars,stageNumber,starTotal);
	}

	/// <summary>
	/// Declines the continue offer and goes on to the result.
	/// </summary>
	public void ModeResult()
	{
		continueWindow.Close();
		gameMode = GameMode.Result;
	}

	/// <summary>
	/// Returns to stage select without opening the ready window, and after a first clear it queues
	/// the next-stage motion.
	/// </summary>
	private void StageBack(){
		if(firstClearFlag){
			firstClearFlag = false;
			StageMapManager.SetNextStageMotion();
		}
		StageSelectManager.ReadyWindowStartOpen = false;
		SceneManager2.instance.Load("StageSelect000");
	}

	/// <summary>
	/// Picks where the level meter calls when it finishes: LevelUpManager.Open after a level-up,
	/// otherwise CloseLevelUpAnime here. With no new star, it skips the star tween and closes at
	/// once.
	/// </summary>
	private void StartLevelUpAnime(){
		if (levelUpManager.levelUp){
			levelMeter.callMethod.target = levelUpManager.gameObject;
			levelMeter.callMethod.methodName = "Open";
		}
		else{
			levelMeter.callMethod.target = this.gameObject;
			levelMeter.callMethod.methodName = "CloseLevelUpAnime";
		}

		if (starManager.newStarFlag){
			starManager.StartNewStarTween();
		}else{
			CloseLevelUpAnime();
		}
	}

	/// <summary>
	/// Adds only the stars gained over the saved record to the level meter.
	/// </summary>
	private void EndLevelUpAnime(){
		levelMeter.AddHaveStar(starTotal - prevStarTotal);
	}

	/// <summary>
	/// Ends the clear sequence: it marks endFlag for LastStageCheck and then runs the interstitial.
	/// </summary>
	private void CloseLevelUpAnime(){
		endFlag = true;
		levelUpManager.Finish();
		ShowAd();
	}

	/// <summary>
	/// Prepares the last-stage message only after the clear sequence ends, and only in Story or
	/// Difficult mode when the played stage is the last one.
	/// </summary>
	private void LastStageCheck(){
		if(!endFlag)return;
		if(stageNo == WorldManager.GetStageTotal()){
			if(WorldManager.worldMode == WorldManager.Mode.Story || WorldManager.worldMode == WorldManager.Mode.Difficult){
				lastStageClearWindow.text = (MainManager.instance.GetLanguageIsJapanese(false)?
					"最終ステージをクリアしました。\nステージ追加のアップデートまで\nもうしばらくお待ちください。":
					"Last stage is cleared!\nPlease wait until \naddition of more stages."
				);
				lastStageClearWindow.openFlag = true;
			}
		}
	}
	#endregion

	/// <summary>
	/// Returns 0 for a stage not yet saved; otherwise returns its saved star count.
	/// </summary>
	private int GetPrevStarTotal(int stageNumber,int stageStarsCount){
		if(stageNumber > stageStarsCount)return 0;
		return WorldManager.GetStageStars()[stageNumber-1];
	}

	/// <summary>
	/// Shows or hides every result exit button, and does nothing if the list is null.
	/// </summary>
	private void SetResultEndButton(bool dispFlag){
		if(resultEndButtonList!=null){
			for(int i=0,max=resultEndButtonList.Count;i<max;i++){
				resultEndButtonList[i].SetActive(dispFlag);
			}
		}
	}

	#region インタースティシャル
	public List<GameObject> resultEndButtonList = new List<GameObject>();

	private void ShowAd(){
		//　　表示開始ステージ以上なら
		if(SaveData.instance.data.stageStars.Count >= adDispStage-1){
			if(applovinFlag){
				AppLovin.ShowInterstitial();
				AllEnd(false);
			}else{
				adResultInterstitial.Show(AllEnd);
			}
		}else{
			AllEnd(false);
		}
	}

	/// <summary>
	/// The bool parameter is not read; it only matches the callback AdController.Show expects. This
	/// is the last step of a result: it shows the exit buttons, advances the tutorial, and opens
	/// the first-rival reward, the free-life notice and information dialog 2.
	/// </summary>
	private void AllEnd(bool dummy){
		Debug.Log("AllEnd");
		LastStageCheck();
		SetResultEndButton(true);
		if (dailyMission)
		{
			retrySameButton.SetActive(false);		
		}
		blockManager.TutorialNext();
		FirstRivalOpen();
		if(lifeLimitedWindowFlag){
			lifeLimitedWindow.Open();
		}
		MainManager.instance.OpenInformationDialog(2);

		// sns
		social.SetActive((gameOver==null)&&(WorldManager.worldMode == WorldManager.Mode.Story || WorldManager.worldMode == WorldManager.Mode.Difficult));
	}
	#endregion

	/// <summary>
	/// Stop runs no UpdateGame case, and CloseMenu resumes play in Ready.
	/// </summary>
	private void Stop(){
		gameMode = GameMode.Stop;
	}

	private void CloseMenu(){
		gameMode = GameMode.Ready;
	}

	#region 広告＆社会系
	/// <summary>
	/// Prepares the share button: its visibility and message come from DiamondShop settings and the
	/// current stage number. Every non-null icon gets one of two sprites, depending on
	/// ResultSocialLineFlag.
	/// </summary>
	private void InitSocial(){
		social.SetActive(false);
		DiamondShop.ResultSocialLineFlagRnadomShuffle();
		snsButton.gameObject.SetActive(DiamondShop.ResultSocialFlag);
		// The message prefixes the stage with a Difficult marker in Difficult mode, and it is
		// written in Japanese or English.
		snsButton.text = MainManager.instance.GetLanguageIsJapanese(false) ? (((int)WorldManager.worldMode == (int)WorldManager.Mode.Difficult)?"裏":string.Empty)+"ステージ"+WorldManager.GetStageNumber()+"をクリアしたよ！！\n\nいっしょにあそぼう！！\n\nAndroid\n"+DiamondShop.ResultSocialURL+"\n\n#bingo_game":
			((int)WorldManager.worldMode == (int)WorldManager.Mode.Difficult?"Difficult ":string.Empty)+"Stage "+WorldManager.GetStageNumber()+" I was clear.\nLet's play together.\n\nAndroid\n"+DiamondShop.ResultSocialURL+"\n\n#bingo_game";
		for(int i=0,max=snsButton.socialIconList.Count;i<max;i++){
			if(snsButton.socialIconList[i] == null)continue;
			if(DiamondShop.ResultSocialLineFlag){
				snsButton.socialIconList[i].spriteName = "LINE_icon02";
			}else{
				snsButton.socialIconList[i].spriteName = "twitter_logo";
			}
		}
	}

	/// <summary>
	/// Decides up front which reward icons the result screen will show. The bottom list uses the
	/// ad-user percentage and count when AdUserCheck is set, and the normal ones otherwise.
	/// </summary>
	private void InitAd(){
		adDispStage = DiamondShop.AdDispStage;
		//　　表示開始ステージ以上なら
		if(SaveData.instance.data.stageStars.Count >= adDispStage-1){
			//報酬アイコン表示
			SetResultFooterIconAd(adIconRewardTopList, DiamondShop.ResultHeaderPercentage, DiamondShop.ResultHeaderNum);
			if(DiamondShop.AdUserCheck){
				SetResultFooterIconAd(adIconRewardDownList, DiamondShop.ResultFooterAdPercentage, DiamondShop.ResultFooterAdNum);
			}else{
				SetResultFooterIconAd(adIconRewardDownList, DiamondShop.ResultFooterNormalPercentage, DiamondShop.ResultFooterNormalNum);
			}
		}
	}

	// リザルト右下に表示する報酬アイコン処理
	private void SetResultFooterIconAd(List<GameObject> list, int percentage, int dispNum){
		// Shows the icons with a probability of the given percent. Range(0,100) < 30 is true for
		// 30 of 100 values. When it passes, the first dispNum entries are activated and null
		// entries are skipped; nothing is ever hidden here.
		if(UnityEngine.Random.Range(0, 100) < percentage){
			for(int i=0,max=list.Count;i<max;i++){
				if(list[i]==null)continue;
				if(i<dispNum){
					list[i].SetActive(true);
				}
			}
		}
	}
	#endregion

	#region クリアカウント
	// 全条件を満たしているかどうか
	public bool CheckClear()
	{
		// True only when all three targets are met, and it stops at the first that fails. A Zanki
		// target always passes here, because remaining zanki is judged only by CheckStar.
		bool clearFlag = false;
		switch (star1Target)
		{
		case ClearTarget.Bingo:
			clearFlag = star1Num <= score.currentValue;
			break;
		case ClearTarget.Clear:
			clearFlag = star1Num <= clearMath;
			break;
		case ClearTarget.ClearALL:
			clearFlag = blockManager.clearMathMax <= clearMath;
			break;
		case ClearTarget.Zanki:
			clearFlag = true;
			break;
		}
		if (!clearFlag)
		{
			return clearFlag;
		}
		switch (star2Target)
		{
		case ClearTarget.Bingo:
			clearFlag = star2Num <= score.currentValue;
			break;
		case ClearTarget.Clear:
			clearFlag = star2Num <= clearMath;
			break;
		case ClearTarget.ClearALL:
			clearFlag = blockManager.clearMathMax <= clearMath;
			break;
		case ClearTarget.Zanki:
			clearFlag = true;
			break;
		}
		if (!clearFlag)
		{
			return clearFlag;
		}
		switch (star3Target)
		{
		case ClearTarget.Bingo:
			clearFlag = star3Num <= score.currentValue;
			break;
		case ClearTarget.Clear:
			clearFlag = star3Num <= clearMath;
			break;
		case ClearTarget.ClearALL:
			clearFlag = blockManager.clearMathMax <= clearMath;
			break;
		case ClearTarget.Zanki:
			clearFlag = true;
			break;
		}
		return clearFlag;
	}

	// Result時の各条件表記変更
	public void InitClearLabel(int maxClear)
	{
		// Writes the result, in-game and start-screen text for each star in Japanese or English.
		// ClearALL shows maxClear when DoubleSheat is set and an all-squares text otherwise. Zanki
		// hides the slash sprite for stars 2 and 3.
		switch(star1Target){
		case ClearTarget.Bingo:
			star1ResultLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "Bingoを"+star1Num+"つ作る" : "make "+star1Num+" bingo";
			star1GameLabel.text = "Bingo";
			star1StartLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "Bingoを"+star1Num+"つ作る" : "make "+star1Num+" bingo";
			break;
		case ClearTarget.Clear:
			star1ResultLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスを"+star1Num+"つあける" : "I get the pattern "+star1Num;
			star1GameLabel.text = "Clear";
			star1StartLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスを"+star1Num+"つあける" : "I get the pattern "+star1Num;
			break;
		case ClearTarget.ClearALL:
			if(DoubleSheat){
				star1ResultLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスを"+maxClear+"つあける" : "I get the pattern "+maxClear;
				star1GameLabel.text = "Clear";
				star1StartLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスを"+maxClear+"つあける" : "I get the pattern "+maxClear;
			}else{
				star1ResultLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスをすべてあける" : "I get the pattern All";
				star1GameLabel.text = "Clear";
				star1StartLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスをすべてあける" : "I get the pattern All";
			}
			break;
		case ClearTarget.Zanki:
			star1ResultLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "残り手数を"+star1Num+"つ残す" : "I stay and leave "+star1Num+" of trouble";
			star1GameLabel.text = "Last";
			star1StartLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "残り手数を"+star1Num+"つ残す" : "I stay and leave "+star1Num+" of trouble";
			break;
		}
		switch(star2Target){
		case ClearTarget.Bingo:
			star2ResultLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "Bingoを"+star2Num+"つ作る" : "make "+star2Num+" bingo";
			star2GameLabel.text = "Bingo";
			star2StartLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "Bingoを"+star2Num+"つ作る" : "make "+star2Num+" bingo";
			break;
		case ClearTarget.Clear:
			star2ResultLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスを"+star2Num+"つあける" : "I get the pattern "+star2Num;
			star2GameLabel.text = "Clear";
			star2StartLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスを"+star2Num+"つあける" : "I get the pattern "+star2Num;
			break;
		case ClearTarget.ClearALL:
			if(DoubleSheat){
				star2ResultLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスを"+maxClear+"つあける" : "I get the pattern "+maxClear;
				star2GameLabel.text = "Clear";
				star2StartLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスを"+maxClear+"つあける" : "I get the pattern "+maxClear;
			}else{
				star2ResultLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスをすべてあける" : "I get the pattern All";
				star2GameLabel.text = "Clear";
				star2StartLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスをすべてあける" : "I get the pattern All";
			}
			break;
		case ClearTarget.Zanki:
			star2ResultLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "残り手数を"+star2Num+"つ残す" : "I stay and leave "+star2Num+" of trouble";
			star2GameLabel.text = "Last";
			slashCol2.enabled = false;
			star2StartLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "残り手数を"+star2Num+"つ残す" : "I stay and leave "+star2Num+" of trouble";
			break;
		}
		switch(star3Target){
		case ClearTarget.Bingo:
			star3ResultLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "Bingoを"+star3Num+"つ作る" : "make "+star3Num+" bingo";
			star3GameLabel.text = "Bingo";
			star3StartLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "Bingoを"+star3Num+"つ作る" : "make "+star3Num+" bingo";
			break;
		case ClearTarget.Clear:
			star3ResultLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスを"+star3Num+"つあける" : "I get the pattern "+star3Num;
			star3GameLabel.text = "Clear";
			star3StartLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスを"+star3Num+"つあける" : "I get the pattern "+star3Num;
			break;
		case ClearTarget.ClearALL:
			if(DoubleSheat){
				star3ResultLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスを"+maxClear+"つあける" : "I get the pattern "+maxClear;
				star3GameLabel.text = "Clear";
				star3StartLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスを"+maxClear+"つあける" : "I get the pattern "+maxClear;
			}else{
				star3ResultLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスをすべてあける" : "I get the pattern All";
				star3GameLabel.text = "Clear";
				star3StartLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "クリアマスをすべてあける" : "I get the pattern All";
			}
			break;
		case ClearTarget.Zanki:
			star3ResultLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "残り手数を"+star3Num+"つ残す" : "I stay and leave "+star3Num+" of trouble";
			star3GameLabel.text = "Last";
			slashCol3.enabled = false;
			star3StartLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "残り手数を"+star3Num+"つ残す" : "I stay and leave "+star3Num+" of trouble";
			break;
		}
	}

	// ゲームプレイ時のクリアしているかどうか
	public void UpdateClear()
	{
		// Refreshes the progress labels each frame and switches a star sprite on once its goal is
		// reached. Nothing here switches it back. Zanki targets show only the goal number and hide
		// the maximum label.
		switch (star1Target)
		{
		case ClearTarget.Bingo:
			star1num.text = score.currentValue.ToString ();
			star1NumMax.text = star1Num.ToString ();
			if (star1Num <= score.currentValue)
			{
				star1GameSprite.spriteName = "result_star_1";
			}
			break;
		case ClearTarget.Clear:
			star1num.text = clearMath.ToString ();
			star1NumMax.text = star1Num.ToString ();
			if (star1Num <= clearMath)
			{
				star1GameSprite.spriteName = "result_star_1";
			}
			break;
		case ClearTarget.ClearALL:
			star1num.text = clearMath.ToString ();
			star1NumMax.text = blockManager.clearMathMax.ToString ();
			if (blockManager.clearMathMax <= clearMath)
			{
				star1GameSprite.spriteName = "result_star_1";
			}
			break;
		case ClearTarget.Zanki:

			star1num.text = star1Num.ToString ();
			star1NumMax.enabled = false;
			break;
		}

		switch (star2Target)
		{
		case ClearTarget.Bingo:
			star2num.text = score.currentValue.ToString ();
			star2NumMax.text = star2Num.ToString ();
			if (star2Num <= score.currentValue)
			{
				star2GameSprite.spriteName = "result_star_1";
			}
			break;
		case ClearTarget.Clear:
			star2num.text = clearMath.ToString ();
			star2NumMax.text = star2Num.ToString ();
			if (star2Num <= clearMath)
			{
				star2GameSprite.spriteName = "result_star_1";
			}
			break;
		case ClearTarget.ClearALL:
			star2num.text = clearMath.ToString ();
			star2NumMax.text = blockManager.clearMathMax.ToString ();
			if (blockManager.clearMathMax <= clearMath)
			{
				star2GameSprite.spriteName = "result_star_1";
			}
			break;
		case ClearTarget.Zanki:
			star2num.text = star2Num.ToString ();

			star2NumMax.enabled = false;
			break;
		}

		switch (star3Target)
		{
		case ClearTarget.Bingo:
			star3num.text = score.currentValue.ToString ();
			star3NumMax.text = star3Num.ToString ();
			if (star3Num <= score.currentValue)
			{
				star3GameSprite.spriteName = "result_star_1";
			}
			break;
		case ClearTarget.Clear:
			star3num.text = clearMath.ToString ();
			star3NumMax.text = star3Num.ToString ();
			if (star3Num <= clearMath)
			{
				star3GameSprite.spriteName = "result_star_1";
			}
			break;
		case ClearTarget.ClearALL:
			star3num.text = clearMath.ToString ();
			star3NumMax.text = blockManager.clearMathMax.ToString ();
			if (blockManager.clearMathMax <= clearMath)
			{
				star3GameSprite.spriteName = "result_star_1";
			}
			break;
		case ClearTarget.Zanki:
			star3num.text = star3Num.ToString ();
			star3NumMax.enabled = false;
			break;
		}
	}

	/// <summary>
	/// Counts the targets met, from 0 to 3, and activates one check sprite per star met. Zanki
	/// passes when the zanki left is at least the star's number. GameChaeck uses the count as
	/// starTotal.
	/// </summary>
	public int CheckStar()
	{
		int num = 0;

		// star1Target
		switch (star1Target)
		{
		case ClearTarget.Bingo:
			if (star1Num <= score.currentValue)
			{
				num++;
				bingoLineCheck.gameObject.SetActive(true);
			}
			break;
		case ClearTarget.Clear:
			if (star1Num <= clearMath)
			{
				num++;
				bingoLineCheck.gameObject.SetActive(true);
			}
			break;
		case ClearTarget.ClearALL:
			if (blockManager.clearMathMax <= clearMath)
			{
				num++;
				bingoLineCheck.gameObject.SetActive(true);
			}
			break;
		case ClearTarget.Zanki:
			if (star1Num <= zanki)
			{
				num++;
				bingoLineCheck.gameObject.SetActive(true);
			}
			break;
		}

		// star2Target
		switch (star2Target)
		{
		case ClearTarget.Bingo:
			if (star2Num <= score.currentValue)
			{
				num++;
				clearBlockCheck.gameObject.SetActive(true);
			}
			break;
		case ClearTarget.Clear:
			if (star2Num <= clearMath)
			{
				clearBlockCheck.gameObject.SetActive(true);
				num++;
			}
			break;
		case ClearTarget.ClearALL:
			if (blockManager.clearMathMax <= clearMath)
			{
				clearBlockCheck.gameObject.SetActive(true);
				num++;
			}
			break;
		case ClearTarget.Zanki:
			if (star2Num <= zanki)
			{
				clearBlockCheck.gameObject.SetActive(true);
				num++;
			}
			break;
		}

		// star3Target
		switch (star3Target)
		{
		case ClearTarget.Bingo:
			if (star3Num <= score.currentValue)
			{
				num++;
				allBlockCheck.gameObject.SetActive(true);
			}
			break;
		case ClearTarget.Clear:
			if (star3Num <= clearMath)
			{
				allBlockCheck.gameObject.SetActive(true);
				num++;
			}
			break;
		case ClearTarget.ClearALL:
			if (blockManager.clearMathMax <= clearMath)
			{
				num++;
				allBlockCheck.gameObject.SetActive(true);
			}
			break;
		case ClearTarget.Zanki:
			if (star3Num <= zanki)
			{
				num++;
				allBlockCheck.gameObject.SetActive(true);
			}
			break;
		}
		return num;
	}
	#endregion

	/// <summary>
	/// Leaving for stage select drops any pending video reward bonus.
	/// </summary>
	public void StageSelect(){
		DiamondShop.VideoRewardBonus = false;
	}
	#region Skill
	private void UpdateSkill()
	{
		// The count badge shows only when the stage count is positive, and the item badge only
		// when the saved stock is positive. With neither, the diamond price badge shows instead.
		if(freeNum + SaveData.instance.data.hammerPoint > 0){
			freeNumobj.SetActive((freeNum>0));
			freediamondNumobj.SetActive(false);
			freeNumLabel.spriteName = "n_num_" + freeNum;

			freeItemNumobj.SetActive((SaveData.instance.data.hammerPoint>0));
			freeItemNumLabel.spriteName = "n_num_" + SaveData.instance.data.hammerPoint;

		}else{
			freeNumobj.SetActive(false);
			freediamondNumobj.SetActive(true);

			freeItemNumobj.SetActive(false);
		}
		// One shared timer drives the blink of every active skill button, so all active buttons
		// blink together.
		if (freeSkillFlag || searchSkillFlag || timeSkillFlag)
		{
			buttonAnimationTimer += Time.deltaTime;
			if (buttonAnimationTimer >= 0.4f)
			{
				buttonAnimationTimer = 0f;
			}
		}
		if (freeSkillFlag)
		{
			if (buttonAnimationTimer < 0.2f)
			{
				freeSprite.spriteName = "skill_1_on";
			}
			else if (buttonAnimationTimer < 0.4f)
			{
				freeSprite.spriteName = "skill_1_light";
			}
		}
		else
		{
			freeSprite.spriteName = "skill_1_on";
		}
		if(searchNum + SaveData.instance.data.rainbowPoint > 0){
			searchNumobj.SetActive((searchNum>0));
			searchdiamondNumobj.SetActive(false);
			searchNumLabel.spriteName = "n_num_" + searchNum;

			searchItemNumobj.SetActive((SaveData.instance.data.rainbowPoint>0));
			searchItemNumLabel.spriteName = "n_num_" + SaveData.instance.data.rainbowPoint;
		}else{
			searchNumobj.SetActive(false);
			searchdiamondNumobj.SetActive(true);

			searchItemNumobj.SetActive(false);
		}
		if (searchSkillFlag)
		{
			// On stage 1 with no saved stages the search button stays steady instead of blinking.
			if (stageNo != 1 || SaveData.instance.data.stageStars.Count != 0)
			{
				if (buttonAnimationTimer < 0.2f)
				{
					searchSprite.spriteName = "skill_3_on";
				}
				else if (buttonAnimationTimer < 0.4f)
				{
					searchSprite.spriteName = "skill_3_light";
				}
			}
			else
			{
				searchSprite.spriteName = "skill_3_on";
			}
		}
		else
		{
			searchSprite.spriteName = "skill_3_on";
		}
		if(timeNum + SaveData.instance.data.bombPoint > 0){
			timeNumobj.SetActive((timeNum>0));
			timediamondNumobj.SetActive(false);
			timeNumLabel.spriteName = "n_num_" + timeNum;

			timeItemNumobj.SetActive((SaveData.instance.data.bombPoint>0));
			timeItemNumLabel.spriteName = "n_num_" + SaveData.instance.data.bombPoint;
		}else{			
			timediamondNumobj.SetActive(true);
			timeNumobj.SetActive(false);

			timeItemNumobj.SetActive(false);
		}
		if (timeSkillFlag)
		{
			if (buttonAnimationTimer < 0.2f)
			{
				timeSprite.spriteName = "skill_2_on";
			}
			else if (buttonAnimationTimer < 0.4f)
			{
				timeSprite.spriteName = "skill_2_light";
			}
		}
		else
		{
			timeSprite.spriteName = "skill_2_on";
		}
	}

	/// <summary>
	/// Gauge fill speed per frame: 1/30 during the tutorial and 1/120 otherwise. A full skill
	/// therefore takes 30 or 120 frames, so it depends on the frame rate.
	/// </summary>
	public void InitSkillGauge(){
		if(blockManager.TutorialFlg){			
			ratioSpeed = 1f / 30f;
		}else{
			ratioSpeed = 1f / 120f;
		}

	}

	/// <summary>
	/// In the tutorial every addition is fixed at 0.34, so three calls make 1.02 and grant one
	/// skill.
	/// </summary>
	public void SkillGaugeAdd(float num){
		if(blockManager.TutorialFlg){
			ratioPlus += 0.34f;
		}else{	
			ratioPlus += num;
		}
	}

	private void UpdateSkillGauge(){
		// Moves ratio toward ratioPlus. Crossing 1 wraps both values down by 1 and grants a skill,
		// and ratio is then clamped so the values end up exactly equal and the movement stops.
		// Example: a target of 1.3 fills, grants one skill, and then fills to 0.3.
		if (ratio != ratioPlus)
		{
			ratio += ratioSpeed;

			if(ratio >= 1f)
			{
				ratio -= 1;
				ratioPlus -= 1;
				AddSkill();
			}
			if(ratio >= ratioPlus){
				ratio = ratioPlus;
			}
			skillGauge.fillAmount = ratio;
		}
	}
	private void AddSkill()
	{
		if(blockManager.TutorialFlg){
			// Tutorial grants follow the order free, search, time; after three grants no further
			// case matches.
			switch(tutorialSkillCount){
			case 0:freeNum++;break;
			case 1:searchNum++;break;
			case 2:timeNum++;break;
			}
			tutorialSkillCount++;
		}else{
			// Range(0,3) with int arguments returns 0, 1 or 2, so each skill has an equal chance.
			switch (UnityEngine.Random.Range(0, 3))
			{
			case 0:
				freeNum++;

				break;
			case 1:
				searchNum++;
				break;
			case 2:
				timeNum++;
				break;
			}
		}
	}
		
	public void BuySkill()
	{
		// Used by the buy window's confirm action.
		switch(buyMode){
		case 1:BuyFreeSkill();break;
		case 2:BuySearchSkill();break;
		case 3:BuyTimeSkill();break;
		}
	}
		
	public void FreeSkill()
	{
		// Does nothing while the skill is already active. Otherwise it uses the stage count first
		// and the saved hammerPoint stock second. During the tutorial neither the stock nor the
		// purchase path is used.
		if(freeSkillFlag){
			return;
		}
		if (freeNum > 0)
		{
			freeNum--;
			freeSkillFlag = true;
			blockManager.TutorialNext();
		}
		else if( SaveData.instance.data.hammerPoint > 0 )
		{
			if(!blockManager.TutorialFlg){
				SaveData.instance.data.hammerPoint -= 1;
				freeSkillFlag = true;				
				return;
			}
		}else{
			// With nothing to spend, play pauses in Stop and the buy window opens for the free
			// skill.
			if(!blockManager.TutorialFlg){				
				gameMode = GameMode.Stop;				
				buyMode = 1;
				buyTitle.text = MainManager.instance.GetLanguageIsJapanese(false) ? "Free Item":"Free Item";
				buyDescription.text = "x"+freePrice;
				buyItemWindow.Open();
			}
		}
	}
	/// <summary>
	/// Charges diamonds, reports the before and after balances, then adds one to the count and
	/// calls FreeSkill, which spends it at once and starts the skill. Without enough diamonds it
	/// opens the diamond window.
	/// </summary>
	private void BuyFreeSkill(){
		if (SaveData.instance.data.diamondPoint >= freePrice)
		{
			SaveData.instance.data.diamondPoint -= freePrice;
			// Analytics
			BuyDiamondWindow.SendUserItemsData(11,0,WorldManager.GetStageNumberAsServer(),0,1,0,freePrice,SaveData.instance.data.diamondPoint,SaveData.instance.data.diamondPoint + freePrice);

			freeNum++;
			FreeSkill();
			buyItemWindow.Close();
		}
		else
		{
			diamondWindow.Open();
		}
	}
	public void SearchSkill()
	{
		// Works like FreeSkill, but draws on rainbowPoint and also sets searchSkilCount to 3. It
		// does not advance the tutorial.
		if(searchSkillFlag){
			return;
		}
		if (searchNum > 0)
		{
			searchNum--;
			searchSkillFlag = true;
			searchSkilCount = 3;
		}
		else if( SaveData.instance.data.rainbowPoint > 0 )
		{
			if(!blockManager.TutorialFlg){
				SaveData.instance.data.rainbowPoint -= 1;
				searchSkillFlag = true;
				searchSkilCount = 3;
				return;
			}
		}else{
			if(!blockManager.TutorialFlg){			
				gameMode = GameMode.Stop;			
				buyMode = 2;
				buyTitle.text = MainManager.instance.GetLanguageIsJapanese(false) ? "Search Item" : "Search Item";
				buyDescription.text = "x"+searchPrice;
				buyItemWindow.Open();
			}
		}
	}
	/// <summary>
	/// Same purchase flow as BuyFreeSkill, at searchPrice.
	/// </summary>
	private void BuySearchSkill(){
		if (SaveData.instance.data.diamondPoint >= searchPrice)
		{
			SaveData.instance.data.diamondPoint -= searchPrice;
			// Analytics 
			BuyDiamondWindow.SendUserItemsData(12,0,WorldManager.GetStageNumberAsServer(),0,1,0,searchPrice,SaveData.instance.data.diamondPoint,SaveData.instance.data.diamondPoint + searchPrice);
			
			searchNum++;
			SearchSkill();
			buyItemWindow.Close();
		}
		else
		{
			diamondWindow.Open();
		}

	}
	public void TimeSkill()
	{
		// Works like FreeSkill but draws on bombPoint.
		if(timeSkillFlag){
			return;
		}
		if (timeNum > 0)
		{
			timeNum--;
			timeSkillFlag = true;
			blockManager.TutorialNext();
		}
		else if( SaveData.instance.data.bombPoint > 0 )
		{
			if(!blockManager.TutorialFlg){
				SaveData.instance.data.bombPoint -= 1;
				timeSkillFlag = true;
				return;
			}
		}else{
			if(!blockManager.TutorialFlg){
				gameMode = GameMode.Stop;
				buyMode = 3;
				buyTitle.text = MainManager.instance.GetLanguageIsJapanese(false) ? "Timer Item" : "Timer Item";
				buyDescription.text = "x"+timePrice;
				buyItemWindow.Open();
			}
		}
	}
	/// <summary>
	/// Same purchase flow as BuyFreeSkill, at timePrice.
	/// </summary>
	private void BuyTimeSkill(){
		if (SaveData.instance.data.diamondPoint >= timePrice)
		{
			SaveData.instance.data.diamondPoint -= timePrice;
			// Analytics 
			BuyDiamondWindow.SendUserItemsData(14,0,WorldManager.GetStageNumberAsServer(),0,1,0,timePrice,SaveData.instance.data.diamondPoint,SaveData.instance.data.diamondPoint + timePrice);
			
			timeNum++;
			TimeSkill();
			buyItemWindow.Close();
		}
		else
		{
			diamondWindow.Open();
		}
	}
	#endregion

	/// <summary>
	/// Loads stage select once. Normal stages reopen the ready window there. After a first clear
	/// the next-stage motion is queued instead, and daily missions just return.
	/// </summary>
	private void Retry(){
		if(retryFlag){
			return;
		}
		retryFlag = true;
		if (dailyMission)
		{
			//背景シーン―＞ SceneManagerに統一
			SceneManager2.instance.Load("StageSelect000");
		}
		else if (firstClearFlag)
		{
			firstClearFlag = false;
			StageMapManager.SetNextStageMotion();

			//背景シーン―＞ SceneManagerに統一
			SceneManager2.instance.Load("StageSelect000");
		}
		else
		{
			StageSelectManager.ReadyWindowStartOpen = true;
			//背景シーン―＞ SceneManagerに統一
			SceneManager2.instance.Load("StageSelect000");
		}
	}

	/// <summary>
	/// Replaying the same stage requires a chancePoint; Awake in the reloaded scene will charge it.
	/// Without one, the life purchase window opens.
	/// </summary>
	private void RetrySameStage(){
		if(retryFlag){
			return;
		}
		if (SaveData.instance.data.chancePoint > 0)
		{
			retryFlag = true;
			WorldManager.SetStageNumber(stageNo);
			stageVIPFlag = SaveData.instance.data.vip_id;
			DoubleSheat = false;
			//背景シーン―＞ SceneManagerに統一

			SceneManager2.instance.Load ("NewStage");
		}
		else
		{
			lifeBuyButton.OpenBuyWindow();
		}
	}

	/// <summary>
	/// Takes the bet from SaveData2 points, adds it to the static totalBet and starts play; a bet
	/// of 0 or less does nothing.
	/// </summary>
	private void Play()
	{

		if (bet > 0)
		{
			SaveData2.instance.data.point -= bet;
			totalBet += bet;
			gameMode = GameMode.Ready;
		}
	}

	/// <summary>
	/// No stars means GameOver; one or more means Clear.
	/// </summary>
	public void GameChaeck()
	{
		starTotal = CheckStar ();
		if (starTotal > 0) {
			gameMode = GameMode.Clear;
		} else {
			gameMode = GameMode.GameOver;	
		}
	}

	/// <summary>
	/// Sets the gauge target just below full for a tutorial step.
	/// </summary>
	public void TutorialSkill1(){
		ratioPlus = 0.99f;
	}
	/// <summary>
	/// Unwraps the gauge by one whole unit and grants a free skill directly.
	/// </summary>
	public void TutorialSkill2(){
		ratio -= 1;
		ratioPlus -= 1;
		freeNum++;
		skillGauge.fillAmount = ratio;
	}

	/// <summary>
	/// Marks the daily mission as retried before reloading, which changes the retry buttons
	/// GameOver shows next time.
	/// </summary>
	public void DailyMissionRetry(){
		dailyMissionRetry = true;
		SceneManager2.instance.Load ("NewStage");
	}

	/// <summary>
	/// Saves three stars for the current stage. When SaveStarData reports a first clear, it records
	/// the skip and adds a chancePoint before returning to stage select.
	/// </summary>
	public void TutorialSkip(){

		int currentStageNumber = WorldManager.GetStageNumber();
		SaveStarData(currentStageNumber, 3);
		if (firstClearFlag)
		{
			SaveData.instance.data.tutorialSkip = 1;
			SaveData.instance.data.chancePoint += 1;
			firstClearFlag = false;
			StageMapManager.SetNextStageMotion();
		}
		//背景シーン―＞ SceneManagerに統一
		SceneManager2.instance.Load ("StageSelect000");
	}

	public void SendGroupRank(){
		MainManager.instance.UpdateUserProfile();
		int starNum = 0;
		string starData = string.Empty;
		// ハードステージのスターの数のカウント
		for(int i=0,max=SaveData.instance.stageStarsData.difficult.Count;i<max;++i){
			// Sums the difficult stars and concatenates their digits. Example: [3,2,0] gives a
			// star total of 5 and star_data "320". difficult2 is concatenated the same way into
			// star_data2.
			starNum += SaveData.instance.stageStarsData.difficult[i];
			starData += SaveData.instance.stageStarsData.difficult[i];
		}

		
		string starData2 = string.Empty;
		for(int i=0,max=SaveData.instance.stageStarsData.difficult2.Count;i<max;++i){
			starData2 += SaveData.instance.stageStarsData.difficult2[i];
		}
		ObveZa.MonoBehaviour.WWW.Json.JsonOperation joInsert = JsonManager.Create("https://game-api.example/user/UpdateHardStar", new string[]{
			"device_id",Global.deviceId,
			"star",starNum.ToString(),
			"star_data",starData,
			"star_data2",starData2,
			"app_ver","2"
		});
		joInsert.Start ();
		// The group update is sent only for stages after 6; stage 6 marks the player as a new
		// group user instead.
		if(stageNo>6){
			ObveZa.MonoBehaviour.WWW.Json.JsonOperation joGroupInsert = JsonManager.Create("https://game-api.example/group/UpdateUserData",new string[]{
				"device_id",Global.deviceId,
				"current_stage",SaveData.instance.data.stageStars.Count.ToString(),
				"current_hard_stage",SaveData.instance.stageStarsData.difficult.Count.ToString()
			});
			joGroupInsert.Start ();
		}else if(stageNo==6){
			GroupManager.newUser = 1;
		}
			
	}
	#region 初回撃破特典
	/// <summary>
	/// Opens the reward window only if GameClear granted a reward this run.
	/// </summary>
	public void FirstRivalOpen(){
		if(firstRivalOpenFlag){
			firstRivalWindow.Open();
		}
	}
	#endregion
}
