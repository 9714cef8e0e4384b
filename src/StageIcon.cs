using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One stage's icon on the map: its number, its stars, the lock while the stage before it has no
/// stars, and the rival or treasure shown on it. A tap opens the stage's ready window.
/// </summary>
public class StageIcon : MonoBehaviour
{
	// ステージ番号（1から、ワールドの通し番号）
	public int stageIndex;

	// アイコン画像の番号
	public int imageIndex;

	public StageSelectManager stageSelectManager;

	// 解放済みのアイコン
	public UISprite sprite;

	// 未解放の鍵
	public UISprite lockIcon;

	public UILabel stageLabel;

	public List<UISprite> starList = new List<UISprite>();

	// ライバル表示
	public GameObject rivalObj;
	public UISprite avatarIcon;
	public int user_id;
	public string user_name;

	// 初回ライバル報酬の番号（0はなし）
	public int firstRiwardFlag;

	// 宝箱（シーンで設定）
	public bool treasureFlag;
	public BuyDiamondWindow.Category treasureCategory;
	public int treasureNum;
	public bool catFlag;

	public bool unlockFlag;

	public void Init()
	{
		List<int> stars = WorldManager.GetStageStars();
		// A stage opens once the stage before it has an entry; stage 1 is always open.
		unlockFlag = stageIndex <= stars.Count + 1 && stageIndex <= WorldManager.GetStageTotal();
		int star = stageIndex <= stars.Count ? stars[stageIndex - 1] : 0;

		stageLabel.text = stageIndex.ToString();
		stageLabel.gameObject.SetActive(unlockFlag);
		sprite.spriteName = "stage_icon_" + imageIndex;
		sprite.gameObject.SetActive(unlockFlag);
		lockIcon.gameObject.SetActive(!unlockFlag);
		// Beyond the last stage the icon is not shown at all.
		gameObject.SetActive(stageIndex <= WorldManager.GetStageTotal());

		for(int i = 0; i < starList.Count; i++)
		{
			starList[i].gameObject.SetActive(unlockFlag);
			if(star > i)
			{
				starList[i].spriteName = WorldManager.worldMode == WorldManager.Mode.Difficult ? "result_star_3" : "result_star_1";
			}
			else
			{
				starList[i].spriteName = "result_star_2";
			}
		}
	}

	/// <summary>
	/// Makes this icon's stage the current one, before the ready window reads it.
	/// </summary>
	public void SetStageData()
	{
		WorldManager.SetStageNumber(stageIndex);
	}

	void OnClick()
	{
		if(!unlockFlag || StageSelectManager.ReadyActive)
		{
			return;
		}
		stageSelectManager.targetStageIcon = this;
		stageSelectManager.OpenReadyWindow(this);
	}
}
