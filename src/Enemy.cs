using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One rival card of a battle room. The rival opens a random cell of its own card every holeTime
/// seconds (the free centre is open from the start), and Update reports the frame on which the
/// card first makes a line: a row, a column or a diagonal.
/// </summary>
public class Enemy
{
	private const int Size = 5;

	private float holeTime;
	private float timer;
	private bool[] holes = new bool[Size * Size];
	private List<int> closedList = new List<int>();
	private bool bingo;

	public void Init(float time)
	{
		holeTime = time;
		holes[Size * Size / 2] = true;
		for (int i = 0; i < holes.Length; i++)
		{
			if (!holes[i])
			{
				closedList.Add(i);
			}
		}
	}

	/// <summary>
	/// Advances the rival by deltaTime. True only on the call that completes its first line.
	/// </summary>
	public bool Update(float deltaTime)
	{
		if (bingo)
		{
			return false;
		}

		timer += deltaTime;
		while (timer >= holeTime && closedList.Count > 0)
		{
			timer -= holeTime;
			int index = Random.Range(0, closedList.Count);
			holes[closedList[index]] = true;
			closedList.RemoveAt(index);

			if (IsBingo())
			{
				bingo = true;
				return true;
			}
		}
		return false;
	}

	private bool IsBingo()
	{
		bool diagonal1 = true;
		bool diagonal2 = true;
		for (int i = 0; i < Size; i++)
		{
			bool row = true;
			bool column = true;
			for (int j = 0; j < Size; j++)
			{
				row &= holes[i * Size + j];
				column &= holes[j * Size + i];
			}
			if (row || column)
			{
				return true;
			}
			diagonal1 &= holes[i * Size + i];
			diagonal2 &= holes[i * Size + Size - 1 - i];
		}
		return diagonal1 || diagonal2;
	}
}
