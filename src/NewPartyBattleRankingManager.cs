using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The party battle's ranking: each card that reaches bingo takes the next row, with its
/// player's name and avatar.
/// </summary>
public class NewPartyBattleRankingManager : MonoBehaviour
{
	public List<UILabel> nameLabelList = new List<UILabel>();
	public List<UISprite> avatarSpriteList = new List<UISprite>();
	public List<string> rankList = new List<string>();

	public void AddRankList(string userName, int avatar)
	{
		rankList.Add(userName);
		int i = rankList.Count - 1;
		if (i < nameLabelList.Count)
		{
			nameLabelList[i].gameObject.SetActive(true);
			nameLabelList[i].text = rankList.Count + " " + userName;
		}
		if (i < avatarSpriteList.Count)
		{
			avatarSpriteList[i].gameObject.SetActive(true);
			avatarSpriteList[i].spriteName = "Avatar_" + avatar;
		}
	}
}
