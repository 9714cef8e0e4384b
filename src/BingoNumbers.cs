using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The numbers of 75-ball bingo, shared by every mode's cards and calls: column x of a card holds
/// numbers of 15x+1 to 15x+15.
/// </summary>
public static class BingoNumbers
{
	public const int BallMax = 75;

	public static List<int> Range(int start, int count)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < count; i++)
		{
			list.Add(start + i);
		}
		return list;
	}

	public static List<int> Shuffle(List<int> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			int t = list[i];
			list[i] = list[j];
			list[j] = t;
		}
		return list;
	}

	/// <summary>
	/// All the balls in a random call order.
	/// </summary>
	public static int[] CallOrder()
	{
		return Shuffle(Range(1, BallMax)).ToArray();
	}

	/// <summary>
	/// Five numbers of column x, drawn one by one.
	/// </summary>
	public static List<int> Column(int x)
	{
		List<int> numbers = Range(x * 15 + 1, 15);
		List<int> column = new List<int>();
		for (int y = 0; y < 5; y++)
		{
			int pick = Random.Range(0, numbers.Count);
			column.Add(numbers[pick]);
			numbers.RemoveAt(pick);
		}
		return column;
	}
}
