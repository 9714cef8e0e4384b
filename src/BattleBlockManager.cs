using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's cards and the called balls of a battle. Start deals the cards bought on the map
/// (BingoCardNum) and shuffles the 75 balls into ary2. From the first Push (at the end of the
/// countdown) a ball is called every pushTime seconds while the mode is Redy; with no ball left the
/// mode turns to End. A card whose open cells make a line is ranked among the room's bingos.
/// </summary>
public class BattleBlockManager : MonoBehaviour
{
	private const int Size = 5;

	// The cards bought on the map for the next battle.
	public static int BingoCardNum = 1;

	public BattleModeManager stageModeManager;
	public BattleHeaderManager headerManager;

	// The ball just called, and the ones before it (newest first).
	public BattleBallManager ballManager1;
	public List<BattleBallManager> historyBallList = new List<BattleBallManager>();

	public AudioSource hole;
	public bool debugflag;

	// The scene holds four cards; Start keeps the BingoCardNum first ones in play and removes the rest.
	public List<BingoCardManager> bingoCardList = new List<BingoCardManager>();
	public int selectBingoCardNum = 1;

	// The call order; the first pushNum entries have been called.
	public int[] ary2 = new int[BingoNumbers.BallMax];
	public int pushNum;

	// Each called number and the seconds since it was called.
	public List<int> countNumList = new List<int>();
	public List<float> countTimerList = new List<float>();

	public float pushTime = 2f;
	// Balls called at the double pace of the time skill.
	public int timeSkillBallNum = 5;

	private float pushTimer;
	private int timeSkillCount;
	private List<BattleBlock[]> blocksList = new List<BattleBlock[]>();
	private static int[][] lines;

	void Start()
	{
		int cardNum = Mathf.Clamp(BingoCardNum, 1, bingoCardList.Count);
		for (int i = bingoCardList.Count - 1; i >= cardNum; i--)
		{
			Destroy(bingoCardList[i].gameObject);
			bingoCardList.RemoveAt(i);
		}

		for (int i = 0; i < bingoCardList.Count; i++)
		{
			bingoCardList[i].bingoCardNo = i + 1;
			blocksList.Add(Deal(bingoCardList[i]));
		}

		ary2 = BingoNumbers.CallOrder();

		SelectCard("1");
	}

	/// <summary>
	/// Numbers a card as 75-ball bingo does: column B from 1-15, I 16-30, N 31-45, G 46-60, O 61-75,
	/// with a free centre. The cells are the card's 25 BattleBlock children, row by row.
	/// </summary>
	BattleBlock[] Deal(BingoCardManager card)
	{
		BattleBlock[] blocks = card.GetComponentsInChildren<BattleBlock>(true);
		for (int x = 0; x < Size; x++)
		{
			List<int> numbers = BingoNumbers.Column(x);
			for (int y = 0; y < Size; y++)
			{
				BattleBlock block = blocks[y * Size + x];
				block.indexX = x;
				block.indexY = y;
				if (x == Size / 2 && y == Size / 2)
				{
					block.free = true;
					block.hole = true;
					block.name = "free";
					continue;
				}
				block.BlockNum = numbers[y];
				block.name = block.BlockNum.ToString();
			}
		}
		return blocks;
	}

	void Update()
	{
		if (pushNum == 0)
		{
			return;
		}

		float deltaTime = Time.deltaTime;
		for (int i = 0; i < countTimerList.Count; i++)
		{
			countTimerList[i] += deltaTime;
		}

		CheckBingo();

		if (BattleModeManager.gameMode != BattleModeManager.GameMode.Redy)
		{
			return;
		}

		pushTimer += deltaTime;
		if (pushTimer >= (stageModeManager.timeSkillFlag ? pushTime * 0.5f : pushTime))
		{
			Push();
		}
	}

	/// <summary>
	/// Calls the next ball. Each call takes one of the balls left (the mode manager's zanki); with
	/// none left the round waits for a continue.
	/// </summary>
	public void Push()
	{
		if (pushNum >= BingoNumbers.BallMax || stageModeManager.zanki <= 0)
		{
			BattleModeManager.gameMode = BattleModeManager.GameMode.End;
			return;
		}

		pushTimer = 0f;
		for (int i = historyBallList.Count - 1; i >= 0; i--)
		{
			historyBallList[i].num = i > 0 ? historyBallList[i - 1].num : ballManager1.num;
			historyBallList[i].ChangeSprite();
			historyBallList[i].RollingAnimation2();
		}

		int num = ary2[pushNum];
		pushNum++;
		ballManager1.num = num;
		ballManager1.ChangeSprite();
		ballManager1.PushAnimation();
		countNumList.Add(num);
		countTimerList.Add(0f);
		stageModeManager.zanki--;

		if (stageModeManager.timeSkillFlag && ++timeSkillCount >= timeSkillBallNum)
		{
			timeSkillCount = 0;
			stageModeManager.timeSkillFlag = false;
		}
	}

	/// <summary>
	/// Shows card no (1 to the cards in play) and hides the others.
	/// </summary>
	public void SelectCard(string no)
	{
		int num = int.Parse(no);
		if (num < 1 || num > bingoCardList.Count)
		{
			return;
		}

		selectBingoCardNum = num;
		for (int i = 0; i < bingoCardList.Count; i++)
		{
			bingoCardList[i].gameObject.SetActive(i == num - 1);
		}
	}

	// The gauge a cell opened by the free skill adds: the tenth that a called number adds.
	public float GetSkill()
	{
		return 0.1f;
	}

	void CheckBingo()
	{
		for (int i = 0; i < bingoCardList.Count; i++)
		{
			if (bingoCardList[i].bingoFlag)
			{
				continue;
			}

			foreach (int[] line in GetLines())
			{
				bool open = true;
				foreach (int index in line)
				{
					open &= blocksList[i][index].hole;
				}
				if (open)
				{
					Bingo(bingoCardList[i], blocksList[i], line);
					break;
				}
			}
		}
	}

	/// <summary>
	/// The card's rank is its place among all the room's bingos so far, rivals' and the player's.
	/// </summary>
	void Bingo(BingoCardManager card, BattleBlock[] blocks, int[] line)
	{
		stageModeManager.currentBingoNumber++;
		card.ranking = stageModeManager.currentBingoNumber;
		card.bingoFlag = true;
		card.bingo_effect.text = MainManager.instance.GetLanguageIsJapanese(false) ? card.ranking + "位" : "Rank " + card.ranking;

		foreach (int index in line)
		{
			blocks[index].bingoflag = true;
			blocks[index].effect = false;
		}

		stageModeManager.bingoNum++;
		SaveData.instance.data.my_BattleBingoNum++;
		if (!SaveData.instance.data.muteFlag)
		{
			stageModeManager.Bingo.Play();
		}
		stageModeManager.gameObject.SendMessage("checkEndBingoCard");
	}

	static int[][] GetLines()
	{
		if (lines == null)
		{
			List<int[]> list = new List<int[]>();
			int[] diagonal1 = new int[Size];
			int[] diagonal2 = new int[Size];
			for (int i = 0; i < Size; i++)
			{
				int[] row = new int[Size];
				int[] column = new int[Size];
				for (int j = 0; j < Size; j++)
				{
					row[j] = i * Size + j;
					column[j] = j * Size + i;
				}
				list.Add(row);
				list.Add(column);
				diagonal1[i] = i * Size + i;
				diagonal2[i] = i * Size + Size - 1 - i;
			}
			list.Add(diagonal1);
			list.Add(diagonal2);
			lines = list.ToArray();
		}
		return lines;
	}
}
