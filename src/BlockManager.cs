using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The card of the bet bingo (scene Stage). Each tap on the card draws a ball, and a drawn number
/// on the card opens. One line of the card is lit at the deal (clearBlock): opening it all is the
/// clear. Every finished line adds 25 to the score.
/// </summary>
public class BlockManager : MonoBehaviour
{
	[System.Serializable]
	public class Cell
	{
		public int number;
		// 開けたか
		public bool hole;
		// クリアに開ける必要があるか
		public bool clearBlock;
	}

	public StageModeManager stageModeManager;
	public Cell[,] blocks = new Cell[5, 5];
	// 一つでもビンゴが揃ったか
	public bool resultflg;
	public int num;
	public UILabel ballLabel;
	public List<UILabel> rowLabels = new List<UILabel>();

	public float endTime = 0.5f;

	private List<int> balls = new List<int>();
	private int lines;
	private float endTimer;

	void Start()
	{
		Deal();
	}

	void Update()
	{
		// Result and GameOver have no window of their own: it opens after a beat, once GameOver
		// has marked the game over.
		if((stageModeManager.gameMode == StageModeManager.GameMode.Result || stageModeManager.gameMode == StageModeManager.GameMode.GameOver)
			&& !stageModeManager.resultFlag)
		{
			endTimer += Time.deltaTime;
			if(endTimer >= endTime)
			{
				stageModeManager.GameEnd();
			}
		}
	}

	/// <summary>
	/// Columns take 1-15, 16-30, ... 61-75; the centre is free.
	/// </summary>
	private void Deal()
	{
		for(int x = 0; x < 5; x++)
		{
			List<int> column = BingoNumbers.Column(x);
			for(int y = 0; y < 5; y++)
			{
				blocks[x, y] = new Cell();
				blocks[x, y].number = column[y];
			}
		}
		blocks[2, 2].number = 0;
		blocks[2, 2].hole = true;

		int[,] line = Line(Random.Range(0, 12));
		for(int i = 0; i < 5; i++)
		{
			Cell cell = blocks[line[i, 0], line[i, 1]];
			cell.clearBlock = !cell.hole;
		}

		for(int n = 1; n <= 75; n++)
		{
			balls.Insert(Random.Range(0, balls.Count + 1), n);
		}
		Show();
	}

	private void OnClick()
	{
		Push();
	}

	/// <summary>
	/// Draws the next ball while the game is in play.
	/// </summary>
	public void Push()
	{
		if(stageModeManager.gameMode != StageModeManager.GameMode.Ready || stageModeManager.zanki <= 0)
		{
			return;
		}

		num = balls[0];
		balls.RemoveAt(0);
		stageModeManager.zanki--;
		ballLabel.text = num.ToString();

		for(int x = 0; x < 5; x++)
		{
			for(int y = 0; y < 5; y++)
			{
				if(blocks[x, y].number == num)
				{
					blocks[x, y].hole = true;
				}
			}
		}

		int count = 0;
		for(int i = 0; i < 12; i++)
		{
			int[,] line = Line(i);
			bool full = true;
			for(int j = 0; j < 5; j++)
			{
				full &= blocks[line[j, 0], line[j, 1]].hole;
			}
			if(full)
			{
				count++;
			}
		}
		if(count > lines)
		{
			stageModeManager.score.currentValue += (count - lines) * 25;
			lines = count;
			resultflg = true;
			stageModeManager.gameMode = StageModeManager.GameMode.Bingo;
		}
		Show();

		if(Cleared() || stageModeManager.zanki <= 0)
		{
			stageModeManager.gameMode = StageModeManager.GameMode.End;
		}
	}

	private bool Cleared()
	{
		foreach(Cell cell in blocks)
		{
			if(cell.clearBlock && !cell.hole)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The cells of line 0-11: five rows, five columns, two diagonals.
	/// </summary>
	private static int[,] Line(int index)
	{
		int[,] line = new int[5, 2];
		for(int i = 0; i < 5; i++)
		{
			if(index < 5)
			{
				line[i, 0] = i; line[i, 1] = index;
			}
			else if(index < 10)
			{
				line[i, 0] = index - 5; line[i, 1] = i;
			}
			else
			{
				line[i, 0] = i; line[i, 1] = index == 10 ? i : 4 - i;
			}
		}
		return line;
	}

	// Rows as text: an open cell shows *, a lit cell its number in brackets.
	private void Show()
	{
		for(int y = 0; y < 5 && y < rowLabels.Count; y++)
		{
			string text = string.Empty;
			for(int x = 0; x < 5; x++)
			{
				Cell cell = blocks[x, y];
				string mark = cell.hole ? "*" : cell.number.ToString();
				text += (x > 0 ? " " : string.Empty) + (cell.clearBlock ? "[" + mark + "]" : mark);
			}
			rowLabels[y].text = text;
		}
	}
}
