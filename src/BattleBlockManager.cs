using UnityEngine;

/// <summary>
/// The bingo cards of a battle. Only the card count is here so far.
/// </summary>
public class BattleBlockManager : MonoBehaviour
{
	// The number of cards the player takes into the next battle.
	public static int BingoCardNum = 1;
}
