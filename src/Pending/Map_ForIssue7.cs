// Stand-in until the battle branch (issue 7) brings in BattleBlockManager: only what the map uses; delete this file then.
using UnityEngine;

public class BattleBlockManager : MonoBehaviour
{
	// バトルで使うカードの枚数
	public static int BingoCardNum = 1;
}
