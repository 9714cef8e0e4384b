using UnityEngine;

/// <summary>
/// One row of the party event's ranking: rank badge, place, name and score.
/// </summary>
public class NewPartyRankingIndex : MonoBehaviour
{
	public UISprite rank;
	public UILabel ranking;
	public UILabel userName;
	public UILabel score;
}
