/*
 * Runs one bingo round as a Unity component. On wake it spends a chance point and opens either a
 * low-coin message or the bet window, and Play takes the bet and moves the round to Ready. Each
 * frame, Update advances a play timer, steps the mode switch in UpdateGame, and redraws the
 * remaining balls and the coin labels. When the mode reaches End, GameChaeck inspects the 5x5
 * block grid and picks Result, GameOver or Clear, and a Clear pays out lines times bet, guarded by
 * resultFlag. Session counters in static fields are sent to a score server and reset when leaving
 * to the title or when the app pauses.
 */
using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// ゲーム全体を管理するマネージャー
/// </summary>
public class StageModeManager : MonoBehaviour
{
    #region enum ------------------------

    public enum GameMode
    {
        Init,           // 初期画面
        Title,          // タイトル画面
        Ready,          // プレイ前
        Bingo,          // ビンゴ達成
        Clear,          // クリア
        Result,         // リザルト
        GameOver,				// ゲームオーバー
        End             // 終了画面
    }

    #endregion

	
    #region 変数インスペクタ表示 ------------------------

	public UISprite tapStart;
	private float speed = 10f;
	private float curve;
	private bool gameresult;

	private bool gameOverFlg;

	public AudioSource main;
	public AudioSource clear;
	public AudioSource continu;
	public AudioSource gameOver;
	public AudioSource result;

	public GameObject backGround;

	public UISprite filter;

	public UISprite text;
	public bool colerEraizer;
	public bool deleteOne;
	public string colerEraizerKey = "colerEraizerNum";
	public string deleteOneKey = "DeleteOneNum";
	public TextMesh addBallNumTxt;
	public UISprite addBallbg;
	public UISprite shoplogo;
	public MessageWindow messageWindow;

	public int addNum;

    public int point;
    /// <summary>
    /// 残数
    /// </summary>
    public int zanki;
	public int addball;
	public int drawball;
	public GameObject continuewindow;

	public GameObject last;
	public GameObject bingoLogo;
	public AudioSource Bingo;

	public UISprite lastNum1;
	public UISprite lastNum10;


	public BlockManager blockManager;

    public GameMode gameMode = GameMode.Title;
    /// <summary>
    /// initMode trails gameMode by one frame, and UpdateGame uses the mismatch between the two to
    /// notice a mode change.
    /// </summary>
    private GameMode initMode = GameMode.Title;

    private ORMAccess refORMAccess;
    private List<Tbl_Stage> listStage;

	public int bet = 50;
	public UILabel betcoin;

	public ResultWindow resultWindow;

	public UISprite gameOverLogo;
	public UISprite resultLogo;
	public UISprite clearLogo;

	public MessageWindow betWindow;
	public UILabel havecoin;
	public UILabel betcoinLabel;
	/// <summary>
	/// These are static, so they are shared by every instance and kept when a new instance is
	/// created. count is the number of cleared rounds, totalBet the coins staked, and beforScore
	/// the coin total at the last send.
	/// </summary>
	public static int beforScore;
	public static int count;
	public static int totalBet;

	public List<CallMethod> clearCallMethodList = new List<CallMethod>();

    #endregion
	// リザルト広告
	[SerializeField]
	private Cross.Android.Ad.AdController adResultInterstitial;

	private void Awake()
	{
		// Each time this component wakes, one chance point is spent before any bet is made.
		SaveData.instance.data.chancePoint--;

		InitAnalytics();

		// 50 is the bet step used by Plus and Minus, so with fewer coins the message window opens
		// instead of the bet window.
		if (SaveData2.instance.data.point < 50)
		{
			messageWindow.Open ();
		}
		else
		{
			betWindow.Open ();
		}
	}

	private void Start()
	{
		// A base of 40 balls plus any extra balls saved; Update shows this value as two digit
		// sprites.
		zanki = 40 + SaveData2.instance.data.addBall;
		adResultInterstitial.Load();

	}



    #region Unity Func ------------------------
    void Update()
    {
		UpdateTimer();
		UpdateGame();


		// Splits zanki into tens and ones sprite names, e.g. 42 gives num4 and num2.
		lastNum10.spriteName = "num" + zanki/10;
		lastNum1.spriteName = "num" + zanki %10;

		havecoin.text = SaveData2.instance.data.point.ToString ();
		betcoinLabel.text = bet.ToString ();
	
    }



