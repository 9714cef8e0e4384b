using UnityEngine;

/// <summary>
/// A simulated rival of the old party battle. It plays its own card on the same balls as the
/// player: a ball on its card is opened after about its average open time, unless it misses it
/// (missParcent in 100).
/// </summary>
public class PartyEnemy : MonoBehaviour
{
	public PartyBattleBlockManager blockManager;
	public new UILabel name;
	public UISprite rank;
	public UISprite avataer;
	public string country;
	public PartyBattleBlockManager.BingoCard card;

	private float openTime;
	private int missParcent;
	private int ballCount;
	private int target = -1;
	private float openTimer;

	public void Init(int openTimeAve, int missParcent, string userName, string countryCode, string avatarId)
	{
		openTime = openTimeAve / 1000f;
		this.missParcent = missParcent;
		name.text = userName;
		country = countryCode;
		avataer.spriteName = avatarId;
		rank.gameObject.SetActive(false);
		card.Deal();
	}

	/// <summary>
	/// Advances the rival by time seconds; true on the update its card makes a line.
	/// </summary>
	public bool CallUpdate(float time)
	{
		if(card.bingoFlag)
		{
			return false;
		}
		if(ballCount != blockManager.ballCount)
		{
			// A new ball: a slow rival loses the one it was still looking for.
			ballCount = blockManager.ballCount;
			target = card.IndexOf(blockManager.num);
			openTimer = openTime * Random.Range(0.5f, 1.5f);
			if(Random.Range(0, 100) < missParcent)
			{
				target = -1;
			}
		}
		if(target < 0)
		{
			return false;
		}
		openTimer -= time;
		if(openTimer > 0)
		{
			return false;
		}
		int index = target;
		target = -1;
		return card.Hole(index);
	}
}
