/*
 * Runs one battle-mode bingo round: a countdown, simulated rival cards racing toward a shared
 * bingo quota, skill items charged by a gauge or bought with diamonds, then payout, result window
 * and an optional interstitial ad. Update calls UpdateGame, UpdateSkill and UpdateSkillGauge each
 * frame. UpdateGame drives the static gameMode state machine, and the UI windows switch modes
 * through the public methods. The results chain runs Result, then GameResult, then GameChaeck,
 * which sets Clear, then GameClear. Flags let each step run only once. When the level-up and star
 * animations finish, CloseLevelUpAnime runs ShowAd, which ends in AllEnd.
 */
using ObveZa.MonoBehaviour.WWW.Json;
using System;
using System.Collections.Generic;
using Cross.Android.Ad;
using UnityEngine;


public class BattleModeManager : MonoBehaviour
{
	public UILabel resultBingoLineLabel;

	/// <summary>
	/// Phases of the battle state machine that UpdateGame switches on. Init, Clear-related Title
	/// and Maching are set by other methods, and only the cases handled in UpdateGame do any
	/// per-frame work.
	/// </summary>
	public enum GameMode : int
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
	/// Static, so it outlives this scene; StageBack reads it and clears it before returning to the
	/// map.
	/// </summary>
	private static bool firstClearFlag;
	/// <summary>
	/// Static and shared by every instance; Awake resets it to Title because a value left over from
	/// an earlier battle would otherwise carry into this one.
	/// </summary>
	public static BattleModeManager.GameMode gameMode = BattleModeManager.GameMode.Title;

	private float curve;	//カーブ
	private bool gameresult;

	private bool gameOverFlg;

	public AudioSource clear;	//クリア時効果音
	public AudioSource continu;	//コンティニュー時効果音
	public AudioSource gameOver;	//ゲームオーバー時効果音
	public AudioSource result;	//リザルト時効果音
	public AudioSource count3;
	public AudioSource count2;
	public AudioSource count1;
	public AudioSource countGo;
	public GameObject backGround;	//背景
	public UISprite filter;
	public LevelUpManager levelUpManager;
	public LevelMeter levelMeter;

	public UISprite text;
	public bool colerEraizer;
	public bool deleteOne;

	public MessageWindow messageWindow;
	public int addNum;
	public int point;
	public int maxball;
	public int zanki;
	/// <summary>
	/// Remaining-ball count shown as two digits through lastNum10/lastNum1 every frame, e.g. 27
	/// gives sprites n_num_2 and n_num_7.
	/// </summary>
	public int clearBingoLine;

	public int addball;
	public int drawball;
	/// <summary>
	/// Rolled in InitGame: rival players, their cards, and the number of bingos that ends the
	/// round.
	/// </summary>
	public int totalPepole;
	public int totalBingoCard;
	public int totalBingoNumber;
	/// <summary>
	/// Bingos reached so far by the simulated rival cards; the round ends once it reaches
	/// totalBingoNumber.
	/// </summary>
	public int currentBingoNumber;


	public GameObject last;
	private float speed = 10f;
	public MessageWindow bingoLogo;
	public AudioSource Bingo;

	public UISprite lastNum1;
	public UISprite lastNum10;
	public UISprite maxNum1;
	public UISprite maxNum10;
	public BattleBlockManager blockManager;
	public UILabel stageLabel;
	private List<Tbl_Stage> listStage;
	public ResultWindow resultWindow;

	public List<Enemy> enemyList = new List<Enemy>();

	public string colerEraizerKey = "colerEraizerNum";
	public string deleteOneKey = "DeleteOneNum";
	/// <summary>
	/// Last gameMode value UpdateGame saw; a mismatch means the mode changed this frame, and the
	/// switch is skipped until the next frame.
	/// </summary>
	private BattleModeManager.GameMode initMode = BattleModeManager.GameMode.Title;
	public int bet = 50;
	public List<CallMethod> clearCallMethodList = new List<CallMethod>();
	public List<GameObject> resultEndButtonList = new List<GameObject>();

	private int stageNo;
	public static int beforScore;
	/// <summary>
	/// Static fields keep their values across scene loads, unlike the instance fields.
	/// </summary>
	public static int count;
	public static int totalBet;
	private float playTime;
	//フィーバーの突入関連
	public int restTouchTotal = 0;
	private float restTouchValue;
	public TextMesh stageNumberText;
	
	private float countdownTimer;
	public UISprite countdownSprite;
	public MessageWindow countDownWindow;
	public MessageWindow machingWindow;
	/// <summary>
	/// Countdown step counter from 0 to 4; each step plays its sound once and then advances, so no
	/// sound repeats while the timer stays in a band.
	/// </summary>
	public int countDown = 0;
	public MessageWindow diamondWindow;

	private int continueCount;
	public MessageWindow missWindow;
	public Score score;
	public UISprite num1;
	public UISprite num10;

	[HideInInspector]
	public bool resultFlag;

	public int prevStarTotal;
	private int starTotal;

	private bool gameendFlag;
	private bool retryFlag;

	public BuyDiamondButton lifeBuyButton;

	//リザルトで使う変数
	public UISprite resultBingoCard1;
	public UISprite resultBingoCard2;
	public UISprite resultBingoCard3;
	public UISprite resultBingoCard4;
	public UILabel getCoinLabel;
	private int getcoin;

