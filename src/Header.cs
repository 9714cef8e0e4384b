/*
 * Drives the top-of-screen header. Every frame it copies life, ticket, diamond, coin, star and cat
 * counts and the sale and VIP timers from SaveData into labels. Start runs InitSceneObject once to
 * choose the buttons for the cage scene or the stage map, and Update also consumes the static
 * one-shot flags that request the event or weekly event window. The remaining methods are button
 * handlers. They open shop windows, toggle header visibility stored in PlayerPrefs, gate features
 * on player level and switch between the normal and difficult worlds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using CF.Purchase;

public class Header : MonoBehaviour{
	
	/// <summary>
	/// One-shot request read by UpdateEventWindow, which clears it on the next frame whether or not
	/// the window actually opens.
	/// </summary>
	public static bool EventWindowStartOpen = false;
	
	/// <summary>
	/// Alternates on each furniture shop open while that reward entry is shown; because it starts
	/// true, the first open shows the help object.
	/// </summary>
	private bool helpDispFlag = true;

	public UILabel timerLabel;
	public UILabel heartLabel;
	public UISprite heartSprite;
	public BuyDiamondButton  lifePointBuyButton;
	public MessageWindow shopWindow;
	public MessageWindow diamondShopWindow;
	public MessageWindow coinShopWindow;
	public MessageWindow furnitureShopWindow;	
	public MessageWindow saleWindow;
	public GameObject saleButton;
	public GameObject furnitureHelpObject;
	public GameObject furnitureShopTapJoyObject;
	public GameObject normalShopTapJoyObject;

	public bool saleWindowOpenFlag;
	public UILabel saleTimerLabel;
	public UILabel saleTimerLabel2;
	
	public UISprite vipIcon;
	public UILabel vipTimer;
	public GameObject vipTimerObj;
	public GameObject vipButton;
	

	public UILabel ticketNum;
	public UILabel freeticketNum;
	public UILabel diamondNum;
	public UILabel diamondNumDummy;
	/// <summary>
	/// When above zero, UpdateDiamond shows diamondNumDummy as a counter that steps toward a target
	/// instead of showing the real total.
	/// </summary>
	public int diamondDummy;
	/// <summary>
	/// Value currently shown by the stepping counter; zero means the counter has not started yet.
	/// </summary>
	public int diamondDummyNow;
	public UISprite saleSprite;

	//夜ステージ用
	public UILabel starNum;
	//セーブデータ
	public UILabel coinNum;
	public UISprite coinSaleSprite;

	public UILabel catNum;

	public UnityEngine.GameObject catHousePanel;
	public UISprite fingerSprite;
	public GameObject sceneMoveButton;
	public UISprite sceneMoveButtonSprite;
	public TouchMessage SceneMoveButtonMessage;
	public GameObject shopButton;
	public GameObject furnitureShopButton;
	public HelpManager helpManager;
	public GameObject helpButton;
	public GameObject catHelpButton;
	public HelpManager catHelpManager;
	public NoLifeWindow noLifeWindow;
	public GameObject visitButton;
	public GameObject visitReturnButton;
	public GameObject strokeRankingButton;

	public GameObject eventSwitchButton;
	

	//コイン入手イベント用
	public GameObject coinButton;
	public Vector3 coinButtonPos;

	//ヘッダー非表示用
	public List<GameObject> hideHeaderObjectList = new List<GameObject>();
	/// <summary>
	/// PlayerPrefs key holding 1 when the header objects are hidden and 0 otherwise.
	/// </summary>
	private const string HideHeaderFlagKey = "HideHeaderFlagKey";
	public GameObject eventButton;
	public GameObject weeklyEventButton;

	public GameObject eventMapBackButton;
	public UILabel eventMapBackButtonLabel;
	public GameObject achieveButton;

	public static bool WeeklyEventWindowStartOpen = false;


	[SerializeField]
	private MessageWindow levelShortageWindow; // レベル不足確認window
	[SerializeField]
	GameObject difficultButton;
	[SerializeField]
	GameObject difficultButtonLevelLockSprite;
	[SerializeField]
	UISprite difficultButtonSprite;
	[SerializeField]
	private GameObject difficultBaloon;
	[SerializeField]
	private GameObject difficultFree;
	[SerializeField]
	UILabel difficultBaloonLabel;

	private static WorldManager.Mode prevWorldMode = WorldManager.Mode.Normal;
	
	private void Awake(){
	}
	
	/// <summary>
	/// The scene layout is set up first, and in visit mode the whole header is then switched off.
	/// </summary>
	private void Start(){
		InitSceneObject();
		DiamondShop.LoadProductInfo();
		TapjoyUnity.Tapjoy.GetCurrencyBalance();

		if (VisitManager.VisitMode){
			gameObject.SetActive(false);
		}
	}
	
	private void Update(){
		UpdateLife(timerLabel);
		UpdateTicket();
		UpdateDiamond();
		UpdateCatNum();

		UpdateEventWindow();
		UpdateWeeklyEventWindow();

		UpdateDifficultButton();

		// Closes the sale window once the first-play sale timer has run out, even if the player
		// opened it.
		if (saleWindow.openFlag && SaveData.instance.data.firstPlayTimer <= 0){
			saleWindow.Close();
		}
	}
	
	void InitLife(){
	}
	/// <summary>
	/// The heart label shows chancePoint minus Heart.HeartAnimeNum. The timer label shows one of
	/// three states in priority order: an mm:ss free-life countdown, FULL once chancePoint reaches
	/// 5 plus addChance, or an mm:ss countdown to the next point. For example, freeLifeTimer 125
	/// gives 125/60 = 2 and 125%60 = 5, so the label reads 02:05 and the heart count is blanked.
	/// </summary>
	public void UpdateLife(UILabel label){
		heartSprite.spriteName = "life";

		if (SaveData.instance.data.chancePoint > 0){
			heartLabel.text = ( SaveData.instance.data.chancePoint - Heart.HeartAnimeNum ).ToString();
		} else {
			heartLabel.text = "0";
		}

		if (SaveData.instance.data.freeLifeTimer > 0){
			heartLabel.text = string.Empty;
			string timerString = string.Empty + ( (int)SaveData.instance.data.freeLifeTimer / 60 ).ToString("00") + ":" + ( (int)SaveData.instance.data.freeLifeTimer % 60 ).ToString("00");
			label.text = timerString;
			heartSprite.spriteName = "life_3";
		} else if (SaveData.instance.data.chancePoint >= 5 + SaveData.instance.data.addChance){
			label.text = "FULL";
		} else {
			string timerString = string.Empty + ( (int)SaveData.instance.data.addChanceTimer / 60 ).ToString("00") + ":" + ( (int)SaveData.instance.data.addChanceTimer % 60 ).ToString("00");
			label.text = timerString;
		}
	}
	public void OpenLifePointBuyWindow(){
		lifePointBuyButton.OpenBuyWindow();
	}
	void OpenShopWindow(){
		shopWindow.openFlag = true;
	}
	
	/// <summary>
	/// When purchasing has not finished initializing, Open is passed to InitPurchase as a callback
	/// instead of being called directly.
	/// </summary>
	void OpenDiamondShopWindow(){
		if (PurchaseManager.IsInitialized == PurchaseManager.InitializeStatus.Complete) {
			diamondShopWindow.Open();
		} else {
			MainManager.instance.InitPurchase(diamondShopWindow.Open);
		}
	}
	
	public void OpenCoinShopWindow(){
		coinShopWindow.openFlag = true;
	}
	

	void OpenFurnitureShopWindow(){
		
		// Entry 3 of the reward list controls the furniture shop extras. While it is shown, the
		// help and reward objects swap on each open; otherwise only the help object is shown.
		if (DiamondShop.TapjoyAndCARewardList[3].show){
			furnitureHelpObject.SetActive(helpDispFlag);
			furnitureShopTapJoyObject.SetActive(!helpDispFlag);
			helpDispFlag = !helpDispFlag;
		} else {
			furnitureHelpObject.SetActive(true);
			furnitureShopTapJoyObject.SetActive(false);
		}
		
		furnitureShopWindow.openFlag = true;
	}
	

	void UpdateTicket(){
		ticketNum.text = SaveData.instance.data.ticket.ToString();

		freeticketNum.text = SaveData.instance.data.freeticket.ToString();
	}
	/// <summary>
	/// Besides diamonds, this also refreshes the sale badges, star and coin counts, the sale
	/// countdown and the VIP display every frame.
	/// </summary>
	void UpdateDiamond(){
		diamondNumDummy.gameObject.SetActive( diamondDummy > 0 );
		
		if (diamondNumDummy.gameObject.activeSelf){
			//ダミー増減加算するため
			diamondNum.gameObject.SetActive(false);
			// The counter starts from the real total and steps by one per frame toward the total
			// minus diamondDummy. For example, diamondPoint 100 and diamondDummy 10 give v = 90;
			// the counter is set to 100, shows 99 on that frame and reaches 90 after ten frames.
			int v = SaveData.instance.data.diamondPoint - diamondDummy;
			if (diamondDummyNow == 0 && v != 0){
				diamondDummyNow = SaveData.instance.data.diamondPoint;
			}
			if (diamondDummyNow > v){
				diamondDummyNow -- ;
			} else if (diamondDummyNow < v){
				diamondDummyNow ++ ;
			}
			diamondNumDummy.text = diamondDummyNow.ToString();
		} else {
			diamondNum.gameObject.SetActive(true);
			diamondNum.text = SaveData.instance.data.diamondPoint.ToString();
		}
		
		if (saleSprite != null){
			saleSprite.gameObject.SetActive( DiamondShop.SaleFlag );
		}
		if (coinSaleSprite != null){
			coinSaleSprite.gameObject.SetActive( DiamondShop.CoinSaleFlag );
		}

		//夜ステージ用
		if (starNum != null){
			starNum.text = WorldManager.getStageStarsNumAll().ToString();
		}
		if (coinNum != null){
			coinNum.text = SaveData.instance.data.coinNum.ToString();
		}

		// The sale countdown is formatted as hh:mm:ss from seconds, and the second label mirrors
		// the first.
		if (saleTimerLabel != null && SaveData.instance.data.firstPlayTimer > 0){
			string timerString = string.Empty
				+ ( (int)( SaveData.instance.data.firstPlayTimer / 60 / 60 ) % 60 ).ToString("00") + ":"
				+ ( (int)( SaveData.instance.data.firstPlayTimer / 60 ) % 60 ).ToString("00") + ":"
				+ ( (int)SaveData.instance.data.firstPlayTimer % 60 ).ToString("00");
			saleTimerLabel.text = timerString;
			saleTimerLabel2.text = saleTimerLabel.text;
		}

		// The sale button is visible only while the first-play timer is running.
		if (saleButton != null){
			saleButton.SetActive( SaveData.instance.data.firstPlayTimer > 0 );
		}

		if (SaveData.instance.vip_remaining_time > 0){
			vipTimerObj.SetActive(true);
			vipButton.SetActive(false);

			// With more than one day left, whole days are shown with a language-dependent suffix;
			// otherwise an hh:mm:ss countdown is shown.
			if (SaveData.instance.vip_remaining_time > 24*60*60){
				vipTimer.text = (MainManager.instance.GetLanguageIsJapanese(false))? ((int)(SaveData.instance.vip_remaining_time / (24*60*60) )) + "日": ((int)(SaveData.instance.vip_remaining_time / (24*60*60) )) + "day";
			} else {
				vipTimer.text = ((int)( SaveData.instance.vip_remaining_time / 60 / 60 ) % 60).ToString("00") + ":"
				+ ( (int)( SaveData.instance.vip_remaining_time / 60 ) % 60 ).ToString("00") + ":"
				+ ( (int)SaveData.instance.vip_remaining_time % 60 ).ToString("00");
			}
			// The icon sprite name is built from the VIP id, so a sprite must exist for each id in
			// use.
			vipIcon.spriteName = "icon_vipcard_" + SaveData.instance.data.vip_id;
		} else {
			vipTimerObj.SetActive(false);
			vipButton.SetActive(true);
		}
	}

	void UpdateCatNum(){
		catNum.text = CageManager.catNum +"/"+ SaveData.instance.data.catCapacityCurrent;
	} 

	/// <summary>
	/// All buttons are first switched off and then turned on for the scene. Order matters because
	/// the visit and ranking buttons below read helpButton.activeSelf, which must already be set.
	/// </summary>
	void  InitSceneObject(){
		bool cageSceneFlag = Application.loadedLevelName == "Cage";
		string jpStr = (MainManager.instance.GetLanguageIsJapanese(true))? "_jp": string.Empty;
		
		catHousePanel.SetActive(false);
		eventButton.SetActive(false);
		weeklyEventButton.SetActive(false);
		eventSwitchButton.SetActive(false);
		eventMapBackButton.SetActive(false);
		catHelpButton.SetActive(false);

		achieveButton.SetActive(cageSceneFlag && CageManager.CatTutorialFlag);
		
		// The help button appears only when help has not been finished and catFlag is set, and
		// never once the player has logged in five or more times.
		if (!helpManager.HelpFlag && MainManager.instance.catFlag)	helpButton.SetActive(true);
		else 														helpButton.SetActive(false);
		if (SaveData.instance.data.loginTotal >= 5){
			helpButton.SetActive(false);
		}

		
		InitDifficultButton(cageSceneFlag);
		furnitureShopButton.SetActive(cageSceneFlag);
		// Reward list entries 3 and 4 decide whether the furniture shop and normal shop extras are
		// shown.
		furnitureShopTapJoyObject.SetActive(DiamondShop.TapjoyAndCARewardList[3].show);
		normalShopTapJoyObject.SetActive(DiamondShop.TapjoyAndCARewardList[4].show);

		
		if (cageSceneFlag){
			// In the cage scene, the coin button is moved under the furniture shop window at
			// coinButtonPos.
			InitHideHeaderObject();
			coinButton.transform.parent = furnitureShopWindow.transform;
			coinButton.transform.localPosition = coinButtonPos;
		}
		
		// With no stage stars recorded, the navigation buttons stay hidden, overriding the
		// furniture shop and difficulty buttons set above.
		if (SaveData.instance.data.stageStars.Count <= 0){
			sceneMoveButton.SetActive(false);
			furnitureShopButton.SetActive(false);
			eventButton.SetActive(false);
			weeklyEventButton.SetActive(false);
			achieveButton.SetActive(false);
			difficultButton.SetActive(false);
			eventSwitchButton.SetActive(false);

		} else {
			// The scene move button points to the other scene: out to the stage map from the cage,
			// or home to the cage from elsewhere, with a _jp sprite suffix for Japanese.
			if (cageSceneFlag){
				sceneMoveButtonSprite.spriteName = "go_out"+ jpStr;
				SceneMoveButtonMessage.nextSceneName = "StageSelect000";
			} else {
				sceneMoveButtonSprite.spriteName = "go_home"+ jpStr;
				SceneMoveButtonMessage.nextSceneName = "Cage";
			}

			sceneMoveButton.SetActive(MainManager.instance.catFlag);
			fingerSprite.gameObject.SetActive(!NameInputWindow.AlreadyNameInputFlag && !cageSceneFlag);

			if (visitButton != null){
				visitButton.SetActive(cageSceneFlag && helpButton.activeSelf == false && VisitManager.VisitMode == false && DiamondShop.VisitButtonActive);
			}
			
			if (visitReturnButton != null){
				visitReturnButton.SetActive(cageSceneFlag && helpButton.activeSelf == false && VisitManager.VisitMode == true);
			}
			
			if (strokeRankingButton != null){
				strokeRankingButton.SetActive(cageSceneFlag && helpButton.activeSelf == false && VisitManager.VisitMode == false);
			}
		}
	}

	/// <summary>
	/// Stored in PlayerPrefs so the hidden state persists; any stored value other than 1 reads as
	/// false.
	/// </summary>
	public static bool HideHeaderFlag{
		get {
			return PlayerPrefs.GetInt(HideHeaderFlagKey, 0) == 1;
		} 
		set {
			PlayerPrefs.SetInt(HideHeaderFlagKey, value ? 1 : 0);
		} 
	}

	/// <summary>
	/// Flips the stored flag and reapplies it at once; null entries in the list are skipped.
	/// </summary>
	public void SetHideHeaderObject(){
		HideHeaderFlag = !HideHeaderFlag;
		InitHideHeaderObject();
	}

	public void InitHideHeaderObject(){
		for (int i = 0, max = hideHeaderObjectList.Count; i < max; i++) {
			if (hideHeaderObjectList[i] == null) continue;
			hideHeaderObjectList[i].SetActive(!HideHeaderFlag);
		}
	}

	void SetRankingToStage(){
		RankingManager.stageSelectToRankingFlag = true;
	}

	/// <summary>
	/// Does nothing if StageSelectManager.ReadyActive is already set, so repeated requests are
	/// ignored.
	/// </summary>
	public void OpenEventWindow(){
		if (StageSelectManager.ReadyActive) return;

		StageSelectManager.ReadyActive = true;
	}
	
	public void UpdateEventWindow(){
		
		if (eventMapBackButton.activeSelf){
			eventMapBackButtonLabel.text = (MainManager.instance.GetLanguageIsJapanese(true))? "もどる": "Return";
		}
		
		// This flag is reset every frame before the one-shot request is handled.
		AndroidBackButtonCustom.EventRankingFlag = false;
		if (EventWindowStartOpen){
			EventWindowStartOpen = false;
			// When the no-life window is showing, the request is dropped rather than deferred,
			// because the flag has already been cleared.
			if (noLifeWindow != null){
				if (!noLifeWindow.noLifeWindow.gameObject.activeSelf){
					OpenEventWindow();
				}
			} else {
				OpenEventWindow();
			}
		}
	}

	public void OpenWeeklyEventWindow(){
		if (StageSelectManager.ReadyActive) return;
		StageSelectManager.ReadyActive = true;
	}
	
	public void UpdateWeeklyEventWindow(){
		AndroidBackButtonCustom.WeeklyEventRankingFlag = false;
		if (WeeklyEventWindowStartOpen){
			WeeklyEventWindowStartOpen = false;
			if (noLifeWindow != null){
				if (!noLifeWindow.noLifeWindow.gameObject.activeSelf){
					OpenWeeklyEventWindow();
				}
			} else {
				OpenWeeklyEventWindow();
			}
		}
	}

	

	/// <summary>
	/// Parses the level text and checks it with the shortage window enabled; the text must be an
	/// integer or int.Parse throws.
	/// </summary>
	void CheckLevel(string level){
		CheckLevel(int.Parse(level));
	}
	/// <summary>
	/// Only players with newUser equal to 1 are gated; all others pass. For example, level 5
	/// against player level 3 returns false and, if window is true, opens the shortage window
	/// reading "Please level 5 to unlock."
	/// </summary>
	public bool CheckLevel(int level, bool window = true){
		if (SaveData.instance.data.newUser == 1 && SaveData.instance.data.level < level){
			if (levelShortageWindow != null && window){
				levelShortageWindow.openFlag = true;
				levelShortageWindow.text = (MainManager.instance.GetLanguageIsJapanese(false))? "レベル"+level+"で解放されるよ！": "Please level " + level + " to unlock.";
			}
			return false;
		} else {
			return true;
		}
	}

   /// <summary>
   /// The index arrives as text and must parse as an integer.
   /// </summary>
   public void PlaySpecialAd(string indexString) {
       int index = int.Parse(indexString);
       MainManager.instance.PlaySpecialAd(index);
   }

	/// <summary>
	/// The lock sprite shows below level 5, and the button sprite names the mode the player would
	/// switch to. The balloon and free markers start hidden in both modes.
	/// </summary>
	void InitDifficultButton(bool cageSceneFlag){
		difficultButtonLevelLockSprite.SetActive(SaveData.instance.data.level < 5);

		if (WorldManager.worldMode == WorldManager.Mode.Normal){
			difficultButtonSprite.spriteName = "bt_switch_hard";
			difficultBaloon.SetActive(false);
			difficultFree.SetActive(false);
		} else {
			difficultButtonSprite.spriteName = "bt_switch_normal";
			difficultBaloon.SetActive(false);
			difficultFree.SetActive(false);
		}
	}

	void UpdateDifficultButton(){
		// The balloon text is rewritten every frame so it follows the current language.
		difficultBaloonLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "期間限定" : "Limited time";
	}
	
	/// <summary>
	/// Toggles between the two world modes through WorldManager.SetWorld.
	/// </summary>
	void SetDifficultWorld(){
		if (WorldManager.worldMode == WorldManager.Mode.Difficult){
			WorldManager.SetWorld(WorldManager.Mode.Normal);
		} else {
			WorldManager.SetWorld(WorldManager.Mode.Difficult);
		}
	}
}
