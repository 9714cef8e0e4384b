/*
 * Shows paged help images for several help topics, each described by a HelpStatus with its own
 * sprite prefix, page count and current page. OpenHelp and ChangeHelp run InitPaper, which builds
 * an asset name from the language prefix and page number and hands it to resourcesBytesLoader for
 * display. NextPaper and PrevPaper move within pages 1 to paperMax and refresh the page label and
 * arrow buttons. EndPaper records completion in PlayerPrefs and hides the help.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HelpManager : MonoBehaviour{
	public int statusIndex;
	public ResourcesBytesLoader resourcesBytesLoader;
	public GameObject helpPaper;
	public UISprite prevPaperButton;
	public UISprite nextPaperButton;
	public UILabel pageIndexLabel;
	public UILabel endLabel;
	public GameObject endObject;
	public GameObject flagEndObject;
	public UIPanel endPanel;

	private string paperName;

	[Serializable]
	public class HelpStatus {
		//          	見出しタブ
		public List<UISprite> tabSpriteList;
		public List<UILabel> tabLabelList;
		public string tabTextJp;
		public string tabTextEn;
		
		public string spriteNameJp = "help_jp_";
		public string spriteNameEn = "help_jp_";
		public int paperMax = 8;
		/// <summary>
		/// Minus one marks a topic that has never been opened; InitPaper then starts it at page 1.
		/// </summary>
		public int paperNo = -1;
	}

	public List<HelpStatus> helpStatusList = new List<HelpStatus>();

	[SerializeField] private Color tabColorOn = Color.white;
	[SerializeField] private Color tabColorOff = Color.white;

	
		public string HelpFlagKey = "HelpFlagKey";
		
		/// <summary>
		/// Returns null when statusIndex is past the end of the list; the properties below then
		/// fall back to an empty name and page 0.
		/// </summary>
		private HelpStatus HelpStatusNow{
			get{
				if (helpStatusList == null || helpStatusList.Count <= 0 || helpStatusList.Count <= statusIndex) return null;
				return helpStatusList[statusIndex];
			}
		}
		private string SpriteNameJp{
			get{
				return (HelpStatusNow == null)? string.Empty: HelpStatusNow.spriteNameJp;
			}
		}
		private string SpriteNameEn{
			get{
				return (HelpStatusNow == null)? string.Empty: HelpStatusNow.spriteNameEn;
			}
		}
		private int PaperMax{
			get{
				return (HelpStatusNow == null)? 0: HelpStatusNow.paperMax;
			}
		}
		private int PaperNo{
			get{
				return (HelpStatusNow == null)? 0: HelpStatusNow.paperNo;
			}
			set{
				if (HelpStatusNow != null)	HelpStatusNow.paperNo = value;
			}
		}
		
		/// <summary>
		/// Assigning false leaves the stored value unchanged, so once set the flag stays true.
		/// </summary>
		public bool HelpFlag{
			get{
				return (PlayerPrefs.GetInt(HelpFlagKey, 0) == 1);
			}
			set{
				if (value) PlayerPrefs.SetInt(HelpFlagKey, (value)? 1: 0);
			}
		}
	

	public void OpenHelp(){
		resourcesBytesLoader.uiPanel = endPanel;
		InitPaper();
		if (endLabel){
			endLabel.text = (MainManager.instance.GetLanguageIsJapanese(false))? "閉じる": "Close";
		}
		
		if (flagEndObject){
			flagEndObject.SetActive(false);
		}
	}
	
	void InitPaper(){
		helpPaper.SetActive(true);
		paperName = (MainManager.instance.GetLanguageIsJapanese(false))? SpriteNameJp: SpriteNameEn;
		if (PaperNo <= 0) PaperNo = 1;
		// The asset name is the prefix plus the page number; for example, prefix help_jp_ and page
		// 3 give help_jp_3.
		resourcesBytesLoader.Set(paperName + PaperNo);
		SetPageIndex();
		SetTabColor(statusIndex);
	}
	
	private void NextPaper(){
		PaperNo++;
		// The page is clamped to PaperMax, so with paperMax 8, moving next from page 8 stays at 8.
		if (PaperNo >= PaperMax)	PaperNo = PaperMax;
		SetPageIndex();
		resourcesBytesLoader.Set(paperName + PaperNo);
	}
	private void PrevPaper(){
		PaperNo--;
		if (PaperNo <= 1)	PaperNo = 1;
		SetPageIndex();
		resourcesBytesLoader.Set(paperName + PaperNo);
	}
	
	void EndPaper(){
		HelpFlag = true;
		helpPaper.SetActive(false);
	}
	
	void SetPageIndex(){
		pageIndexLabel.text = PaperNo + "/" + PaperMax;
		if (endObject){
			// The end object shows only on the last page; the prev arrow hides on page 1 and the
			// next arrow hides on the last page.
			endObject.gameObject.SetActive(PaperNo == PaperMax);
		}
		prevPaperButton.gameObject.SetActive(PaperNo > 1);
		nextPaperButton.gameObject.SetActive(PaperNo < PaperMax);
	}


	void ChangeHelp(string stringIndex){
		int newIndex = int.Parse(stringIndex);
		// An index with no matching topic restores the previous index, and the current page stays
		// shown.
		if (newIndex == statusIndex) return;
		int keepIndex = statusIndex;
		statusIndex = newIndex;
		if (HelpStatusNow == null){
			statusIndex = keepIndex;
			return;
		}
		InitPaper();
	}

	/// <summary>
	/// The selected topic's tabs get tabColorOn and all others get tabColorOff; the tab labels are
	/// also rewritten for the current language.
	/// </summary>
	void SetTabColor(int onIndex){
		Color changeColor;
		bool flag = MainManager.instance.GetLanguageIsJapanese(true);
		for (int i = 0, max = helpStatusList.Count; i < max; i++) {
			if (helpStatusList[i] == null) continue;
			if (i == onIndex){
				changeColor = tabColorOn;
			} else {
				changeColor = tabColorOff;
			}
			
			for (int j = 0, max2 = helpStatusList[i].tabSpriteList.Count; j < max2; j++) {
				if (helpStatusList[i].tabSpriteList[j] == null) continue;
					helpStatusList[i].tabSpriteList[j].color = changeColor;
			}
				
			for (int j = 0, max2 = helpStatusList[i].tabLabelList.Count; j < max2; j++) {
				if (helpStatusList[i].tabLabelList[j] == null) continue;
						helpStatusList[i].tabLabelList[j].color = changeColor;
						helpStatusList[i].tabLabelList[j].text = (flag)? helpStatusList[i].tabTextJp : helpStatusList[i].tabTextEn;
			}
		}
	}

}
