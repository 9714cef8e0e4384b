using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// Runs one challenge: sheet after sheet on one card, each from its ChallengeData row, until a
/// sheet's balls are all called and its last ball's time is up. The sheets cleared are the event
/// score, sent to the server with the play time; the result then leads back to the map.
/// </summary>
public class ChallengeModeManager : MonoBehaviour
{
	/// <summary>
	/// The ChallengeData row a run starts from. The menu's milestones raise it, and the sheets it
	/// skips count as cleared.
	/// </summary>
	public static int challengeSheet = 0;
	// Retries of the roulette for this run.
	public static int countLottery = 0;
	public static bool freePlay = false;
	public static bool videofreePlay = false;
	/// <summary>
	/// Set when a run has ended; the challenge menu clears it when it next starts.
	/// </summary>
	public static bool playEnd = false;
	public static GameMode gameMode = GameMode.Init;

	public enum GameMode
	{
		Init,
		Ready,
		Miss,
		Next,
		End,
		Stop,
	}

	public ChallengeBlockManager blockManager;
	public MessageWindow startWindow;
	public MessageWindow missWindow;
	public MessageWindow nextWindow;
	public MessageWindow resultWindow;
	public UILabel sheetLabel;
	public UILabel zankiLabel;
	public UILabel timeLabel;
	public UILabel resultSheetLabel;
	public UILabel resultTimeLabel;
	public UILabel resultRankLabel;
	// The roulette's item, used once with UseItem.
	public UISprite itemSprite;
	public GameObject itemButton;

	public float startTime = 2f;
	public float missTime = 1f;
	public float nextTime = 1.5f;

	// ChallengeData row of the sheet in play.
	public int stageNumber;
	public int sheet;
	// Balls left to call on this sheet.
	public int zanki;
	// Lines completed on this sheet, and the lines it needs.
	public int clearMath;
	public int clearMathMax;
	// Seconds a ball waits before the next one is called.
	public float ballTime;
	public float ballTimer;
	public float playTime;
	public bool freeSkillFlag;
	public bool searchSkillFlag;
	public int searchSkilCount;

	GameMode lastMode = GameMode.Init;
	float modeTimer;

	void Awake()
	{
		gameMode = GameMode.Init;
	}

	void Start()
	{
		stageNumber = challengeSheet;
		sheet = challengeSheet;
		itemSprite.spriteName = "skill_" + (ChallengeRoulette.getItemNum + 1) + "_on";
		blockManager.InitSheet(stageNumber);
		startWindow.Open();
	}

	void Update()
	{
		if (gameMode != lastMode)
		{
			lastMode = gameMode;
			modeTimer = 0f;
			if (gameMode == GameMode.Next)
			{
				sheet++;
				nextWindow.Open();
			}
			else if (gameMode == GameMode.End)
			{
				GameEnd();
			}
		}
		modeTimer += Time.deltaTime;

		switch (gameMode)
		{
		case GameMode.Init:
			if (modeTimer >= startTime)
			{
				startWindow.Close();
				gameMode = GameMode.Ready;
				blockManager.Push();
			}
			break;
		case GameMode.Ready:
			playTime += Time.deltaTime;
			ballTimer += Time.deltaTime;
			if (ballTimer >= ballTime)
			{
				if (zanki > 0)
				{
					blockManager.Push();
				}
				else
				{
					gameMode = GameMode.End;
				}
			}
			break;
		case GameMode.Miss:
			playTime += Time.deltaTime;
			if (modeTimer >= missTime)
			{
				missWindow.Close();
				gameMode = GameMode.Ready;
			}
			break;
		case GameMode.Next:
			if (modeTimer >= nextTime)
			{
				nextWindow.Close();
				// Past the table's last row, the last row is played again.
				if ((stageNumber + 1) * (int)ChallengeData.DataOffset.Total < ChallengeData.data.Length)
				{
					stageNumber++;
				}
				blockManager.InitSheet(stageNumber);
				gameMode = GameMode.Ready;
				blockManager.Push();
			}
			break;
		}

		sheetLabel.text = sheet.ToString();
		zankiLabel.text = zanki.ToString();
		timeLabel.text = ((int)playTime).ToString();
	}

	public bool CheckClear()
	{
		return clearMath >= clearMathMax;
	}

	/// <summary>
	/// A tap on a cell whose number has not been called: taps stop for missTime.
	/// </summary>
	public void Miss()
	{
		gameMode = GameMode.Miss;
		missWindow.Open();
	}

	/// <summary>
	/// The roulette's item: 1 punches any one cell, 2 gives each ball double time on this sheet,
	/// 3 marks the current ball's cells three times, 4 adds five balls.
	/// </summary>
	public void UseItem()
	{
		if (gameMode != GameMode.Ready || !itemButton.activeSelf)
		{
			return;
		}
		switch (ChallengeRoulette.getItemNum)
		{
		case 0: freeSkillFlag = true; break;
		case 1: ballTime *= 2f; break;
		case 2: searchSkillFlag = true; searchSkilCount = 3; break;
		case 3: zanki += 5; break;
		}
		itemButton.SetActive(false);
	}

	void GameEnd()
	{
		SaveData.instance.data.challengeEventCount++;
		if (sheet > SaveData.instance.data.challengeEventArrival)
		{
			SaveData.instance.data.challengeEventArrival = sheet;
		}
		if (sheet > SaveData.instance.data.my_ChallengeMAXSheet)
		{
			SaveData.instance.data.my_ChallengeMAXSheet = sheet;
		}
		SaveData.instance.Save();
		MainManager.instance.DecreaseStagePlayLockTime(DiamondShop.unlockTimeChallenge);
		playEnd = true;

		resultSheetLabel.text = sheet.ToString();
		resultTimeLabel.text = ((int)playTime).ToString();
		resultRankLabel.text = "-";
		var score = JsonManager.Create("https://api.bingo.example/battle_3/insertUserScore", ScoreSuccess, null, null,
			"device_id", Global.deviceId, "event_id", ChallengeInfo.EventId.ToString(),
			"user_value01", sheet.ToString(), "user_value02", ((int)playTime).ToString());
		score.Start();
		resultWindow.Open();
	}

	void ScoreSuccess(JsonOperation jo)
	{
		ScoreResult result = jo.GetJson<ScoreResult>();
		if (result != null && result.userRank > 0)
		{
			resultRankLabel.text = result.userRank + "th";
		}
	}

	/// <summary>
	/// The result's button: back to the map, where the challenge menu opens again.
	/// </summary>
	public void StageSelect()
	{
		SceneManager2.instance.Load("StageSelect000");
	}

	[System.Serializable]
	public class ScoreResult
	{
		public bool result;
		public int userRank;
		public int userValue;
		public int userValue2;
	}
}
