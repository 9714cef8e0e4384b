using UnityEngine;

/// <summary>
/// The battle's header: the room's people, its card count and the bingos left before the round
/// ends, each shown as digit sprites that BattleModeManager sets.
/// </summary>
public class BattleHeaderManager : MonoBehaviour
{
	public UISprite peopleNum1;
	public UISprite peopleNum10;
	public UISprite bingoCard1;
	public UISprite bingoCard10;
	public UISprite bingoCard100;
	public UISprite bingoleftNum1;
	public UISprite bingoleftNum10;
}
