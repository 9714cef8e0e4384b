using UnityEngine;

/// <summary>
/// One card of a simulated rival in a party battle. The rival plays its own card against the
/// room's pace of balls (a ball every NewPartyBattleBlockManager.PushTime seconds after the
/// countdown): it opens a called cell after delayHole seconds, and misses a cell with
/// missProbability percent until the next ball. Update reports the moment its card reaches bingo;
/// a card that gets no line before the room's balls run out never finishes.
/// </summary>
public class NewPartyBattleEnemy
{
	// The countdown before the first ball.
	public const float StartTime = 3.0f;

	public string name;
	public int avatar;

	private float timer;
	private float bingoTime = -1;
	private bool finished;

	public void Init(int delayHole, int missProbability, string name, int avatar)
	{
		this.name = name;
		this.avatar = avatar;
		int[,] card = NewPartyBattleBlockManager.NewCard();
		int[] order = BingoNumbers.CallOrder();
		int size = NewPartyBattleBlockManager.CardSize;
		bool[,] open = new bool[size, size];
		open[size / 2, size / 2] = true;
		bool[,] missed = new bool[size, size];
		int balls = Mathf.Min(NewPartyBattleInfoManager.ballcount, order.Length);
		for (int b = 0; b < balls; b++)
		{
			for (int y = 0; y < size; y++)
			{
				for (int x = 0; x < size; x++)
				{
					if (missed[y, x])
					{
						// A missed cell is seen at the next ball.
						missed[y, x] = false;
						open[y, x] = true;
					}
					else if (card[y, x] == order[b] && !open[y, x])
					{
						if (Random.Range(0, 100) < missProbability)
						{
							missed[y, x] = true;
						}
						else
						{
							open[y, x] = true;
						}
					}
				}
			}
			if (NewPartyBattleBlockManager.FindLine(open) != null)
			{
				bingoTime = StartTime + b * NewPartyBattleBlockManager.PushTime + delayHole;
				return;
			}
		}
	}

	/// <summary>
	/// Advances the rival's time; true once, on the frame its card reaches bingo.
	/// </summary>
	public bool Update(float deltaTime)
	{
		if (finished || bingoTime < 0)
		{
			return false;
		}
		timer += deltaTime;
		if (timer >= bingoTime)
		{
			finished = true;
			return true;
		}
		return false;
	}
}
