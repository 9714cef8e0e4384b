using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's bingo cards in a party battle and the balls called to the whole room: lays out the
/// cards chosen in the lobby, calls a ball every PushTime seconds while the game runs, finds the
/// bingos, and ends the player's play when the balls run out.
/// </summary>
public class NewPartyBattleBlockManager : MonoBehaviour
{
	// The number of cards the player takes into the next party battle (the tickets used).
	public static int BingoCardNum = 1;

	// Seconds between two balls; the rivals' play is timed on the same pace.
	public const float PushTime = 3.0f;
	public const int CardSize = 5;

	public NewPartyBattleModeManager stageModeManager;
	public NewPartyBattleHeaderManager headerManager;
	public List<NewPartyBattleBingoCardManager> bingoCardList = new List<NewPartyBattleBingoCardManager>();
	public List<NewPartyBattleBallManager> ballManagerList = new List<NewPartyBattleBallManager>();
	public AudioSource hole;

	// The number of cards in play; opening times are only recorded for a one-card play.
	public int selectBingoCardNum;
	// The room's call order; the first pushNum numbers have been called.
	public int[] ary2;
	public int pushNum;
	// Each called number and the seconds since it was called.
	public List<int> countNumList = new List<int>();
	public List<float> countTimerList = new List<float>();

	private List<NewPartyBattleBlock[]> cardBlocks = new List<NewPartyBattleBlock[]>();
	private float pushTimer;
	private bool ballEnd;

	void Awake()
	{
		ary2 = BingoNumbers.CallOrder();
		selectBingoCardNum = BingoCardNum;
		for (int c = bingoCardList.Count - 1; c >= BingoCardNum; c--)
		{
			bingoCardList[c].gameObject.SetActive(false);
			bingoCardList.RemoveAt(c);
		}
		for (int c = 0; c < bingoCardList.Count; c++)
		{
			bingoCardList[c].bingoCardNo = c + 1;
			NewPartyBattleBlock[] blocks = bingoCardList[c].GetComponentsInChildren<NewPartyBattleBlock>(true);
			int[,] card = NewCard();
			for (int i = 0; i < blocks.Length && i < CardSize * CardSize; i++)
			{
				blocks[i].blockmanager = this;
				blocks[i].indexX = i % CardSize;
				blocks[i].indexY = i / CardSize;
				blocks[i].BlockNum = card[i / CardSize, i % CardSize];
				blocks[i].free = blocks[i].BlockNum == 0;
			}
			cardBlocks.Add(blocks);
		}
	}

	void Update()
	{
		for (int i = 0; i < countTimerList.Count; i++)
		{
			countTimerList[i] += Time.deltaTime;
		}
		if (ballEnd || NewPartyBattleModeManager.gameMode != NewPartyBattleModeManager.GameMode.Redy)
		{
			return;
		}
		pushTimer += Time.deltaTime;
		if (pushTimer < PushTime)
		{
			return;
		}
		if (stageModeManager.zanki > 0 && pushNum < ary2.Length)
		{
			Push();
		}
		else
		{
			// The last ball has had its time: the cards still without a bingo are out.
			ballEnd = true;
			for (int c = 0; c < bingoCardList.Count; c++)
			{
				if (!bingoCardList[c].bingoFlag)
				{
					bingoCardList[c].missFlag = true;
					bingoCardList[c].miss_effect.Open();
					stageModeManager.missNum++;
				}
			}
			NewPartyBattleModeManager.gameMode = NewPartyBattleModeManager.GameMode.End;
		}
	}

	// Checked after the cells' Update, so a cell that completes a line has scored its point.
	void LateUpdate()
	{
		for (int c = 0; c < bingoCardList.Count; c++)
		{
			NewPartyBattleBingoCardManager card = bingoCardList[c];
			if (card.bingoFlag || card.missFlag)
			{
				continue;
			}
			List<NewPartyBattleBlock> line = BingoLine(cardBlocks[c]);
			if (line == null)
			{
				continue;
			}
			stageModeManager.currentBingoNumber++;
			stageModeManager.bingoNum++;
			card.bingoFlag = true;
			card.ranking = stageModeManager.currentBingoNumber;
			stageModeManager.rankmanager.AddRankList(SaveData.instance.data.userName, SaveData.instance.data.my_Avatar);
			for (int i = 0; i < line.Count; i++)
			{
				line[i].bingoflag = true;
				line[i].effect = false;
			}
			if (NewPartyBattleModeManager.gameMode == NewPartyBattleModeManager.GameMode.Redy)
			{
				NewPartyBattleModeManager.gameMode = NewPartyBattleModeManager.GameMode.Bingo;
			}
			stageModeManager.gameObject.SendMessage("checkEndBingoCard");
		}
	}

	/// <summary>
	/// Calls the next ball: one ball less, its number shown on the newest badge.
	/// </summary>
	public void Push()
	{
		if (stageModeManager.zanki <= 0 || pushNum >= ary2.Length)
		{
			return;
		}
		int num = ary2[pushNum];
		pushNum++;
		stageModeManager.zanki--;
		countNumList.Add(num);
		countTimerList.Add(0);
		pushTimer = 0;
		for (int i = ballManagerList.Count - 1; i > 0; i--)
		{
			ballManagerList[i].num = ballManagerList[i - 1].num;
			ballManagerList[i].ChangeSprite();
			ballManagerList[i].RollingAnimation2();
		}
		if (ballManagerList.Count > 0)
		{
			ballManagerList[0].num = num;
			ballManagerList[0].ChangeSprite();
			ballManagerList[0].PushAnimation();
		}
	}

	private List<NewPartyBattleBlock> BingoLine(NewPartyBattleBlock[] blocks)
	{
		bool[,] open = new bool[CardSize, CardSize];
		for (int i = 0; i < blocks.Length && i < CardSize * CardSize; i++)
		{
			open[i / CardSize, i % CardSize] = blocks[i].hole || blocks[i].free;
		}
		int[] line = FindLine(open);
		if (line == null)
		{
			return null;
		}
		List<NewPartyBattleBlock> list = new List<NewPartyBattleBlock>();
		for (int i = 0; i < line.Length; i++)
		{
			list.Add(blocks[line[i]]);
		}
		return list;
	}

	/// <summary>
	/// The cells (row * CardSize + column) of the first full row, column or diagonal, or null.
	/// </summary>
	public static int[] FindLine(bool[,] open)
	{
		for (int k = 0; k < CardSize * 2 + 2; k++)
		{
			int[] line = new int[CardSize];
			bool full = true;
			for (int j = 0; j < CardSize; j++)
			{
				int y = k < CardSize ? k : j;
				int x = k < CardSize ? j : k < CardSize * 2 ? k - CardSize : (k == CardSize * 2 ? j : CardSize - 1 - j);
				line[j] = y * CardSize + x;
				full &= open[y, x];
			}
			if (full)
			{
				return line;
			}
		}
		return null;
	}

	/// <summary>
	/// A card: column x holds five numbers of 15x+1 to 15x+15, the centre is free (0).
	/// </summary>
	public static int[,] NewCard()
	{
		int[,] card = new int[CardSize, CardSize];
		for (int x = 0; x < CardSize; x++)
		{
			List<int> column = BingoNumbers.Column(x);
			for (int y = 0; y < CardSize; y++)
			{
				card[y, x] = column[y];
			}
		}
		card[CardSize / 2, CardSize / 2] = 0;
		return card;
	}
}
