using UnityEngine;

/// <summary>
/// One row of the old party battle's result. The delay is the row's reveal animation, which is
/// art; the row is filled at once.
/// </summary>
public class PartyResultIndex : MonoBehaviour
{
	public UISprite avatar;
	public UILabel country;
	public UILabel userName;
	// 自分の行
	public GameObject myFrame;

	public void SetRank(string avatarId, string countryCode, string name, float delay, bool me)
	{
		avatar.spriteName = avatarId;
		country.text = countryCode;
		userName.text = name;
		myFrame.SetActive(me);
	}
}
