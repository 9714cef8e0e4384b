using UnityEngine;

/// <summary>
/// The bingo cards of a party battle. Only the card count chosen before the battle is here so far.
/// </summary>
public class NewPartyBattleBlockManager : MonoBehaviour
{
	// The number of cards the player takes into the next party battle (the tickets used).
	public static int BingoCardNum = 1;
}