	public int bingoNum;
	public int missNum;

	//スキル
	public UISprite skillGauge;

	public GameObject freeNumobj;		//フリースキル数字オブジェクト
	public GameObject searchNumobj;		//サーチスキル数字オブジェクト
	public GameObject timeNumobj;		//タイムスキル数字オブジェクト

	public UISprite freeNumLabel;		//フリースキル数字
	public UISprite searchNumLabel;		//サーチスキル数字
	public UISprite timeNumLabel;		//タイムスキル数字

	public GameObject freediamondNumobj;
	public GameObject searchdiamondNumobj;
	public GameObject timediamondNumobj;

	/// <summary>
	/// Per-skill stock. A positive count shows the number object, and zero shows the diamond-price
	/// object instead.
	/// </summary>
	private int freeNum = 0;			//フリースキル所有数
	private int searchNum = 0;			//サーチスキル所有数
	private int timeNum = 0;			//タイムスキル所有数


	private const int skillMax = 100;	//スキル最大数
	private const int skillAdd = 10;	//スキル増加

	public UISprite freeSprite;			//フリースキルのスプライト
	public UISprite searchSprite;		//サーチスキルのスプライト
	public UISprite timeSprite;			//タイムスキルのスプライト

	/// <summary>
	/// One shared timer, so every active skill button blinks in step with the others.
	/// </summary>
	private float buttonAnimationTimer;	//アニメーション用タイマー

	/// <summary>
	/// ratio is the displayed gauge fill and ratioPlus the target it climbs toward; both lose 1
	/// each time a full gauge pays out a skill.
	/// </summary>
	private float ratio;
	private float ratioPlus;
	private float ratioSpeed;			//スキルゲージの上昇スピード
	private const int RatioFrame = 45;	//ゲージの上昇間隔(fps単位)


	public bool freeSkillFlag;			//フリースキル発動フラグ
	public bool searchSkillFlag;		//サーチスキル発動フラグ
	public int searchSkilCount;			//サーチにあたった回数
	public bool timeSkillFlag;			//タイムスキル発動フラグ

	public const int freePrice = 7;		//フリースキル単価
	public const int searchPrice = 5;	//サーチスキル単価
	public const int timePrice = 3;		//タイムスキル単価

	/// <summary>
	/// Set to 1, 2 or 3 by FreeSkill, SearchSkill or TimeSkill before the buy window opens, so
	/// BuySkill knows which purchase to run.
	/// </summary>
	public int buyMode;					//購入するアイテム
	public UILabel buyTitle;			//購入するアイテムの名前の文字
	public UILabel buyDescription;		//購入するアイテムの金額の文字

	public MessageWindow buyItemWindow;	//購入ウィンドウ

	public MessageWindow continueWindow;

	public StarManager starManager;

	/// <summary>
	/// endFlag is set by CloseLevelUpAnime and gates LastStageCheck.
	/// </summary>
	bool newCat;
	bool endFlag;

	public MessageWindow lastStageClearWindow;

	[SerializeField]
	Cross.Android.Ad.AdController adResultInterstitial;

	/// <summary>
	/// Copied from DiamondShop.AdDispStage in InitAd; ShowAd compares the cleared-stage count
	/// against this copy.
	/// </summary>
	private int adDispStage;

	public List<GameObject> adIconRewardTopList;
	public List<GameObject> adIconRewardDownList;

	// Use this for initialization
	void Awake()
	{
		//最初のバナー広告を削除
		if( BannerObject.bannerviewCount>0 )
		{
			// The counter is lowered together with the Close call, so only a banner the count says
			// is open gets closed.
			BannerObject.bannerviewCount--;
			BannerObject.controller.Close();
		}

		gameMode = GameMode.Title;

		// The order matters: InitGame builds enemyList and the header digits before the first
		// Update reads them.
		InitAnalytics();
		InitSkillGauge();
		InitGame();
		
		InitAd();

		// A one-shot flag: when it is 1, a user-action record is sent as alternating key/value
		// strings, then the flag is cleared so the record goes out only once.
		if (PlayerPrefs.GetInt("DailyPlayToBattle", 0) == 1)
		{
			var list = new List<string>();
			list.Add("device_id");
			list.Add(Global.deviceId);
			list.Add("action_category");
			list.Add("402");

			var json = JsonManager.Create("https://game-api.example/history/insertUserAction_2", list.ToArray());
			json.Start();

			PlayerPrefs.SetInt("DailyPlayToBattle", 0);
		}
	}

	void Start()
	{
		// Logs the screen and counts the battle and its card count into save data once per scene
		// start.
		MainManager.instance.AnalyticsLogScreen("Battle");

		SaveData.instance.data.my_BattleNum++;
		SaveData.instance.data.my_BattleCardNum += BattleBlockManager.BingoCardNum;

		stageNo = WorldManager.GetStageNumber();

		stageLabel.text = "Result";

		MainManager.instance.SetBGM(MainManager.BgmType.BgmNewGame);

        // Uses the same threshold as InitAd and ShowAd, so the interstitial is loaded only when it
        // will be shown later. For example, with AdDispStage 10 the player needs at least 9 star
        // entries.
        if ( SaveData.instance.data.stageStars.Count >= DiamondShop.AdDispStage-1 )
        {
			adResultInterstitial.Load();
		}
	}