    private void Title()
    {
		SceneManager2.instance.Load("Title_old");

		// With no cleared round since the last send there is nothing to report, so the scene
		// changes without sending.
		if (count == 0)
		{
			return;
		}

		// 自サーバーへスコアを送信する
		var json = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create(
			"http://api.score-server.example:8080/bingoweb/rest/battle/insertUserScore",
			new[]
			{
				"device_id",
				Global.deviceId,
				"user_value01",
				SaveData2.instance.data.point.ToString(),
				"user_value02",
				beforScore.ToString(),
				"user_value03",
				count.ToString (),
				"user_value04",
				totalBet.ToString ()
			});

		json.Start ();
		// After sending, the current coin total becomes the new baseline and the counters restart,
		// so the next report covers only later rounds.
		beforScore = SaveData2.instance.data.point;
		count = 0;
		totalBet = 0;
		
    }

	void OnApplicationPause(bool pauseStatus)
	{
		if (count == 0)
		{
			return;
		}

		// Sends the same report as Title when the app goes to the background, so pending counters
		// are reported before the app may stop.
		if (pauseStatus == true)
		{
			// 自サーバーへスコアを送信する
			var json = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create(
				"http://api.score-server.example:8080/bingoweb/rest/battle/insertUserScore",
				new[]
				{
					"device_id",
					Global.deviceId,
					"user_value01",
					SaveData2.instance.data.point.ToString(),
					"user_value02",
					beforScore.ToString(),
					"user_value03",
					count.ToString (),
					"user_value04",
					totalBet.ToString ()
				});

			json.Start ();
			beforScore = SaveData2.instance.data.point;
			count = 0;
			totalBet = 0;
		}

	}

    #endregion

    #region 変数非インスペクタ表示 ------------------------

		public TextMesh stageNumberText;


	#endregion

	#region タイマー情報 ------------------------

	private float playTime = 0.0f;

	private void UpdateTimer()
	{
		playTime += UnityEngine.Time.deltaTime;
	}

	#endregion

	#region RestTouch ------------------------

	public int restTouchTotal = 0;
	public TextMesh restTouchLabel;
	private float restTouchValue = 0;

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

	private void UpdateRestTouch()
	{
	}

	/// <summary>
	/// Hides the tap prompt and counts one touch down.
	/// </summary>
	private void RestTouchDecrement()
	{
		tapStart.enabled = false;
		restTouch -= 1;
	}

	#endregion

	#region Score ------------------------
	public Score score;

	#endregion

	private void InitAnalytics()
	{
	}

	#region LogData ------------------------

	#endregion

	public UISprite num1;
	public UISprite num10;

	/// <summary>
	/// ゲーム内容を更新
	/// </summary>
	public void UpdateGame()
	{
		// A mode change is acted on one frame late: the first frame after gameMode changes only
		// copies it into initMode, and the switch runs from the next frame on.
		if (initMode == gameMode)
		{
			switch (gameMode)
			{
				case GameMode.Title:
					break;
				case GameMode.Ready:
				if (Input.GetMouseButtonUp (0)) {
					gameMode = GameMode.Ready;
				}
					bingoLogo.SetActive (false);
					break;
				case GameMode.Bingo:
				bingoLogo.SetActive (true);
				if (Input.GetMouseButtonUp (0)) {
					gameMode = GameMode.Ready;
				}
					break;
				case GameMode.End:
					BingoLine();
					GameChaeck ();
					break;
				case GameMode.Result:
				GameResult ();
					break;
				case GameMode.Clear:
				GameClear ();
					break;
				case GameMode.GameOver:
				GameOver ();
					break;
			}
		}
		else
		{
			initMode = gameMode;
		}
	}


	private void BingoLine()
	{
		if (this.num1 != null)
		{
			// currentValue/25 is the number of completed lines. For example, 300 gives 12, so the
			// ones sprite becomes result_num2 and is moved, and the tens sprite becomes
			// result_num1 and is shown.
			if(score.currentValue/25 >= 10)
			{
				num1.spriteName = "result_num" + (score.currentValue/25%10);
				num1.transform.localPosition = new Vector3(-135,15,-100);
				num10.spriteName = "result_num" + ((score.currentValue/25/10).ToString());
				num10.enabled = true;
			}
			else
			{
				num1.spriteName = "result_num" + ((score.currentValue/25).ToString());
			}
		}
	}

