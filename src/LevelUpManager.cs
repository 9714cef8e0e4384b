/*
 * Applies a player level-up once the total stage stars reach the next level's requirement. LevelUp
 * checks the gate, and Create grants the level reward, raises the level and saves. Open, Close and
 * Finish drive the window, and CheckUnlock fills and opens the unlock window when the list has an
 * entry for the new level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelUpManager : MonoBehaviour{
	public GameObject activeFalsePanel;
	public MessageWindow levelUpWindow;
	public UILabel levelText;
	public UILabel itemNumText;
	public UISprite itemSprite;
	/// <summary>
	/// Set once a level-up has been applied; LevelUp returns early while it is true.
	/// </summary>
	public bool levelUp; 
	
	public MessageWindow levelUpUnlockWindow;
	public UISprite unlockItemSprite;

	[Serializable]
	public class LevelUnlock
	{
		public int level;
		public string textJp;
		public string textEn;
		public string spriteNameJp;
		public string spriteNameEn;
		public GameObject dispObject;
	}
	[SerializeField]
	private List<LevelUnlock> levelUnlockList = new List<LevelUnlock>();

	
	public void LevelUp(){
		int stageStarNum = WorldManager.getStageStarsNumAll();
		// There is no level-up at max level, without next-level data, or when stars are short, for
		// example 29 stars against a requirement of 30.
		if (
			SaveData.instance.levelMax 
			|| SaveData.instance.nextLevel == null 
			|| stageStarNum < SaveData.instance.nextLevel.star
		){
			return;
		}
		
		if (levelUp) return;
		
		SaveData.instance.LoadLevel();
		
		levelUp = true;
		
		Create();
	}
	
	void Create(){
		// The label shows the old and new levels and is written before the level is incremented
		// below.
		levelText.text = SaveData.instance.data.level + "　→　" + (SaveData.instance.data.level + 1);
		
		if (SaveData.instance.nextLevel != null){
			itemNumText.text = "x " + SaveData.instance.nextLevel.item_num;
			switch((ORMAccessMst.ItemType)SaveData.instance.nextLevel.item_type){
			case ORMAccessMst.ItemType.Diamond:
				itemSprite.spriteName = "diamond";
				SaveData.instance.data.diamondPoint += SaveData.instance.nextLevel.item_num;
				break;
			case ORMAccessMst.ItemType.Coin:
				itemSprite.spriteName = "coin";
				SaveData.instance.data.coinNum += SaveData.instance.nextLevel.item_num;
				break;
			}

			// Life points are refilled to at least 5; higher values are kept.
			if (SaveData.instance.data.chancePoint < 5){
				SaveData.instance.data.chancePoint = 5;
			}
		} else {
			itemNumText.text = "x 0";
			itemSprite.gameObject.SetActive(false);
		}
		
		// The level rises only after the reward has been granted; the data is then saved and
		// LoadLevel is called again.
		SaveData.instance.data.level++;
		SaveData.instance.Save();
		SaveData.instance.LoadLevel();
		
		StageSelectManager.levelUpFlag = true;
	}
	
	public void Open(){
		activeFalsePanel.SetActive(true);
		levelUpWindow.Open();
		
		MainManager.instance.PlaySound(MainManager.SoundType.LevelUp);
	}
	
	public void Close(){
		levelUpWindow.Close();
	}
	
	public void Finish(){
		activeFalsePanel.SetActive(false);
	}
	
	void CheckUnlock(){
		bool unlockFlag = false;
		for (int i = 0, max = levelUnlockList.Count; i < max; i++) {
			if (levelUnlockList[i] == null) continue;
			// Only the first entry matching the current level is used.
			if (levelUnlockList[i].level == SaveData.instance.data.level){
				
				unlockFlag = true;
				levelUpUnlockWindow.text = (MainManager.instance.GetLanguageIsJapanese(false))? levelUnlockList[i].textJp: levelUnlockList[i].textEn;
				string nameSprite = (MainManager.instance.GetLanguageIsJapanese(false))? levelUnlockList[i].spriteNameJp: levelUnlockList[i].spriteNameEn;
				// Without a sprite name, the icon is made transparent instead of being changed.
				if (string.IsNullOrEmpty(nameSprite)){
					unlockItemSprite.alpha = 0;
				} else {
					unlockItemSprite.spriteName = nameSprite;
					unlockItemSprite.MakePixelPerfect();
				}
				
				if (levelUnlockList[i].dispObject != null){
					levelUnlockList[i].dispObject.SetActive(true);
				}
				
				break;
			}
		}
		
		if (unlockFlag){
			levelUpUnlockWindow.openFlag = true;
			// The level-up window's close callbacks are cleared whenever the unlock window is
			// shown.
			levelUpWindow.closeFinishMethodList.Clear();
		}
	}
	
}
