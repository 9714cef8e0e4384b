using UnityEngine;

/// <summary>
/// The party battle's header: the balls left and the player's points, in digit sprites.
/// </summary>
public class NewPartyBattleHeaderManager : MonoBehaviour
{
	public UISprite lastBallNum1;
	public UISprite lastBallNum10;
	public UISprite score100Logo;
	public UISprite score10Logo;
	public UISprite score1Logo;
}
