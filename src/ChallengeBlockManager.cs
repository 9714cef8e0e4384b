using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The challenge's one 5x5 card. InitSheet deals a sheet from its ChallengeData row (numbers by
/// column as 1-15, 16-30, ... 61-75, free cells, gimmick cells); Push calls the next ball of ary2,
/// the sheet's shuffled 1-75; CheckBingo counts each completed line once into clearMath.
/// </summary>
public class ChallengeBlockManager : MonoBehaviour
{
	public ChallengeModeManager stageModeManager;
	public ChallengeBallManager ballManager1;
	public AudioSource hole;

	// The 25 cells, row by row, as the scene lays them out.
	public List<ChallengeBlock> blockList = new List<ChallengeBlock>();

	// [y, x]; Unity does not serialize a two-dimensional array, so Awake fills it from blockList.
	[System.NonSerialized]
	public ChallengeBlock[,] blocks = new ChallengeBlock[5, 5];

	// The sheet's balls in calling order; the first pushNum of them have been called.
	public int[] ary2 = new int[0];
	public int pushNum;

	// Gimmicks a sheet deals: each can still be punched, so every line stays reachable.
	static readonly ChallengeBlock.BlockType[] gimmickTypes = new ChallengeBlock.BlockType[] {
		ChallengeBlock.BlockType.Double, ChallengeBlock.BlockType.Glass, ChallengeBlock.BlockType.Close,
		ChallengeBlock.BlockType.Bomb, ChallengeBlock.BlockType.AllShuffle
	};

	// Rows 0-4, columns 5-9, then the two diagonals.
	bool[] lineDone = new bool[12];

	void Awake()
	{
		for (int i = 0; i < blockList.Count && i < 25; i++)
		{
			blocks[i / 5, i % 5] = blockList[i];
			blockList[i].indexY = i / 5;
			blockList[i].indexX = i % 5;
			blockList[i].blockmanager = this;
		}
	}

	/// <summary>
	/// Deals sheet stageNumber (0-based ChallengeData row) and sets the mode manager's ball count,
	/// ball time and the number of lines the sheet needs.
	/// </summary>
	public void InitSheet(int stageNumber)
	{
		int gimmickNum = int.Parse(ChallengeData.Get(stageNumber, ChallengeData.DataOffset.Gimick));
		int freeNum = int.Parse(ChallengeData.Get(stageNumber, ChallengeData.DataOffset.Free));
		stageModeManager.zanki = int.Parse(ChallengeData.Get(stageNumber, ChallengeData.DataOffset.Ball));
		stageModeManager.ballTime = float.Parse(ChallengeData.Get(stageNumber, ChallengeData.DataOffset.Time), CultureInfo.InvariantCulture);
		stageModeManager.clearMathMax = int.Parse(ChallengeData.Get(stageNumber, ChallengeData.DataOffset.BingoValue));
		stageModeManager.clearMath = 0;
		stageModeManager.ballTimer = 0f;

		ary2 = BingoNumbers.CallOrder();
		pushNum = 0;
		ballManager1.num = 0;
		lineDone = new bool[12];

		// Cells are picked in a random order: the free ones first, then the gimmicks.
		List<int> order = BingoNumbers.Shuffle(BingoNumbers.Range(0, 25));
		for (int x = 0; x < 5; x++)
		{
			List<int> column = BingoNumbers.Shuffle(BingoNumbers.Range(x * 15 + 1, 15));
			for (int y = 0; y < 5; y++)
			{
				ChallengeBlock block = blocks[y, x];
				block.Init();
				int pick = order.IndexOf(y * 5 + x);
				block.BlockNum = column[y];
				block.BlockNum2 = column[5 + y];
				block.free = pick < freeNum;
				block.hole = block.free;
				block.clearBlock = false;
				block.glassLife = 5;
				block.type = ChallengeBlock.BlockType.Normal;
				if (!block.free && pick < freeNum + gimmickNum)
				{
					block.type = gimmickTypes[Random.Range(0, gimmickTypes.Length)];
					if (block.type == ChallengeBlock.BlockType.Close)
					{
						block.gimmickSprite.alpha = 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// Calls the next ball while the sheet has balls left; the ball's time starts again.
	/// </summary>
	public void Push()
	{
		if (stageModeManager.zanki <= 0 || pushNum >= ary2.Length)
		{
			return;
		}
		ballManager1.num = ary2[pushNum];
		pushNum++;
		stageModeManager.zanki--;
		stageModeManager.ballTimer = 0f;
		ballManager1.ChangeSprite();
		ballManager1.PushAnimation();
	}

	/// <summary>
	/// Looks at the lines through cell (y, x); each newly completed one marks its cells and adds one
	/// to clearMath, and the sheet is cleared once clearMath reaches the sheet's need.
	/// </summary>
	public void CheckBingo(int y, int x)
	{
		CheckLine(y, y, 0, 0, 1);
		CheckLine(5 + x, 0, x, 1, 0);
		if (x == y)
		{
			CheckLine(10, 0, 0, 1, 1);
		}
		if (x + y == 4)
		{
			CheckLine(11, 0, 4, 1, -1);
		}
		if (ChallengeModeManager.gameMode == ChallengeModeManager.GameMode.Ready && stageModeManager.CheckClear())
		{
			ChallengeModeManager.gameMode = ChallengeModeManager.GameMode.Next;
		}
	}

	// Line number line: five cells from (y, x) in steps of (dy, dx).
	void CheckLine(int line, int y, int x, int dy, int dx)
	{
		if (lineDone[line])
		{
			return;
		}
		for (int i = 0; i < 5; i++)
		{
			if (!blocks[y + dy * i, x + dx * i].hole)
			{
				return;
			}
		}
		lineDone[line] = true;
		for (int i = 0; i < 5; i++)
		{
			blocks[y + dy * i, x + dx * i].bingoflag = true;
		}
		stageModeManager.clearMath++;
	}

	/// <summary>
	/// A tapped bomb sets off every bomb on the card: each one and the cells beside it are punched.
	/// </summary>
	public void BombAnimation()
	{
		for (int y = 0; y < 5; y++)
		{
			for (int x = 0; x < 5; x++)
			{
				if (blocks[y, x].type == ChallengeBlock.BlockType.Bomb && !blocks[y, x].hole)
				{
					Blast(y, x);
					if (y > 0) Blast(y - 1, x);
					if (y < 4) Blast(y + 1, x);
					if (x > 0) Blast(y, x - 1);
					if (x < 4) Blast(y, x + 1);
				}
			}
		}
	}

	void Blast(int y, int x)
	{
		ChallengeBlock block = blocks[y, x];
		if (block.hole)
		{
			return;
		}
		block.hole = true;
		CheckBingo(y, x);
	}

	/// <summary>
	/// Deals the numbers of the unpunched single-number cells out again among themselves.
	/// </summary>
	public void AllShuffle()
	{
		List<ChallengeBlock> open = new List<ChallengeBlock>();
		foreach (ChallengeBlock block in blocks)
		{
			if (!block.hole && block.type != ChallengeBlock.BlockType.Double)
			{
				open.Add(block);
			}
		}
		List<int> nums = new List<int>();
		foreach (ChallengeBlock block in open)
		{
			nums.Add(block.BlockNum);
		}
		nums = BingoNumbers.Shuffle(nums);
		for (int i = 0; i < open.Count; i++)
		{
			open[i].BlockNum = nums[i];
		}
	}
}