	void Update()
	{
		// Order per frame: play time, round simulation and state machine, then skill buttons and
		// gauge, then the remaining-ball digits.
		this.UpdateTimer();

		UpdateGame();

		UpdateSkill();
		UpdateSkillGauge();

		lastNum10.spriteName = "n_num_" + zanki / 10;
		lastNum1.spriteName = "n_num_" + zanki % 10;
	}

	#region UpdateTimer プレイ時間を積算する。単位は秒
	/// <summary>
	/// UpdateTimer プレイ時間を積算する。単位は秒
	/// </summary>
	private void UpdateTimer()
	{
		// Updateの呼び出し間隔には差があるため、倍率をかける
		playTime += UnityEngine.Time.deltaTime;
	}
	#endregion

	#region restTouch フィーバーカウント /// <summary>
	/// restTouch フィーバーカウント
	/// </summary>
	public float restTouch
	{
		get
		{
			return restTouchValue;
		}
		set
		{
			restTouchValue = value;
		}
	}
	#endregion

	#region UpdateRestTouch フィーバーカウントの変更が制限を超えた場合の処理を行う。/// <summary>
	/// UpdateRestTouch フィーバーカウントの変更が制限を超えた場合の処理を行う。
	/// </summary>
	private void UpdateRestTouch()
	{
	}
	#endregion

	#region RestTouchDecrement フィーバーカウントをデクリメント。
	// フィーバーカウントをデクリメント。
	/// <summary>
	/// RestTouchDecrement フィーバーカウントをデクリメント。
	/// </summary>
	private void RestTouchDecrement()
	{
		// Goes through the restTouch property, which just stores into restTouchValue.
		restTouch--;
	}
	#endregion

	#region 外部解析ツールを初期化
	/// <summary>
	/// 外部解析ツールを初期化
	/// </summary>
	void InitAnalytics()
	{
	}
	#endregion

