using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's card of the old party battle and the balls every card plays. After the countdown
/// a ball comes every ballTime seconds; only the ball on show can be opened (Hole with a cell
/// 0-24, counted down the columns), a wrong cell is a miss. Items: free opens any cell, search
/// opens the next three balls found on the card, timer lets the ball on show stay twice as long.
/// </summary>
public class PartyBattleBlockManager : MonoBehaviour
{
	[System.Serializable]
	public class BingoCard
	{
		public int[] numbers = new int[25];
		public bool[] holes = new bool[25];
		public bool bingoFlag;
		public bool missFlag;
		public int ranking;

		/// <summary>
		/// Columns take 1-15, 16-30, ... 61-75; the centre is free.
		/// </summary>
		public void Deal()
		{
			for(int x = 0; x < 5; x++)
			{
				List<int> column = BingoNumbers.Column(x);
				for(int y = 0; y < 5; y++)
				{
					numbers[x * 5 + y] = column[y];
				}
			}
			numbers[12] = 0;
			holes[12] = true;
		}

		public int IndexOf(int number)
		{
			return number > 0 ? System.Array.IndexOf(numbers, number) : -1;
		}

		/// <summary>
		/// Opens a cell; true when that makes the card's first line.
		/// </summary>
		public bool Hole(int index)
		{
			holes[index] = true;
			if(bingoFlag)
			{
				return false;
			}
			int x = index / 5, y = index % 5;
			bool column = true, row = true, down = x == y, up = x + y == 4;
			for(int i = 0; i < 5; i++)
			{
				column &= holes[x * 5 + i];
				row &= holes[i * 5 + y];
				down &= holes[i * 5 + i];
				up &= holes[i * 5 + 4 - i];
			}
			bingoFlag = column || row || down || up;
			return bingoFlag;
		}
	}

	public PartyBattleModeManager stageModeManager;
	public BingoCard bingoCard;
	public float ballTime = 3f;
	// 今のボール、何球目か
	public int num;
	public int ballCount;
	public UILabel ballLabel;
	public List<UILabel> rowLabels = new List<UILabel>();

	private List<int> balls = new List<int>();
	private float ballTimer;
	private bool started;

	void Start()
	{
		bingoCard.Deal();
		for(int n = 1; n <= 75; n++)
		{
			balls.Insert(Random.Range(0, balls.Count + 1), n);
		}
		Show();
	}

	void Update()
	{
		if(!started || Ended())
		{
			return;
		}
		PartyBattleModeManager.GameMode mode = PartyBattleModeManager.gameMode;
		if(mode != PartyBattleModeManager.GameMode.Redy && mode != PartyBattleModeManager.GameMode.Bingo && mode != PartyBattleModeManager.GameMode.Miss)
		{
			return;
		}
		ballTimer += stageModeManager.timeSkillFlag ? Time.deltaTime / 2 : Time.deltaTime;
		if(ballTimer >= ballTime)
		{
			stageModeManager.timeSkillFlag = false;
			Push();
		}
	}

	/// <summary>
	/// The next ball; the first one starts the clock.
	/// </summary>
	public void Push()
	{
		started = true;
		ballTimer = 0;
		if(stageModeManager.zanki <= 0)
		{
			return;
		}
		num = balls[ballCount];
		ballCount++;
		stageModeManager.zanki--;
		ballLabel.text = num.ToString();

		int index = bingoCard.IndexOf(num);
		if(stageModeManager.searchSkillFlag && index >= 0 && !bingoCard.holes[index])
		{
			if(--stageModeManager.searchSkilCount <= 0)
			{
				stageModeManager.searchSkillFlag = false;
			}
			Open(index);
		}
		if(stageModeManager.zanki <= 0 && !Ended())
		{
			// The balls ran out without a line: last place.
			bingoCard.missFlag = true;
			bingoCard.ranking = 8;
			stageModeManager.missNum++;
			stageModeManager.checkEndBingoCard();
		}
		Show();
	}

	/// <summary>
	/// The player opens a cell (0-24).
	/// </summary>
	public void Hole(string cell)
	{
		int index;
		if(!int.TryParse(cell, out index) || index < 0 || index >= 25 || bingoCard.holes[index] || Ended()
			|| PartyBattleModeManager.gameMode != PartyBattleModeManager.GameMode.Redy)
		{
			return;
		}
		if(bingoCard.numbers[index] == num)
		{
			Open(index);
		}
		else if(stageModeManager.freeSkillFlag)
		{
			stageModeManager.freeSkillFlag = false;
			stageModeManager.freeSkillUseCount++;
			Open(index);
		}
		else
		{
			stageModeManager.Miss();
		}
		Show();
	}

	private void Open(int index)
	{
		stageModeManager.SkillGaugeAdd(0.25f);
		if(bingoCard.Hole(index))
		{
			// The player takes the next place after the rivals already finished.
			stageModeManager.currentBingoNumber++;
			bingoCard.ranking = stageModeManager.currentBingoNumber;
			stageModeManager.bingoNum++;
			stageModeManager.checkEndBingoCard();
		}
	}

	private bool Ended()
	{
		return bingoCard.bingoFlag || bingoCard.missFlag || stageModeManager.resultFlag;
	}

	// Rows as text: an open cell shows *.
	private void Show()
	{
		for(int y = 0; y < 5 && y < rowLabels.Count; y++)
		{
			string text = string.Empty;
			for(int x = 0; x < 5; x++)
			{
				text += (x > 0 ? " " : string.Empty) + (bingoCard.holes[x * 5 + y] ? "*" : bingoCard.numbers[x * 5 + y].ToString());
			}
			rowLabels[y].text = text;
		}
	}
}