    public void GameEnd()
    {

		// resultFlag lets the window open and the sound play at most once per instance; GameClear
		// checks the same flag.
		if (resultFlag == false)
		{
			// gameOverFlg is set by GameOver and decides which logo and sound the result uses.
			if (gameOverFlg == true)
			{
				resultWindow.resultLogo = gameOverLogo;
				if (SaveData.instance.data.muteFlag == false)
				{
					gameOver.Play ();
				}
			}
			else
			{
				resultWindow.resultLogo = resultLogo;
				if (SaveData.instance.data.muteFlag == false)
				{
					result.Play ();
				}
			}
			if(resultWindow.gameObject.activeSelf == false)
			{
				resultWindow.gameObject.SetActive(true);
			}
			resultWindow.Open();
			resultFlag = true;
			gameresult = true;
		}

    }

	/// <summary>
	/// リザルトフラグ
	/// </summary>
	[HideInInspector]
	public bool resultFlag = false;

	private void GameClear()
	{
		if (resultFlag == false)
		{
			count++;
			// The sum is computed in float to test whether adding lines times bet would pass
			// int.MaxValue; if it would, the coins are clamped. For example, 10 lines at bet 50
			// add 500.
			if (SaveData2.instance.data.point + ((float)(resultWindow.score.currentValue/25) * (float)bet) >= 2147483647)
			{
				SaveData2.instance.data.point = 2147483647;
			}
			else
			{
				SaveData2.instance.data.point += resultWindow.score.currentValue/25 * bet;
			}
			last.SetActive (false);
			if (SaveData.instance.data.muteFlag == false)
			{
				clear.Play ();
			}
			resultWindow.rankingSendFlag = false;
			resultWindow.resultLogo = clearLogo;

			// Every registered CallMethod is sent the clear before the window opens.
			for(int i = 0; i < clearCallMethodList.Count; i++)
			{
				clearCallMethodList[i].Send();
			}

			if(resultWindow.gameObject.activeSelf == false)
			{
				resultWindow.gameObject.SetActive(true);
			}
			resultWindow.Open();
			resultFlag = true;

			gameresult = true;

			// リザルト広告を表示します。
			adResultInterstitial.Show();
		}
	}


	private void GameOver()
	{
		// GameOver runs every frame while the mode stays there, so the flag limits the sound to
		// the first such frame.
		if (gameOverFlg == false && SaveData.instance.data.muteFlag == false)
		{
			gameOver.Play ();
		}
		gameOverFlg = true;
	}

	private void GameResult()
	{
	}

	public void GameChaeck()
	{
		// The first block that is clearBlock and not a hole ends the scan with Result or GameOver,
		// chosen by blockManager.resultflg. Only when no such block exists is the round a Clear.
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				if (blockManager.blocks[i, j].clearBlock == true
				    && blockManager.blocks[i, j].hole == false)
				{
					if (blockManager.resultflg == true)
					{
						gameMode = GameMode.Result;
					}
					else
					{
						gameMode = GameMode.GameOver;
					}
					return;
				}
			}
		}
		gameMode = GameMode.Clear;
	}

	private void Minus()
	{
		// Lowers the bet by one 50-coin step while it is above zero, then refreshes the label
		// either way.
		if (bet > 0)
		{
			bet -= 50;
		}
		betcoin.text = bet.ToString ();
	}

	private void Plus()
	{
		// Raises the bet by 50 only while it is under betLimit and at least 50 coins would remain
		// beyond the current bet. For example, 120 coins at bet 50 allows 100, but not a further
		// step.
		if (bet < SaveData2.instance.data.betLimit && (SaveData2.instance.data.point - bet) >= 50)
		{
			bet += 50;
		}
		betcoin.text = bet.ToString ();
	}

	private void Play()
	{
		// A zero bet starts nothing. Otherwise the stake is taken from the coins and added to
		// totalBet for the next report.
		if (bet > 0)
		{
			SaveData2.instance.data.point -= bet;
			totalBet += bet;
			betWindow.Close ();
			gameMode = GameMode.Ready;
		}
	}
}