	#region Game関連処理
	// Game関連処理
	private void InitGame()
	{
		// Random.Range with int arguments excludes the maximum, so there are 40 to 99 people. Each
		// has 2.9 to 3.5 cards, truncated; for example 50 × 3.0 gives 150 cards.
		totalPepole = UnityEngine.Random.Range(40, 100);
		totalBingoCard = (int)(totalPepole * UnityEngine.Random.Range(2.9f, 3.5f));
		// The quota is 20% of all cards, the player's included, truncated; for example, (150 + 4)
		// × 0.2 = 30.8 gives 30 bingos.
		totalBingoNumber = (int)((totalBingoCard + BattleBlockManager.BingoCardNum) * 0.2f);
		for (int i = 0; i < totalBingoCard; i++)
		{
			enemyList.Add(new Enemy());
			// Each rival card gets its own random parameter, scaled by 0.1 from the shop's min/max
			// settings, so the cards finish at different times.
			enemyList[i].Init(UnityEngine.Random.Range(DiamondShop.BingoSecondMIN * 0.1f, DiamondShop.BingoSecondMAX * 0.1f));
		}

		blockManager.headerManager.peopleNum10.spriteName = "n_num_" + totalPepole / 10;
		blockManager.headerManager.peopleNum1.spriteName = "n_num_" + totalPepole % 10;
		// The card total can reach 346 (99 × 3.5), so it needs three digits, while people fit in
		// two.
		blockManager.headerManager.bingoCard100.spriteName = "n_num_" + totalBingoCard / 100;
		blockManager.headerManager.bingoCard10.spriteName = "n_num_" + (totalBingoCard % 100) / 10;
		blockManager.headerManager.bingoCard1.spriteName = "n_num_" + totalBingoCard % 10;
		blockManager.headerManager.peopleNum10.spriteName = "n_num_" + totalPepole / 10;
		blockManager.headerManager.peopleNum1.spriteName = "n_num_" + totalPepole % 10;
	}
	/// <summary>
	/// UpdateGame Game関連処理
	/// </summary>
	public void UpdateGame()
	{
		// Shows the bingos still left in two digits; for example, quota 30 with 12 reached shows 1
		// and 8. Once nothing is left, only the ones digit is set to 0.
		if (totalBingoNumber - currentBingoNumber > 0)
		{
			blockManager.headerManager.bingoleftNum10.spriteName = "n_num_" + (totalBingoNumber - currentBingoNumber) / 10;
			blockManager.headerManager.bingoleftNum1.spriteName = "n_num_" + (totalBingoNumber - currentBingoNumber) % 10;
		}
		else
		{
			blockManager.headerManager.bingoleftNum1.spriteName = "n_num_" + 0;
		}

		float deltaTime = UnityEngine.Time.deltaTime;
		// Every rival card advances each frame in every mode, so rivals keep scoring during the
		// countdown, Stop and Miss too.
		for (int i = 0; i < totalBingoCard; i++)
		{
			//ビンゴ本数更新
			if (enemyList[i].Update(deltaTime))
			{
				currentBingoNumber++;
			}
		}

		// A new mode is first only recorded in initMode, and its case runs from the following
		// frame on.
		if (initMode == gameMode)
		{
			switch (gameMode)
			{
				case GameMode.Title:
					countDownWindow.Open();
					// Bands by elapsed seconds: up to 1s shows 3, up to 2s shows 2, up to 3s shows
					// 1, and after that Go closes the window. At 1.5s, for example, the sprite is
					// countdown_2, and count2 has played once as countDown moved from 1 to 2.
					countdownTimer += UnityEngine.Time.deltaTime;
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
				case GameMode.Redy:
				case GameMode.Stop:
					// バトルモード終了
					if (currentBingoNumber >= totalBingoNumber)
					{
						gameMode = GameMode.Result;
					}

					bingoLogo.Close();
					break;
				case GameMode.Bingo:
					bingoLogo.Open();

					// アクション演出が終わったら(らしい)
					if (Input.GetMouseButtonUp(0))
					{
						gameMode = GameMode.Redy;
					}

					break;
				case GameMode.End:
					// Below 75 balls the player is offered a continue; at 75 or more the round
					// goes straight to Result.
					if (maxball < 75)
					{
						continueWindow.Open();
					}
					else
					{
						gameMode = GameMode.Result;
					}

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
	
	void Continue()
	{
		// A continue costs 10 diamonds. Without enough diamonds, only the diamond shop window
		// opens and nothing else changes.
		if (SaveData.instance.data.diamondPoint >= 10)
		{
			if (!Block.muteFlag)
			{
				continu.Play();	//コンティニュー効果音
			}

			SaveData.instance.data.diamondPoint -= 10;

			// Adds 5 balls to the maximum, to the remaining count and to the added tally, then
			// refreshes the two-digit maximum display.
			maxball += 5;
			maxNum10.spriteName = "n_num_" + maxball / 10;
			maxNum1.spriteName = "n_num_" + maxball % 10;
			zanki += 5;
			addball += 5;
			resultWindow.InitOpenAnimation();

			continueCount++;
			continueWindow.Close();
			gameMode = GameMode.Redy;
			// Clearing these lets GameClear run its one-time block again after the continued
			// round.
			resultFlag = false;
			gameresult = false;

			// The played-count field and the item category both depend on which event mode is
			// active; the record is sent as alternating key/value strings.
			int stagePlayedNum = (StageData.EventTicketFlag) ? SaveData.instance.data.eventContinueTicket : SaveData.instance.data.continuePoint;
			int itemCategory = (StageData.EventTicketFlag || StageData.EndlessEventFlag || WorldManager.worldMode == WorldManager.Mode.Event1) ? 33 : 3;

			int itemBeforeAmount = 0;

			var json = JsonManager.Create("https://game-api.example/history/insertUserItems", new string[]
			{
				"device_id", Global.deviceId,
				"item_category",itemCategory.ToString(),
				"item_id",1.ToString(),
				"coin_type", WorldManager.GetStageNumberAsServer().ToString(),
				"coin_usage","1",
				"coin_before",itemBeforeAmount.ToString(),
				"coin_after",0.ToString(),
				"user_state01", ((int)restTouch).ToString(),
				"user_state02", (stagePlayedNum+1).ToString(),
				"user_state03", (stagePlayedNum).ToString(),
				"app_ver", "2",
			});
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

	public void CountDownClose()
	{
		gameMode = GameMode.Redy;
		// Moves to Redy and hands control to the block manager once the countdown window closes.
		blockManager.Push();
	}

	public void Miss()
	{
		// Resets the countdown timer while the miss window is shown.
		countdownTimer = 0f;
		gameMode = GameMode.Miss;
		missWindow.Open();
	}

	public void EndMiss()
	{
		gameMode = GameMode.Redy;
	}

	void BingoLine()
	{
		if (num1 != null)
		{
			// Shows the score divided by 25, truncated; for example 300 / 25 = 12 gives
			// result_num2 with the tens digit result_num1 shown and the ones digit moved left, and
			// 175 gives just result_num7.
			if (score.currentValue / 25 >= 10)
			{
				num1.spriteName = "result_num" + (score.currentValue / 25) % 10;

				num1.transform.localPosition = new Vector3(-135, 15, -100F);
				num10.spriteName = "result_num" + (score.currentValue / 25 / 10).ToString();
				num10.enabled = true;
			}
			else
			{
				num1.spriteName = "result_num" +  (score.currentValue / 25).ToString();
			}
		}
	}

	void GameClear()
	{
		// resultFlag makes the body run once per result; Continue clears it to allow another run.
		if (!resultFlag)
		{
			last.SetActive(false);
			resultWindow.rankingSendFlag = false;

			//json通信用にリファクタリング
			var list = new List<string>();
			list.Add("device_id");
			list.Add(Global.deviceId);
			list.Add("action_category");
			// The action category depends on the block manager's debug flag, and the record
			// carries the card count, coins won, whole seconds played, bingo count and coins paid.
			list.Add(blockManager.debugflag ? "11" : "12" );
			list.Add("action_state01");
			list.Add(BattleBlockManager.BingoCardNum.ToString());	//カード数
			list.Add("action_state02");
			list.Add(getcoin.ToString());							//獲得コイン
			list.Add("action_state03");
			list.Add(((int)playTime).ToString());					//プレイ時間
			list.Add("user_state01");
			list.Add(bingoNum.ToString());							//ビンゴ本数
			list.Add("user_state02");
			// Coins paid are the card count times the per-card price.
			list.Add((BattleBlockManager.BingoCardNum * DiamondShop.BingoCardPrice).ToString());//支払いコイン 
			list.Add("app_ver");
			list.Add("2");

			var json = JsonManager.Create("https://game-api.example/history/insertUserAction_2",list.ToArray());
			json.Start();
			
			// Score update carrying coins won as the main score and the bingo count as the second
			// score.
			var json2 = JsonManager.Create("https://game-api.example/battle/updateUserScore2",new string[]
			{
				"device_id",Global.deviceId,
				"category_id","3",
				"user_score",getcoin.ToString(),
				"user_score2", bingoNum.ToString(),
			});
			json2.Start();
			SaveData.instance.loginStrokeNum += getcoin;
			SaveData.instance.loginEatNum += BattleBlockManager.BingoCardNum * DiamondShop.BingoCardPrice;


			for ( int i = 0; i < clearCallMethodList.Count; i++ )
			{
				// Invokes every registered clear callback in list order before the result window
				// opens.
				clearCallMethodList[i].Send();
			}


			// The window's GameObject is activated before Open is called on it.
			if ( !resultWindow.gameObject.activeSelf )
			{
				resultWindow.gameObject.SetActive(true);
			}


			if ( !resultWindow.gameObject.activeSelf )
			{
				resultWindow.gameObject.SetActive(true);
			}


			resultWindow.Open();

			resultFlag = true;
			gameresult = true;


			// Counts the finished battle in save data.
			SaveData.instance.data.battleNum++;
			MainManager.instance.OpenInformationDialog(4);
		}
	}

	public void GameResult()
	{
		// gameendFlag lets GameChaeck, and with it the coin payout, run at most once even though
		// Result keeps calling this every frame until the mode changes.
		if (gameendFlag)
		{
			return;
		}

		gameendFlag = true;

		//新仕様のコイン表示を行う
		GameChaeck();
	}

	/// <summary>
	/// retryFlag blocks a second scene load from repeated taps.
	/// </summary>
	void Retry()
	{
		if (retryFlag)
		{
			return;
		}
		retryFlag = true;
		StageSelectManager.BattleWindowOpen = true;
		SceneManager2.instance.Load("StageSelect000");
	}

	void RetrySameStage()
	{
		if (retryFlag)
			return;

		// Reloading the same stage needs a positive chancePoint; otherwise the life purchase
		// window opens and retryFlag stays clear so the player can try again.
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

	// バトル：残り球数を超えてビンゴできなかった時、ビンゴの判定
	public void GameChaeck()
	{
		// First marks every card the player holds as not-bingo and dims the unused slots out of
		// four; for example, 2 cards dims slots 3 and 4. Counts outside 1 to 4 leave every slot
		// unchanged.
		switch (blockManager.bingoCardList.Count)
		{
			case 1:
				resultBingoCard1.spriteName = "card_notbingo";
				resultBingoCard2.alpha = 0.5f;
				resultBingoCard3.alpha = 0.5f;
				resultBingoCard4.alpha = 0.5f;
				break;
			case 2:
				resultBingoCard1.spriteName = "card_notbingo";
				resultBingoCard2.spriteName = "card_notbingo";
				resultBingoCard3.alpha = 0.5f;
				resultBingoCard4.alpha = 0.5f;
				break;
			case 3:
				resultBingoCard1.spriteName = "card_notbingo";
				resultBingoCard2.spriteName = "card_notbingo";
				resultBingoCard3.spriteName = "card_notbingo";
				resultBingoCard4.alpha = 0.5f;
				break;
			case 4:
				resultBingoCard1.spriteName = "card_notbingo";
				resultBingoCard2.spriteName = "card_notbingo";
				resultBingoCard3.spriteName = "card_notbingo";
				resultBingoCard4.spriteName = "card_notbingo";
				break;
		}

		// Then each card with bingoFlag set switches to the bingo sprite and adds the coins for
		// its finishing rank. Only indices 0 to 3 have slots.
		for (int i = 0; i < blockManager.bingoCardList.Count; i++)
		{
			if (blockManager.bingoCardList[i].bingoFlag)
			{
				switch (i)
				{
					case 0:

						resultBingoCard1.spriteName = "card_bingo";
						getcoin += GetCoinNum(blockManager.bingoCardList[i].ranking);
						break;
					case 1:
						resultBingoCard2.spriteName = "card_bingo";
						getcoin += GetCoinNum(blockManager.bingoCardList[i].ranking);
						break;
					case 2:
						resultBingoCard3.spriteName = "card_bingo";
						getcoin += GetCoinNum(blockManager.bingoCardList[i].ranking);
						break;
					case 3:
						resultBingoCard4.spriteName = "card_bingo";
						getcoin += GetCoinNum(blockManager.bingoCardList[i].ranking);
						break;

				}
			}
		}

		// The coins are added and saved before the mode moves to Clear, where GameClear reports
		// the same total.
		SaveData.instance.data.coinNum += getcoin;
		SaveData.instance.Save();
		getCoinLabel.text = getcoin.ToString();
		gameMode = GameMode.Clear;
	}

	//ビンゴ本数に応じて得られるトークンを返す
	int GetCoinNum(int rank)
	{
		// Tiers use integer division of the quota. With quota 30, ranks 1 to 5 get tier 1, ranks
		// up to 7 get tier 2, ranks up to 15 get tier 3, and later ranks get tier 4. If quota/4 is
		// 5 or less, tier 2 can never be reached.
		if (rank <= 5)
		{
			return DiamondShop.BattleGetCoin1;
		}
		else if (rank <= totalBingoNumber / 4)
		{
			return DiamondShop.BattleGetCoin2;
		}
		else if (rank <= totalBingoNumber / 2)
		{
			return DiamondShop.BattleGetCoin3;
		}
		return DiamondShop.BattleGetCoin4;
	}

	private void checkEndBingoCard()
	{
		// The round is settled once every player card has either bingoed or missed; for example, 3
		// cards with 2 bingos and 1 miss settles it.
		if ((bingoNum + missNum) >= blockManager.bingoCardList.Count)
		{
			GameResult();
		}
	}

	//ステートのプレイを行う
	void Play()
	{
		// With a zero or negative bet nothing is charged and the mode stays unchanged.
		if (bet > 0)
		{
			SaveData2.instance.data.point -= bet;
			totalBet += bet;
			gameMode = GameMode.Redy;
		}
	}
	#endregion


	#region UpdateSkill スキルの更新処理
	/// <summary>
	/// UpdateSkill スキルの更新処理
	/// </summary>
	void UpdateSkill()
	{
		//フリースキル更新
		if (freeNum > 0)
		{
			freeNumobj.SetActive(true);
			freediamondNumobj.SetActive(false);
			freeNumLabel.spriteName = "n_num_" + freeNum;
		}
		else
		{
			freeNumobj.SetActive(false);
			freediamondNumobj.SetActive(true);
		}

		// The timer cycles 0 to 0.4s only while a skill is active, and it holds its value while
		// none is.
		if (freeSkillFlag || searchSkillFlag || timeSkillFlag)
		{
			buttonAnimationTimer += UnityEngine.Time.deltaTime;
			if (buttonAnimationTimer >= 0.4f)
			{
				buttonAnimationTimer = 0f;
			}
		}

		if (freeSkillFlag)
		{
			// First half of the cycle shows the on sprite, second half the light sprite, so active
			// buttons blink at 2.5 Hz.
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


		//サーチスキル更新
		if (searchNum > 0)
		{
			searchNumobj.SetActive(true);
			searchdiamondNumobj.SetActive(false);
			searchNumLabel.spriteName = "n_num_" + searchNum;
		}
		else
		{
			searchNumobj.SetActive(false);
			searchdiamondNumobj.SetActive(true);
		}

		if (searchSkillFlag)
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

		//タイムスキル更新
		if (timeNum > 0)
		{
			timeNumobj.SetActive(true);
			timediamondNumobj.SetActive(false);
			timeNumLabel.spriteName = "n_num_" + timeNum;
		}
		else
		{
			timediamondNumobj.SetActive(true);
			timeNumobj.SetActive(false);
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
	#endregion

	#region スキルゲージの初期化
	/// <summary>
	/// スキルゲージの初期化
	/// </summary>
	public void InitSkillGauge()
	{
			// The gauge rises by this amount per Update call, so one full unit takes about 120
			// calls.
			ratioSpeed = 0.008333334f;
	}
	#endregion

	#region スキルゲージを指定量増加させる
	/// <summary>
	/// スキルゲージを指定量増加させる
	/// </summary>
	/// <param name="num"><param>
	public void SkillGaugeAdd(float num)
	{
		// Only raises the target; UpdateSkillGauge animates the fill toward it over the following
		// frames.
		ratioPlus += num;
	}
	#endregion

	#region スキルゲージを更新
	/// <summary>
	/// スキルゲージを更新
	/// </summary>
	void UpdateSkillGauge()
	{
		// For example, with ratioPlus 1.5 the fill climbs from 0, and on reaching 1 both values
		// drop by 1 and a skill is granted. It then climbs to 0.5 and is clamped there, which
		// makes the values equal and stops the updates.
		if (ratio != ratioPlus)
		{
			ratio += ratioSpeed;

			if (ratio >= 1)
			{
				//ゲージ増加分の更新
				ratio--;
				ratioPlus--;

				//スキルゲージ回復処理
				AddSkill();
			}

			//増加分のゲージを多く上げすぎないように
			if(ratio >= ratioPlus)
			{
				// Sets ratio exactly equal to ratioPlus, so the inequality check above fails and
				// the gauge stops.
				ratio = ratioPlus;
			}
			skillGauge.fillAmount = ratio;
		}
	}
	#endregion

	#region スキルゲージを増加させる
	/// <summary>
	/// スキルゲージを増加させる
	/// </summary>
	void AddSkill()
	{
		// Integer Range excludes 2, so each payout is an even draw between a free and a search
		// skill; time skills never come from the gauge.
		int num = UnityEngine.Random.Range(0, 2);
		switch (num)
		{
			case 0:
				freeNum++;
				break;
			case 1:
				searchNum++;
				break;
		}
	}
	#endregion


	#region BuySkill アイテムの購入(モードから処理を特定)
	/// <summary>
	/// Dispatches on buyMode; values other than 1, 2 or 3 do nothing.
	/// </summary>
	public void BuySkill()
	{
		switch (buyMode)
		{
			case 1:
				BuyFreeSkill();
				break;

			case 2:
				BuySearchSkill();
				break;

			case 3:
				BuyTimeSkill();
				break;
		}
	}
	#endregion


	#region FreeSkill フリースキルのスキル発動
	/// <summary>
	/// FreeSkill フリースキルのスキル発動
	/// </summary>
	public void FreeSkill()
	{
		//フリースキルが発動していなかったら
		if (freeSkillFlag == false)
		{
			//フリースキルの数字が0以上だったら
			if (freeNum > 0)
			{
				freeNum--;
				freeSkillFlag = true;
			}
			else
			{
				gameMode = GameMode.Stop;
				buyMode = 1;
				buyTitle.text = MainManager.instance.GetLanguageIsJapanese(false) ? "Free Item" : "Free Item";
				buyDescription.text = "x" + freePrice;
				buyItemWindow.Open();
			}

		}
	}

	/// <summary>
	/// アイテム購入のボタンを押した時の処理
	/// </summary>
	void BuyFreeSkill()
	{
		// On purchase the stock is raised by one and FreeSkill is called again, which spends it
		// right away and activates the skill.
		if (SaveData.instance.data.diamondPoint >= freePrice)
		{
			SaveData.instance.data.diamondPoint -= freePrice;

			//json通信用にリファクタリング
			BuyDiamondWindow.SendUserItemsData( 
				11,
				0,
				WorldManager.GetStageNumberAsServer(),
				0,
				1,
				0,
				freePrice,
				SaveData.instance.data.diamondPoint,
				SaveData.instance.data.diamondPoint + freePrice
			);

			freeNum++;
			FreeSkill();
			buyItemWindow.Close();
		}
		else
		{
			diamondWindow.Open();
		}

	}
	#endregion


	#region SearchSkill フリースキルのスキル発動
	/// <summary>
	/// SearchSkill フリースキルのスキル発動
	/// </summary>
	public void SearchSkill()
	{
		//サーチスキルが発動していなかったら
		if (searchSkillFlag == false)
		{
			//サーチスキルの数字が0以上だったら
			if (searchNum > 0)
			{
				searchNum--;
				searchSkillFlag = true;
				// Search activates with a count of 3 in searchSkilCount.
				searchSkilCount = 3;
			}
			else
			{
				gameMode = GameMode.Stop;
				buyMode = 2;
				buyTitle.text = MainManager.instance.GetLanguageIsJapanese(false) ? "Search Item" : "Search Item";
				buyDescription.text = "x" + searchPrice;
				buyItemWindow.Open();
			}


		}
	}
	/// <summary>
	/// アイテム購入のボタンを押した時の処理
	/// </summary>
	void BuySearchSkill()
	{
		// Same flow as BuyFreeSkill: charge 5 diamonds, log, grant and activate at once, close the
		// window; with too few diamonds only the diamond window opens.
		if (SaveData.instance.data.diamondPoint >= searchPrice)
		{
			SaveData.instance.data.diamondPoint -= searchPrice;

			//json通信用にリファクタリング
			BuyDiamondWindow.SendUserItemsData( 
				12,
				0,
				WorldManager.GetStageNumberAsServer(),
				0,
				1,
				0,
				searchPrice,
				SaveData.instance.data.diamondPoint,
				SaveData.instance.data.diamondPoint + searchPrice
			);

			searchNum++;
			SearchSkill();
			buyItemWindow.Close();
		}
		else
		{
			diamondWindow.Open();
		}
	}

	#endregion

	#region TimeSkill タイムスキルのスキル発動
	/// <summary>
	/// TimeSkill タイムスキルのスキル発動
	/// </summary>	
	public void TimeSkill()
	{
		//タイムスキルが発動していなかったら
		if (timeSkillFlag == false)
		{
			//タイムスキルの数字が0以上だったら
			if (timeNum > 0)
			{
				timeNum--;
				timeSkillFlag = true;
			}
			else
			{
				gameMode = GameMode.Stop;
				buyMode = 3;
				buyTitle.text = MainManager.instance.GetLanguageIsJapanese(false) ? "Timer Item" : "Timer Item";
				buyDescription.text = "x" + timePrice;
				buyItemWindow.Open();
			}

		}

	}

	/// <summary>
	/// アイテム購入のボタンを押した時の処理
	/// </summary>
	void BuyTimeSkill()
	{
		// Same flow again at 3 diamonds; buying is the only way this code adds time skills, since
		// AddSkill never grants them.
		if (SaveData.instance.data.diamondPoint >= timePrice)
		{
			SaveData.instance.data.diamondPoint -= timePrice;
			//json通信用にリファクタリング
			BuyDiamondWindow.SendUserItemsData( 
				14,
				0,
				WorldManager.GetStageNumberAsServer(),
				0,
				1,
				0,
				timePrice,
				SaveData.instance.data.diamondPoint,
				SaveData.instance.data.diamondPoint + timePrice
			);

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

	private static bool CheckFirstClear(int stageStarsCount)
	{
		// True when the current stage is the next one after those with star entries; for example,
		// stage 5 with 4 entries.
		return WorldManager.GetStageNumber() - 1 == stageStarsCount;
	}
	#region Mode関連処理

	#region ModeResult ステージの結果を待つ
	/// <summary>
	/// ModeResult ステージの結果を待つ
	/// </summary>
	public void ModeResult()
	{
		// Closing the continue window here declines the continue and goes straight to the Result
		// phase.
		continueWindow.Close();
		gameMode = GameMode.Result;
	}

	private void StageBack()
	{
		// The static first-clear flag triggers the map's next-stage motion once and is cleared
		// before the scene load.
		if (firstClearFlag)
		{
			firstClearFlag = false;
			StageMapManager.SetNextStageMotion();
		}
		StageSelectManager.ReadyWindowStartOpen = false;
		SceneManager2.instance.Load("StageSelect000");
	}
	#endregion

	private void StartLevelUpAnime()
	{
		// Picks what the level meter calls when it finishes: the level-up window's Open if a level
		// was gained, otherwise this object's CloseLevelUpAnime.
		if ( levelUpManager.levelUp )
		{
			levelMeter.callMethod.target = levelUpManager.gameObject;
			levelMeter.callMethod.methodName = "Open";
		}
		else
		{
			levelMeter.callMethod.target = gameObject;
			levelMeter.callMethod.methodName = "CloseLevelUpAnime";
		}

		// Without a new star the tween is skipped and the sequence closes at once.
		if ( starManager.newStarFlag )
		{
			starManager.StartNewStarTween();
		}
		else
		{
			CloseLevelUpAnime();
		}
	}

	private void EndLevelUpAnime()
	{
		// Feeds the meter only the stars gained this play.
		levelMeter.AddHaveStar( starTotal - prevStarTotal );
	}

	private void CloseLevelUpAnime()
	{
		// endFlag must be set before LastStageCheck will act.
		endFlag = true;
		levelUpManager.Finish();
		ShowAd();
	}

	private void LastStageCheck()
	{
		if ( !endFlag )
		{
			return;
		}

		// The message appears only after the final stage of the world in Normal or Difficult mode.
		if ( stageNo == WorldManager.GetStageTotal() )
		{
			if ( WorldManager.worldMode == WorldManager.Mode.Normal || WorldManager.worldMode == WorldManager.Mode.Difficult )
			{
				lastStageClearWindow.text = MainManager.instance.GetLanguageIsJapanese(false) ? "最終ステージをクリアしました。\nステージ追加のアップデートまで\nもうしばらくお待ちください。" : "Last stage is cleared!\nPlease wait until \naddition of more stages.";
				lastStageClearWindow.openFlag = true;
			}
		}
	}

	private int GetPrevStarTotal( int stageNumber, int stageStarsCount )
	{
		// Stages without a star entry yet score 0; otherwise the list is 1-based by stage, e.g.
		// stage 3 reads index 2.
		if ( stageNumber > stageStarsCount )
		{
			return 0;
		}

		return WorldManager.GetStageStars()[stageNumber-1];
	}
	#endregion

	#region リザルトのフッタボタンのオンオフ設定
	void SetResultEndButton( bool dispFlag )
	{
		if ( resultEndButtonList != null )
		{
			for ( int i = 0, iCount = resultEndButtonList.Count; i < iCount; i++ )
			{
				resultEndButtonList[i].SetActive( dispFlag );
			}
		}
	}
	#endregion


	#region 広告の表示部分
	/// <summary>
	/// 広告の表示部
	/// </summary>
	void ShowAd()
	{
		//ステージが基準値に達している場合に表示する
		if ( SaveData.instance.data.stageStars.Count >= adDispStage-1  )
		{
			// AllEnd is passed as the completion callback; below the threshold it is called
			// directly, so the footer buttons are set up either way.
			adResultInterstitial.Show( AllEnd ); 
		}
		else
		{
			AllEnd(false);
		}
	}
	#endregion

	/// <summary>
	/// The bool argument only matches the callback signature and is not read.
	/// </summary>
	void AllEnd(bool dummy)
	{
		Debug.Log("AllEnd");
		SetResultEndButton(true);

		// At 5 points or more, the stage play lock time is reduced by the battle unlock amount.
		if ( point >= 5 )
		{
			//消費コイン数以上支払った場合の処理
			MainManager.instance.DecreaseStagePlayLockTime( DiamondShop.unlockTimeBattle );	//チケット不要にする
		}
	}

	#region Stopボタンを押した時の処理
	private void Stop()
	{
		gameMode = GameMode.Stop;
	}
	#endregion 

	#region メニュー画面からの復帰用メソッド
	//メニュー画面からの復帰
	private void CloseMenu()
	{
		gameMode = GameMode.Redy;
	}
	#endregion 

	#region 広告読み込みに関する部分
	/// <summary>
	/// 広告関連初期設定
	/// </summary>
	void InitAd()
	{
		adDispStage = DiamondShop.AdDispStage;

		if ( SaveData.instance.data.stageStars.Count >= adDispStage-1 )
        {
			SetResultFooterIconAd( adIconRewardTopList, DiamondShop.BattleResultHeaderPercentage, DiamondShop.BattleResultHeaderNum );
		}
	}

	/// <summary>
	/// バトルで使うリザルトのフッター部分のリワードをセットする
	/// </summary>
	void SetResultFooterIconAd( List<GameObject> list, int percentage, int dispNum )
	{
		//乱数と基準点
		if ( UnityEngine.Random.Range(0,100) < percentage )
		{
			for ( int i = 0, iCount = list.Count; i < iCount; i++ )
			{
				if ( list[i] == null )
				{
					continue;
				}

				// Enables the first dispNum slots by index; null slots are skipped but still use
				// up an index, and slots beyond dispNum are left as they are.
				if ( i < dispNum )
				{
					list[i].SetActive(true);
				}
			}
		}
	}
	#endregion

}
