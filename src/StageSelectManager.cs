/*
 * Runs the stage-select scene. Awake and Start set up banner, music, rivals, the current world
 * page, the camera's target stage and the additively loaded map scene. Update polls static request
 * flags that other code sets (ReadyWindowStartOpen, BattleWindowOpen, the sale flags). From them
 * it opens the ready window, sale packs or the battle window, then refreshes the play-lock panel,
 * sale timer and bingo-card prices. OpenReadyWindow fills the pre-play panel for the current
 * WorldManager stage, and Play spends a life before handing the method name "PlayStage" to the
 * heart animation. Many methods here take no arguments and have no caller in this class, like
 * PlayLockTweenEnd, which iTween calls by name. Most state is shared through static fields of
 * WorldManager, SaveData, DiamondShop and NewStageModeManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ObveZa.MonoBehaviour.WWW.Json;

public class StageSelectManager : MonoBehaviour {

	/// <summary>
	/// One-shot request. Update clears it once targetStageIcon is set, even when the window is then
	/// blocked, so a blocked request is dropped rather than retried.
	/// </summary>
	public static bool ReadyWindowStartOpen;
	/// <summary>
	/// Static, so it survives scene reloads. StartDragCamera reads it only in Normal mode and moves
	/// the camera target only on the first entry; the world-switch methods set it back to true.
	/// </summary>
	public static bool firstFlag = true;
	public UISprite rankingStarSprite;
	/// <summary>
	/// Same first-entry guard as firstFlag, but read only in Event1 mode.
	/// </summary>
	public static bool eventFirstFlag = true;
	/// <summary>
	/// Same first-entry guard, read only in Difficult mode.
	/// </summary>
	public static bool difficultFirstFlag = true;
	/// <summary>
	/// When true, PlayEndlessEvent switches to the event map instead of opening the endless ready
	/// window.
	/// </summary>
	public static bool StageEventFlag;
	/// <summary>
	/// One-shot sale request; Update clears it after checking sale pack 3.
	/// </summary>
	public static bool StageEndSaleFlag;
	/// <summary>
	/// Consumed only on the ready-window path in Update; the no-request branch there checks
	/// StageEndSaleFlag alone.
	/// </summary>
	public static bool StageClearSaleFlag;
	public UnlockManager unlockManager;
	
	Vector3 vecTemp;

	void SetScoreSuccess(bool result){
		Debug.Log ("AAAAAAA5_" +result);
	}

	/// <summary>
	/// bannerviewCount is static. Once incremented, later loads of this scene skip controller.Play
	/// while the count stays above 0.
	/// </summary>
	void Awake() {
		if(BannerObject.bannerviewCount <= 0){
			BannerObject.bannerviewCount++;
			BannerObject.controller.Play();
		}

		MainManager.instance.AllSpriteTranslationInit();
		MainManager.instance.SetBGM(MainManager.BgmType.BgmMap);
		// ReadyActive is static and would otherwise carry the last scene's value into this scene's
		// first Update.
		ReadyActive = false;
	}

	// Use this for initialization
	void Start () {
		MainManager.instance.AnalyticsLogScreen("StageSelect");
		// UpdatePlayLock builds the countdown text only while unlockTimeFlag is true.
		if(DiamondShop.unlockTimerAcative==1){
			unlockTimeFlag = true;
		}else{
			unlockTimeFlag = false;
		}
		// Order matters. InitStageIcon sets StageMapManager.CurrentMode before it reads
		// CurrentStageMap.stageMax, and it loads the map scene. StartDragCamera then picks the
		// target stage inside that world.
		InitFirstRivals();
		InitStageIcon ();
		StartDragCamera ();
		InitLife ();
		InitNextStageMotion ();
		InitStageStarNum ();

		// Without the old-map event flag, a leftover endless-event state is cleared. MovePlusCheck
		// and Play otherwise branch on it.
		if (!StageData.OldMapEventFlag) {
			StageData.EndlessEventFlag = false;
		}
		// Reads entry 2 of TapjoyAndCARewardList, so that list needs at least three entries.
		tapJoyObject.SetActive(DiamondShop.TapjoyAndCARewardList[2].show);

		// Only Event1 and Difficult recolour the ranking star; other modes keep the inspector
		// colour.
		if(WorldManager.worldMode == WorldManager.Mode.Event1){
			rankingStarSprite.color = Color.green;
		}
		else if(WorldManager.worldMode == WorldManager.Mode.Difficult){
			rankingStarSprite.color = Color.magenta;
		}

		// Same condition that Play uses for getHeartFlag, so the heart shows as free exactly when
		// Play skips the life check.
		if(WorldManager.worldMode == WorldManager.Mode.Difficult && DiamondShop.DifficultStageFree){
			heart.Free();
		}

		// The bonus ad button appears only in Normal mode with the bonus on, and then if any one
		// of these holds: condition 1 and the count has reached its value; condition 2 and the
		// percent flag is on; or VideoRewardBonus is already set. Example: condition 1, value 3,
		// count 2 keeps it hidden unless VideoRewardBonus is true.
		if(WorldManager.worldMode == WorldManager.Mode.Normal && DiamondShop.VideoRewardBonusOn){
			if((DiamondShop.VideoRewardBonusCondition == 1 && DiamondShop.VideoRewardBonusCount >= DiamondShop.VideoRewardBonusConditionValue) ||
			   (DiamondShop.VideoRewardBonusCondition == 2 && DiamondShop.VideoRewardBonusParcentOn) || DiamondShop.VideoRewardBonus){
				bonusUnityAds.SetActive(true);
			}else{
				bonusUnityAds.SetActive(false);
			}
		}else{
			bonusUnityAds.SetActive(false);
		}
		InitPlayLock();
		// Clears mode flags that a launched stage reads. DailyMissionPlay and UseItem set them
		// again when chosen.
		NewStageModeManager.dailyMission = false;
		NewStageModeManager.DoubleSheat = false;

		// The unlock-time values are divided by 60 with integer division for the minutes text;
		// 1800 shows as 30, and 90 shows as 1.
		if(MainManager.instance.GetLanguageIsJapanese(false)){
			lockHelpWindow.text = "以下の方法で、解除されるまでの時間を短縮する事が出来ます。\n"
				+ "バトルをプレイして、5つ以上の穴を開けると" + (DiamondShop.unlockTimeBattle/60) + "分短縮されます。\n"
				+ "チャレンジをプレイすると" + (DiamondShop.unlockTimeChallenge/60) + "分短縮されます。\n"
				+ "パーティーをプレイすると" + (DiamondShop.unlockTimeParty/60) + "分短縮されます。\n"
				+  "ダイヤでステージを解除するとライフを3個貰えます。";
		}else{
			lockHelpWindow.text = "You can shorten the time to release by the following method.\n"
				+ "Playing the battle and opening 5 or more holes will be shortened by " + (DiamondShop.unlockTimeBattle/60) + " minutes.\n"
					+ "Playing the challenge will be shortened by " + (DiamondShop.unlockTimeChallenge/60) + " minutes.\n"
						+ "Playing the party will be shortened by " + (DiamondShop.unlockTimeParty/60) + " minutes."
							+  "If you open the stage with a diamond you will receive 3 life.";
		}
		MainManager.instance.infomanager.StageSelectDialog();
	}

	/// <summary>
	/// Loaded additively so this scene's UI stays. The registration lets the map scene reach this
	/// manager. With catFlag set or OldMapFlag clear, only Normal and Difficult load a map; other
	/// modes load nothing there. The old map loads for every mode.
	/// </summary>
	void InitStageMap(){
		StageMapManager.stageSelectManager = this;
		if(MainManager.instance.catFlag || !StageData.OldMapFlag){
			if(WorldManager.worldMode == WorldManager.Mode.Normal){
				Application.LoadLevelAdditive("StageMap1");
			}else if(WorldManager.worldMode == WorldManager.Mode.Difficult){
				Application.LoadLevelAdditive("StageMapDifficult1");
			}
		}else{
			Application.LoadLevelAdditive("StageMapOld");
		}
	}

	public	const	int	difficultUnlockStage	=	999998;
	public	const	int	eventUnlockStage	=	999997;
	
	void SetEventMap(){
		WorldManager.SetWorld(WorldManager.Mode.Event1);
	}

	void SetNormalMap(){
		WorldManager.SetPrevWorld();
	}

	/// <summary>
	/// Sets the camera's target stage to the stars count plus one, once per mode per session.
	/// Example: 12 stages with stars gives a target of stage 13. Modes other than these three never
	/// move the target here.
	/// </summary>
	void StartDragCamera(){
		if(WorldManager.worldMode == WorldManager.Mode.Normal){
			if(firstFlag){
				WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() + 1);
				firstFlag = false;
			}
		}else if(WorldManager.worldMode == WorldManager.Mode.Event1){
			if(eventFirstFlag){
				WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() + 1);
				eventFirstFlag = false;
			}
		}else if(WorldManager.worldMode == WorldManager.Mode.Difficult){
			if(difficultFirstFlag){
				WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() + 1);
				difficultFirstFlag = false;
			}
		}
	}

	/// <summary>
	/// Takes the stage number as a string; int.Parse throws FormatException on non-numeric text.
	/// </summary>
	void SetCameraTargetIcon(string index){
		WorldManager.SetStageNumber( int.Parse(index) );
	}

	void InitLife(){

	}

	public void OpenLifePointBuyWindow(){
		lifePointBuyButton.OpenBuyWindow ();
	}
	public GameObject nextWorldButton;
	public GameObject prevWorldButton;
	
	/// <summary>
	/// Fixes the world page and the arrow buttons. stageMax must be positive or the divisions
	/// throw. The page is derived only while the world number is still negative.
	/// </summary>
	void InitStageIcon()
	{
		if (WorldManager.worldMode == WorldManager.Mode.Normal) {
			StageMapManager.CurrentMode = StageMapManager.Mode.Normal;
		}else if(WorldManager.worldMode == WorldManager.Mode.Difficult){
			StageMapManager.CurrentMode = StageMapManager.Mode.Difficult;
		}
		if( WorldManager.GetWorldNumber() < 0 ){
			// Example: stageMax 20 and 45 stages with stars gives page 2.
			WorldManager.SetWorldNumber( WorldManager.GetStageStarsCount() / StageMapManager.CurrentStageMap.stageMax );
			
			// When every stage has stars and the count is an exact multiple of stageMax, this
			// steps back one page. Example: total 60, stars 60 gives page 3, corrected to 2, so no
			// empty page past the end is shown.
			if( WorldManager.GetStageStarsCount() >= WorldManager.GetStageTotal() &&
			   WorldManager.GetStageStarsCount() % StageMapManager.CurrentStageMap.stageMax == 0 ){
				WorldManager.SetWorldNumber( WorldManager.GetWorldNumber() - 1 );
			}
		}

		if(WorldManager.GetWorldNumber() <= 0){
			WorldManager.SetWorldNumber(0);
			if(prevWorldButton.activeSelf){
				prevWorldButton.SetActive(false);
			}
		}
		// Next is hidden when the current page isn't fully starred, or when no page follows.
		// Example: stageMax 20, total 60, page 2: (60-1)/20 = 2, and 3 > 2 hides it.
		if(WorldManager.GetStageStarsCount() < (WorldManager.GetWorldNumber()+1) * StageMapManager.CurrentStageMap.stageMax ||
		   WorldManager.GetWorldNumber()+1 > (WorldManager.GetStageTotal()-1)/StageMapManager.CurrentStageMap.stageMax){
			if(nextWorldButton.activeSelf){
				nextWorldButton.SetActive(false);
			}
		}
		// Only the logs below use this value. Example: total 55 on page 2 gives 55 < 60, so 55 %
		// 20 = 15 stages; a total of 60 keeps 20.
		int worldStageTotal = StageMapManager.CurrentStageMap.stageMax;
		if(WorldManager.GetStageTotal() < StageMapManager.CurrentStageMap.stageMax * (WorldManager.GetWorldNumber()+1)){
			// ワールド端数で管理する処理はここで計算される
			worldStageTotal = WorldManager.GetStageTotal() % StageMapManager.CurrentStageMap.stageMax;
		}
		Debug.Log("ステージトータル"+WorldManager.GetStageTotal());
		Debug.Log("ワールドトータル"+WorldManager.GetStageTotal()/StageMapManager.CurrentStageMap.stageMax);
		Debug.Log("ワールドナンバー"+WorldManager.GetWorldNumber());
		Debug.Log("スタートータル"+WorldManager.GetStageStarsCount());
		Debug.Log("ワールドステージトータル"+worldStageTotal);
		
		InitStageMap();
	}
	
	/// <summary>
	/// The filter blocks input during the page flip. Destroying both arrow colliders stops a second
	/// tap from changing the page twice, and nothing in this class adds them back.
	/// </summary>
	void SetNextWorld(){
		if(!animeFilter.activeSelf){
			animeFilter.SetActive(true);
		}
		Destroy (nextWorldButton.GetComponent<BoxCollider>());
		Destroy (prevWorldButton.GetComponent<BoxCollider>());

		WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() + 1);

		MainManager.instance.PlaySound(MainManager.SoundType.BookFlip);
	}
	
	void SetPrevWorld(){
		if(!animeFilter.activeSelf){
			animeFilter.SetActive(true);
		}
		Destroy (nextWorldButton.GetComponent<BoxCollider>());
		Destroy (prevWorldButton.GetComponent<BoxCollider>());

		WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() - 1);

		MainManager.instance.PlaySound(MainManager.SoundType.BookFlip);
	}

	/// <summary>
	/// Toggles Normal to Difficult; every other mode, Difficult included, goes to Normal.
	/// </summary>
	void SetDifficultWorld() {
		if(!animeFilter.activeSelf){
			animeFilter.SetActive(true);
		}
		Destroy (nextWorldButton.GetComponent<BoxCollider>());
		Destroy (prevWorldButton.GetComponent<BoxCollider>());
		
		if(WorldManager.worldMode == WorldManager.Mode.Normal) {
			WorldManager.worldMode = WorldManager.Mode.Difficult;
		}
		else {
			WorldManager.worldMode = WorldManager.Mode.Normal;
		}
		firstFlag = true;
	}

	/// <summary>
	/// This and the other day and event setters only switch the mode and reset firstFlag; unlike
	/// the page flips, they leave the arrow colliders in place.
	/// </summary>
	void SetSundayWorld(){
		if(!animeFilter.activeSelf){
			animeFilter.SetActive(true);
		}
		WorldManager.worldMode = WorldManager.Mode.Saturday_Sunday;
		firstFlag = true;
	}
	
	void SetMondayWorld(){
		if(!animeFilter.activeSelf){
			animeFilter.SetActive(true);
		}
		WorldManager.worldMode = WorldManager.Mode.Monday;
		firstFlag = true;
	}
	
	void SetTuesdayWorld(){
		if(!animeFilter.activeSelf){
			animeFilter.SetActive(true);
		}
		WorldManager.worldMode = WorldManager.Mode.Tuesday;
		firstFlag = true;
	}
	
	void SetWednesdayWorld(){
		if(!animeFilter.activeSelf){
			animeFilter.SetActive(true);
		}
		WorldManager.worldMode = WorldManager.Mode.Wednesday;
		firstFlag = true;
	}
	
	void SetThursdayWorld(){
		if(!animeFilter.activeSelf){
			animeFilter.SetActive(true);
		}
		WorldManager.worldMode = WorldManager.Mode.Thursday;
		firstFlag = true;
	}
	
	void SetFridayWorld(){
		if(!animeFilter.activeSelf){
			animeFilter.SetActive(true);
		}
		WorldManager.worldMode = WorldManager.Mode.Friday;
		firstFlag = true;
	}

	void SetEvent1World(){
		if(!animeFilter.activeSelf){
			animeFilter.SetActive(true);
		}
		WorldManager.worldMode = WorldManager.Mode.Event1;
		firstFlag = true;
	}
	
	/// <summary>
	/// Update sets ReadyActive to true when any non-null entry here is active; null entries are
	/// skipped.
	/// </summary>
	[SerializeField]
	List<UnityEngine.GameObject>readyWindowList = new List<UnityEngine.GameObject>();
	public static bool ReadyActive;
	/// <summary>
	/// One-shot request that Update clears before checking whether the battle window may open.
	/// </summary>
	public static bool BattleWindowOpen;
	public MessageWindow battleWindow;
	public NoLifeWindow noLifeWindow;

	public GameObject tapJoyObject;

	/// <summary>
	/// One-shot request for sale pack 5. Update clears it; SetNextStageReadyWindow reads it without
	/// clearing.
	/// </summary>
	public static bool levelUpFlag;

	public GameObject bonusUnityAds;

	public MessageWindow rivalClearWindow;
	public MessageWindow doubleCardHelpWindow;
	public GameObject doubleCardLimited;
	public MessageWindow lockHelpWindow;
	[SerializeField] private	ItemPackManager	itemPackManager;

	/// <summary>
	/// UpdatePlayLock runs first, so the play button collider matches this frame's lock state
	/// before any window opens.
	/// </summary>
	void Update () {
		UpdatePlayLock ();
		
		if(ReadyWindowStartOpen){
			if(targetStageIcon != null){
				ReadyWindowStartOpen = false;
				// The ready window opens only when the no-life window is hidden, no ready-window
				// object is active and the window isn't already open.
				if (!noLifeWindow.noLifeWindow.gameObject.activeSelf) {
					if (!ReadyActive) {
						if (!readyWindow.openFlag) {
							// Sale packs go in priority order. Pack 1 is checked whenever lives
							// are 0 or less; packs 5 and 3 only while saleflag is still false.
							if (SaveData.instance.data.chancePoint<=0){
								saleflag = itemPackManager.CheckSale(1);
							}
							if(!saleflag && levelUpFlag){
								saleflag = itemPackManager.CheckSale(5);
								levelUpFlag = false;
							}
							if(!saleflag && (StageEndSaleFlag || StageClearSaleFlag)){
								saleflag = itemPackManager.CheckSale(3);
								StageEndSaleFlag = false;
								StageClearSaleFlag = false;
							}
							OpenReadyWindow (targetStageIcon);
						}
					}
				}
			}
		}else{
			// With no ready-window request, pack 1 is still checked every frame while lives are 0
			// or less.
			if (SaveData.instance.data.chancePoint<=0){
				saleflag = itemPackManager.CheckSale(1);
			}
			if(!saleflag && StageEndSaleFlag){
				StageEndSaleFlag = false;
				saleflag = itemPackManager.CheckSale(3);
			}
		}

		// Dropped instead of retried when the no-life window or a ready window is up, because the
		// flag is cleared first.
		if(BattleWindowOpen){
			BattleWindowOpen = false;
			if(!noLifeWindow.noLifeWindow.gameObject.activeSelf && !ReadyActive){
				if(!saleflag){
					saleflag = itemPackManager.CheckSale(6);
				}
				battleWindow.Open();
			}

		}
		
		// Recomputed after the checks above, so those checks saw last frame's value.
		bool ready = false;
		for(int i=0, count=readyWindowList.Count; i<count; i++) {
			if(readyWindowList[i] == null) continue;
			
			if(readyWindowList[i].activeSelf) ready = true;
		}
		ReadyActive = ready;
		updateSaleTimer ();
		UpdateBattle ();
	}
	
	public StageIcon targetStageIcon;
	
	public BuyDiamondButton lifePointBuyButton;

	public float copyOffsetY;

	/// <summary>
	/// Returns false for a null item or during the endless event. For a MovePlus item it also
	/// returns false when the current stage's TouchTotal field, at index stage number minus 1,
	/// parses to 0 or less. int.Parse throws on non-numeric data.
	/// </summary>
	bool MovePlusCheck(StageItem stageItem){
		if(stageItem == null || StageData.EndlessEventFlag) return false;
		bool flag = true;
		if( stageItem.itemType == BuyDiamondButton.ItemType.MovePlus) {
			int bonusMove = int.Parse(WorldManager.GetStageData( WorldManager.GetStageNumber() - 1, StageData.DataOffset.TouchTotal)) ;//$ ステージ開始時点でのBonus
			if(bonusMove <= 0)  flag = false;
		}
		return flag;
	}
	
	Vector3 pos;

	public MessageWindow readyWindow;
	
	//#	プレイボタン
	public Heart heart;
	/// <summary>
	/// Play is allowed with lives left, on a free Difficult stage, or while firstPlayTimer is
	/// positive. Otherwise the life buy window opens, but only if its button is active in the
	/// hierarchy.
	/// </summary>
	void Play() {
		bool getHeartFlag = false;
		if(WorldManager.worldMode == WorldManager.Mode.Difficult && DiamondShop.DifficultStageFree){
			getHeartFlag = true;
		}

		if(SaveData.instance.data.chancePoint>0 || getHeartFlag
		   || SaveData.instance.data.firstPlayTimer>0) {
			if(StageData.EndlessEventFlag){
				// Passes this object and the method name "PlayStage", whose body loads the stage
				// scene.
				heart.PlayAnimation(this.gameObject, "PlayStage",playButton,getHeartFlag);
			}else{
				heart.PlayAnimation(this.gameObject, "PlayStage",playButton,getHeartFlag);
			}
			// Both filters block further taps while the heart animation runs.
			readyWindow.endMyFillter.SetActive(true);
			animeFilter.SetActive(true);
			// Handles a selected double card. On the first ever use it is free: the pref is set
			// and an action record is posted. Later uses deduct the price here. The affordability
			// check happened earlier, in UseItem, against diamondDummy.
			if(doubleCard.checkSprite.gameObject.activeSelf){
				if(PlayerPrefs.GetInt("FirstDoubleCardPlay", 0) == 0){
					PlayerPrefs.SetInt("FirstDoubleCardPlay", 1);
					JsonOperation wob = JsonManager.Create(
						"https://api.example/history/insertUserAction_2",
						new string[]{
							"device_id", Global.deviceId,
							"action_category" ,"600",
							"action_state01" ,WorldManager.GetStageNumberAsServer().ToString()});
					wob.Start();
				}else{
					SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(doubleCard.buyButton.itemType);
					doubleCard.buyButton.BuySccessItem();
				}
			}
			
			// diamondDummy held the diamonds reserved by ready-window selections; the reservation
			// ends once play starts.
			header.diamondDummy = 0;
			rainbowBlock.update = false;
			bombBlock.update = false;
			crossBlock.update = false;
			slowBlock.update = false;
			movePlus.update = false;

			NewStageModeManager.stageVIPFlag = SaveData.instance.data.vip_id;

		} else{
			if( lifePointBuyButton.gameObject.activeInHierarchy ) {
				lifePointBuyButton.OpenBuyWindow();
			}
		}
		
	}
	
	/// <summary>
	/// A null icon makes OpenReadyWindow show the generic "STAGE" panel with no stars or double
	/// card.
	/// </summary>
	void PlayEndlessEvent() {
		if(StageEventFlag){
			SetEventMap();
		}else{
			StageData.EndlessEventFlag = true;
			OpenReadyWindow( null );
		}
	}

	void PlayStage(){
		SceneManager2.instance.Load("NewStage");
	}
	
	[SerializeField] StageItem doubleCard;
	
	public UILabel itemHelpLabel;
	/// <summary>
	/// Only "DoubleCard" is recognised; any other name returns at once. Toggling is allowed when
	/// the use is free, when diamonds minus the reserved diamondDummy cover the price, or when
	/// deselecting. Example: 50 diamonds, 0 reserved, price 30: selecting reserves 30, and
	/// deselecting releases it.
	/// </summary>
	void UseItem(string itemName) {
		int firstUse = 0;
		StageItem stageItem = null;
		if( itemName == "DoubleCard" ){
			stageItem = doubleCard;
			if(PlayerPrefs.GetInt("FirstDoubleCardPlay", 0) == 0){
				firstUse = 1;
			}
		}
		if(stageItem == null) return;

		int buyPrice = BuyDiamondButton.GetPriceButton(stageItem.buyButton.itemType);
		// The help text changes even when the toggle is refused.
		itemHelpLabel.text = BuyDiamondButton.GetDescriptionTextNonNewLine(stageItem.buyButton.itemType);
		if(firstUse > 0 || SaveData.instance.data.diamondPoint - header.diamondDummy >= buyPrice || stageItem.checkSprite.gameObject.activeSelf) {
			if(!stageItem.checkSprite.gameObject.activeSelf) {
				stageItem.checkSprite.gameObject.SetActive(true);
			}else {
				stageItem.checkSprite.gameObject.SetActive(false);
			}
			// DoubleSheat always mirrors the check sprite, so the stage reads the final selection.
			NewStageModeManager.DoubleSheat = stageItem.checkSprite.gameObject.activeSelf;

			if(itemName == "DoubleCard" ){
				// A free first use returns here, before diamondDummy changes, so nothing is
				// reserved for it.
				if(PlayerPrefs.GetInt("FirstDoubleCardPlay", 0) == 0){
					return;
				}
			}
			if(firstUse <= 0){
				if(stageItem.checkSprite.gameObject.activeSelf) {
					header.diamondDummy += buyPrice;
				}else {
					header.diamondDummy -= buyPrice;
				}
			}
			
		}else{
			// Not enough unreserved diamonds sets the shop window's open flag.
			diamondShopWindow.openFlag = true;
		}
	}

	/// <summary>
	/// When the map requests an automatic next stage, the filter blocks input. The exception is
	/// Normal mode with TitletoTutorial 1 at stage 2, where it returns first.
	/// </summary>
	void InitNextStageMotion(){
		if(StageMapManager.autoNextStageOpen){
			if(WorldManager.worldMode == WorldManager.Mode.Normal && DiamondShop.TitletoTutorial == 1 && WorldManager.GetStageNumber() == 2){
				return;
			}
			if(!animeFilter.activeSelf){
				animeFilter.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Opens the ready window for the stageIcon field, not targetStageIcon. Unlike Update, pack 3
	/// here is checked whenever the earlier checks return false, with no sale flag needed.
	/// </summary>
	void SetNextStageReadyWindow(){
		if(animeFilter.activeSelf){
			animeFilter.SetActive(false);
		}
		unlockManager.CheckUnlockItem();
		if(header.saleWindowOpenFlag){
			header.saleWindow.Open();
		}
		MainManager.instance.OpenInformationDialog(5);

		if (SaveData.instance.data.chancePoint<=0){
			saleflag = itemPackManager.CheckSale(1);
		}
		if(!saleflag && levelUpFlag){
			saleflag = itemPackManager.CheckSale(5);
		}
		if(!saleflag){
			saleflag = itemPackManager.CheckSale(3);
		}
		OpenReadyWindow(stageIcon);
	}

	void OpenClearRival(){
	}

	public GameObject treasureWindow;
	public UISprite treasureSprite;
	public UISprite treasureItem;
	public UILabel treasureNum;
	public UISprite treasureCheck;
	public GameObject descriptionWindow;
	public UILabel descriptionLabel;
	public UISprite catSprite;
	public GameObject draggablePanel;
	public StageItem rainbowBlock;
	public StageItem bombBlock;
	public StageItem crossBlock;
	public StageItem slowBlock;
	public StageItem movePlus;

	 [SerializeField]	List<UISprite>readyStars;
	 [SerializeField]	UILabel stageNumLabel;
	 [SerializeField]	UILabel itemSelectLabel;

	public UISprite massSpriteBase;
	public List<UISprite>massSpriteList;
	public GameObject playButton;
	public GameObject playEventButton;
	[SerializeField]	Header header;
	public StageIcon stageIcon;
	
	bool saleflag = false;

	public	const int UNLOCK_BATTLE				= 2;


	public UILabel stageStarNum;
	/// <summary>
	/// Shows the total from WorldManager.getStageStarsNum.
	/// </summary>
	void InitStageStarNum() {
		stageStarNum.text = WorldManager.getStageStarsNum().ToString();
	}
	
	/// <summary>
	/// Fills the ready panel for WorldManager's current stage, index. A null stageIcon leaves ll at
	/// 0, so every star shows empty.
	/// </summary>
	public  void OpenReadyWindow(StageIcon stageIcon) {
	

	if(stageIcon != null) {
			stageIcon.SetStageData();
		}
		
		readyWindow.openFlag = true;

		int ll = 0;
		int index = WorldManager.GetStageNumber();
		if( stageIcon != null ){
			List<int> stageStars = WorldManager.GetStageStars();
			
			// Bounds check: a stage with no stars entry yet counts as 0 stars.
			if(stageStars != null && stageStars.Count > index - 1 ){
				ll = stageStars[index - 1];
			}
			stageNumLabel.text = "STAGE:" + index;
			// DoubleCardType 0 hides the card. Type 1 shows it only in Normal mode within
			// DoubleCardMinStage..DoubleCardMaxStage, never on stage 1. Type 2 shows it on any
			// stage but 1.
			if (DiamondShop.DoubleCardType == 0) {
				doubleCard.gameObject.SetActive (false);
			} else if (DiamondShop.DoubleCardType == 1) {
				if (WorldManager.worldMode == WorldManager.Mode.Normal && DiamondShop.DoubleCardMinStage <= index && DiamondShop.DoubleCardMaxStage >= index && index != 1) {
					// The help window opens once ever. Until the first paid play, the card is
					// labelled free and selected automatically through UseItem.
					if (PlayerPrefs.GetInt ("FirstDoubleCard", 0) == 0) {
						doubleCardHelpWindow.Open ();
						PlayerPrefs.SetInt ("FirstDoubleCard", 1);
					}
					if (PlayerPrefs.GetInt ("FirstDoubleCardPlay", 0) == 0) {
						doubleCard.priceLabel.text = "Free";
						if (!doubleCard.checkSprite.gameObject.activeSelf) {
							UseItem ("DoubleCard");
						}
					}
					doubleCardLimited.SetActive (true);
					doubleCard.gameObject.SetActive (true);
				} else {
					doubleCard.gameObject.SetActive (false);
				}
			} else if (DiamondShop.DoubleCardType == 2) {
				if (index != 1) {
					if (PlayerPrefs.GetInt ("FirstDoubleCard", 0) == 0) {
						doubleCardHelpWindow.Open ();
						PlayerPrefs.SetInt ("FirstDoubleCard", 1);
					}
					if (PlayerPrefs.GetInt ("FirstDoubleCardPlay", 0) == 0) {
						doubleCard.priceLabel.text = "Free";
						if (!doubleCard.checkSprite.gameObject.activeSelf) {
							UseItem ("DoubleCard");
						}
					}
					doubleCard.gameObject.SetActive (true);
				} else {
					doubleCard.gameObject.SetActive (false);
				}
			}
		}else{
			stageNumLabel.text = "STAGE";
		}
		// The first ll slots are filled and enlarged to 110, with a different sprite in Difficult;
		// the rest are empty at 100. Example: ll 2 with three slots gives two filled and one
		// empty.
		for(int i=0, count=readyStars.Count; i<count; i++) {
			if(readyStars[i] == null) continue;

			
			if(ll > i) {
				if(WorldManager.worldMode == WorldManager.Mode.Difficult) {
					readyStars[i].spriteName = "result_star_3";
				}else{
					readyStars[i].spriteName = "result_star_1";
				}
				readyStars[i].SetDimensions(110,110);
			}else{
				readyStars[i].spriteName = "result_star_2";
				readyStars[i].SetDimensions(100,100);
			}
		}

		if(MainManager.instance.GetLanguageIsJapanese(false)) {
			itemSelectLabel.text =  "アイテムを選ぶ";
		}else{
			itemSelectLabel.text = "Choose items";
		}
		
		// Locks only Normal-mode stages at or past playLockStage. The fields set here feed the
		// labels in UpdatePlayLock. Example: min 21 with a max count of 10 gives stage range 21 to
		// 30.
		bool lockCheck = (index >= SaveData.instance.data.playLockStage && WorldManager.worldMode == WorldManager.Mode.Normal);
		if (lockCheck) {
			stageMin = SaveData.instance.CheckPlayLockStageMinNum();
			stageMax = stageMin + SaveData.instance.CheckPlayLockStageMaxNum()-1;
			totalStarNum = SaveData.instance.CalcPlayLockStageStarNum();
			needStarNum = SaveData.instance.CalcNeedPlayLockStageStarNum();

			if(SaveData.instance.data.playLockTimer <= 0){
				// Starts the unlock timer at most once per manager instance (playLockTimerflg). It
				// starts only when the timer has run out and the timer feature is on, then saves.
				if(DiamondShop.unlockTimerAcative == 1 && !playLockTimerflg){
					SaveData.instance.data.playLockTimer = SaveData.instance.GetPlayLockTime();
					playLockTimerflg = true;
					SaveData.instance.Save();
				}
			}
		}
		playLock.gameObject.SetActive(lockCheck);
		// UpdatePlayLock disables the play button collider while this shared flag is set.
		SaveData.instance.playLockFlag = lockCheck;
		if (lockCheck) {
			// The unlock tween shrinks and spins this sprite, so it is reset for each newly locked
			// stage.
			playLockSprite.transform.localScale = Vector3.one;
			playLockSprite.transform.localEulerAngles = Vector3.zero;
			playLockAnimeFlag = false;
		}

		// The reward is hidden for cat icons. The check mark shows once the stage has at least one
		// star.
		if(stageIcon && stageIcon.treasureFlag) {
			if(!stageIcon.catFlag) {
				treasureWindow.SetActive(true);
				BuyDiamondWindow.SetSpriteName(treasureItem, stageIcon.treasureCategory, 1);
				treasureNum.text = "x" + stageIcon.treasureNum;
			}else{
				treasureWindow.SetActive(false);
			}
			if(ll > 0) {
				treasureCheck.gameObject.SetActive(true);
			}else{
				treasureCheck.gameObject.SetActive(false);
			}
		}else{
			treasureWindow.SetActive(false);
		}
		
		// Builds a 5x5 preview. The 25 cell sprites are cloned from massSpriteBase whenever the
		// list holds fewer than 25, spaced 48 right and down, and reused on later opens. Cell (i,
		// j) reads character i*5+j of the stage's block string, which needs at least 25
		// characters. Example: i 1, j 2 reads character 7 at base x+96, y-48.
		for(int i=0;i<5;i++){
			for(int j=0;j<5;j++){
				if(massSpriteList.Count < 5 * 5) {
					GameObject spriteObject = (GameObject)UnityEngine.Object.Instantiate(massSpriteBase.gameObject);
					spriteObject.transform.parent = massSpriteBase.transform.parent;
					spriteObject.transform.localPosition = new Vector3( massSpriteBase.transform.localPosition.x + j*48.0f, massSpriteBase.transform.localPosition.y-i*48.0f, 0);
					spriteObject.transform.localScale = massSpriteBase.transform.localScale;
					massSpriteList.Add(spriteObject.GetComponent<UISprite>());
				}
				char ch = WorldManager.GetStageData(WorldManager.GetStageNumber()-1,StageData.DataOffset.Blocks)[i*5+j];
				if(ch == '1'){
					massSpriteList[i*5+j].spriteName = "ready_mass_2";
				}else if(ch == 'd'){
					massSpriteList[i*5+j].spriteName = "ready_mass_4";
				}else if(ch == 'D'){
					massSpriteList[i*5+j].spriteName = "ready_mass_4_2";
				}else if(ch == 'f'){
					massSpriteList[i*5+j].spriteName = "ready_mass_3";
				}else if(ch == 's'){
					massSpriteList[i*5+j].spriteName = "ready_mass_5";
				}else if(ch == 'm'){
					massSpriteList[i*5+j].spriteName = "ready_mass_6";
				}else if(ch == 'M'){
					massSpriteList[i*5+j].spriteName = "ready_mass_6_2";
				}else if(ch == 'b'){
					massSpriteList[i*5+j].spriteName = "ready_mass_7";
				}else if(ch == 'r'){
					massSpriteList[i*5+j].spriteName = "ready_mass_8";
				}else if(ch == 'R'){
					massSpriteList[i*5+j].spriteName = "ready_mass_8_2";
				}else if(ch == 'c'){
					massSpriteList[i*5+j].spriteName = "ready_mass_9";
				}else if(ch == 'C'){
					massSpriteList[i*5+j].spriteName = "ready_mass_9_2";
				}else if(ch == 'g'){
					massSpriteList[i*5+j].spriteName = "ready_mass_10";
				}else if(ch == 'G'){
					massSpriteList[i*5+j].spriteName = "ready_mass_10_2";
				}else if(ch == 't'){
					massSpriteList[i*5+j].spriteName = "ready_mass_11";
				}else if(ch == 'B'){
					massSpriteList[i*5+j].spriteName = "ready_mass_12";
				}else if(ch == 'l'){
					massSpriteList[i*5+j].spriteName = "ready_mass_13";
				}else if(ch == 'L'){
					massSpriteList[i*5+j].spriteName = "ready_mass_13_2";
				}else if(ch == 'i'){
					massSpriteList[i*5+j].spriteName = "ready_mass_14";
				}else if(ch == 'I'){
					massSpriteList[i*5+j].spriteName = "ready_mass_14_2";
				}else if(ch == 'h'){
					massSpriteList[i*5+j].spriteName = "ready_mass_15";
				}else if(ch == 'H'){
					massSpriteList[i*5+j].spriteName = "ready_mass_15_2";
				}else if(ch == 'w'){
					massSpriteList[i*5+j].spriteName = "ready_mass_19";
				}else if(ch == 'W'){
					massSpriteList[i*5+j].spriteName = "ready_mass_19_2";
				}else if(ch == 'a'){
					massSpriteList[i*5+j].spriteName = "ready_mass_16";
				}else if(ch == 'A'){
					massSpriteList[i*5+j].spriteName = "ready_mass_16_2";
				}else if(ch == 'o'){
					massSpriteList[i*5+j].spriteName = "ready_mass_17";
				}else if(ch == 'O'){
					massSpriteList[i*5+j].spriteName = "ready_mass_18";
				}else{
					massSpriteList[i*5+j].spriteName = "ready_mass_1";
				}
			}
		}
		// Without a rival reward, the flags are cleared so OpenFirstRivalRewardWindow does nothing
		// and the stage gets no rival number.
		if(stageIcon != null && stageIcon.firstRiwardFlag > 0){
			SetFirstRivalRewardWindow(stageIcon);
		}else{
			firstRivalWindowOpenFlag = false;
			NewStageModeManager.firstRivalFlag = 0;
		}
	}
	
	/// <summary>
	/// Runs every frame from Update and formats seconds as HH:MM:SS. Example: 3725 gives 01:02:05.
	/// Hours are not wrapped, so 100 or more shows three digits.
	/// </summary>
	public void updateSaleTimer(){
		button.SetActive (SaveData.instance.data.salePlayTimer>0);
		if(SaveData.instance.data.salePlayTimer>0){
			string s = ((int)(SaveData.instance.data.salePlayTimer/60/60)).ToString("00")
					+":"+((int)(SaveData.instance.data.salePlayTimer/60) % 60).ToString("00")
					+":"+((int)(SaveData.instance.data.salePlayTimer % 60)).ToString("00");
			saleTimer.text = s;
		}
	}
	
	public UILabel bingocard1Label;
	public UILabel bingocard2Label;
	public UILabel bingocard3Label;
	public UILabel bingocard4Label;

	public MessageWindow connectWindow;
	public UnityEngine.GameObject button;
	public UILabel saleTimer;

	int cardprice;
	public UnityEngine.GameObject vipPriceLabel1;

	public UnityEngine.GameObject vipPriceLabel2;

	public UnityEngine.GameObject vipPriceLabel3;

	public UnityEngine.GameObject vipPriceLabel4;
	/// <summary>
	/// Runs every frame. The VIP tier takes a percentage off BingoCardPrice with integer division.
	/// Example: price 100 at 20 percent gives 100 - 2000/100 = 80; price 15 at 10 percent gives 15
	/// - 1 = 14.
	/// </summary>
	public void UpdateBattle() {
		if (SaveData.instance.data.vip_id > 0) {
			if (SaveData.instance.data.vip_id == 1) {
				cardprice = DiamondShop.BingoCardPrice - (DiamondShop.VipBronzeCoinCost * DiamondShop.BingoCardPrice) / 100;
			} else if (SaveData.instance.data.vip_id == 2) {
				cardprice = DiamondShop.BingoCardPrice - (DiamondShop.VipSilverCoinCost * DiamondShop.BingoCardPrice) / 100;
			} else if (SaveData.instance.data.vip_id == 3) {
				cardprice = DiamondShop.BingoCardPrice - (DiamondShop.VipGoldCoinCost * DiamondShop.BingoCardPrice) / 100;
			} else if (SaveData.instance.data.vip_id == 4) {
				cardprice = DiamondShop.BingoCardPrice - (DiamondShop.VipPlatinumCoinCost * DiamondShop.BingoCardPrice) / 100;
			}
			vipPriceLabel1.SetActive (true);
			vipPriceLabel2.SetActive (true);
			vipPriceLabel3.SetActive (true);
			vipPriceLabel4.SetActive (true);
		} else {
			cardprice = DiamondShop.BingoCardPrice;
			vipPriceLabel1.SetActive (false);
			vipPriceLabel2.SetActive (false);
			vipPriceLabel3.SetActive (false);
			vipPriceLabel4.SetActive (false);
		}
		// The four labels show the cost of 1 to 4 cards at the current cardprice.
		bingocard1Label.text = "x" + cardprice;
		bingocard2Label.text = "x" + (2*cardprice);
		bingocard3Label.text = "x" + (3*cardprice);
		bingocard4Label.text = "x" + (4*cardprice);
	}

	/// <summary>
	/// Relies on cardprice set by UpdateBattle. Numbers outside 1 to 4 leave the price at 0 and
	/// BingoCardNum unchanged. Coins are deducted and saved before the connect window opens with a
	/// random auto-close of 3 to 8 seconds. Short of coins, the coin shop opens instead.
	/// </summary>
	public void PlayBattle(string no)
	{
		int price=0;
		switch (int.Parse (no)) {
		case 1:
			price = cardprice;
			BattleBlockManager.BingoCardNum = 1;
			break;
		case 2:
			price = 2*cardprice;
			BattleBlockManager.BingoCardNum = 2;
			break;
		case 3:
			price = 3*cardprice;
			BattleBlockManager.BingoCardNum = 3;
			break;
		case 4:
			price = 4*cardprice;
			BattleBlockManager.BingoCardNum = 4;
			break;
		}
		if(SaveData.instance.data.coinNum>=price)
		{
			SaveData.instance.data.coinNum -= price;
			SaveData.instance.Save();
			connectWindow.autoCloseTime = UnityEngine.Random.Range(3f, 8f);
			connectWindow.Open();
		}
		else
		{
			header.OpenCoinShopWindow();
		}
	}
	
	public void SceneBattle()
	{
		SceneManager2.instance.Load("Battle");
	}

	public void OpenBattle(){
			battleWindow.Open();
	}

	/// <summary>
	/// Shuffles rivalNameList in place with Fisher–Yates, using a new time-seeded System.Random on
	/// each call.
	/// </summary>
	public void RivalNameShulle(){
		System.Random random = new System.Random();
		int n = rivalNameList.Length;
		while (n > 1) {
			n--;
			int k = random.Next (n + 1);
			string value = rivalNameList [k];
			rivalNameList [k] = rivalNameList [n];
			rivalNameList [n] = value;
		}
	}

	/// <summary>
	/// Its value stores the four rivals as "stage_name_icon" entries joined by '&amp;'.
	/// </summary>
	private const string firstRivalKey2 = "firstRivalKey2";
	string[] rivalNameList = {"Kito","Marun","Delpha","Tobin","Rusty","Garvo","Selia","Pippa","Vesna","Orlan"};
	public List<firstRival> firstRivalList = new List<firstRival> ();

	public class firstRival {
		public string username;
		public int stageNo;
		public int iconNo;
	}

	/// <summary>
	/// With nothing saved and fewer than 6 stageStars entries, it shuffles the names, takes the
	/// first four, assigns stages from DiamondShop and random icons 2 to 14, saves them and posts
	/// an action record. With 6 or more entries it creates nothing and checks again on each Start.
	/// </summary>
	public void InitFirstRivals(){
		string s = PlayerPrefs.GetString (firstRivalKey2, string.Empty);
		if (s == string.Empty) {
			if(SaveData.instance.data.stageStars.Count < 6){
				RivalNameShulle();
				int rivalNameIndex = 0;
				firstRival first_1 = new firstRival ();
				first_1.stageNo = DiamondShop.FirstRivalStage1;
				first_1.username = rivalNameList[rivalNameIndex];
				// Random.Range with ints excludes the maximum, so icons are 2 to 14.
				first_1.iconNo = UnityEngine.Random.Range (2, 15);
				firstRivalList.Add (first_1);
				rivalNameIndex++;
				firstRival first_2 = new firstRival ();
				first_2.stageNo = DiamondShop.FirstRivalStage2;
				first_2.username = rivalNameList[rivalNameIndex];
				first_2.iconNo = UnityEngine.Random.Range (2, 15);
				firstRivalList.Add (first_2);
				rivalNameIndex++;
				firstRival first_3 = new firstRival ();
				first_3.stageNo = DiamondShop.FirstRivalStage3;
				first_3.username = rivalNameList[rivalNameIndex];
				first_3.iconNo = UnityEngine.Random.Range (2, 15);
				firstRivalList.Add (first_3);
				rivalNameIndex++;
				firstRival first_4 = new firstRival ();
				first_4.stageNo = DiamondShop.FirstRivalStage4;
				first_4.username = rivalNameList[rivalNameIndex];
				first_4.iconNo = UnityEngine.Random.Range (2, 15);
				firstRivalList.Add (first_4);
				string save = first_1.stageNo + "_" + first_1.username + "_" + first_1.iconNo + "&" + 
						first_2.stageNo + "_" + first_2.username + "_" + first_2.iconNo + "&" + 
						first_3.stageNo + "_" + first_3.username + "_" + first_3.iconNo + "&" + 
						first_4.stageNo + "_" + first_4.username + "_" + first_4.iconNo;
				
				PlayerPrefs.SetString(firstRivalKey2, save);
				List<string> vital = new List<string>();
				vital.Add("device_id");
				vital.Add(Global.deviceId);
				vital.Add("action_category");
				vital.Add("202");
				vital.Add("action_state01");
				vital.Add("0");
				JsonOperation wob = JsonManager.Create(
					"https://api.example/history/insertUserAction_2",
					vital.ToArray());
				wob.Start();
			}
		} else {
			// Parsing stops at the first entry that doesn't split into 3 parts, keeping the
			// entries added before it. Names must not contain '_' or '&'.
			string[] _tmp = s.Split('&');
			for (int i = 0; i < _tmp.Length; i++) {
				string[] _array = _tmp [i].Split ('_');
				if (_array.Length == 3) {
					firstRival entry = new firstRival ();
					entry.stageNo = int.Parse (_array [0]);
					entry.username = _array [1];
					entry.iconNo = int.Parse (_array [2]);
					firstRivalList.Add (entry);
				} else {
					return;
				}
			}
		}
	}

	[SerializeField]	UISprite userAvatar;
	[SerializeField]	UILabel username;
	[SerializeField]	UILabel itemno;
	[SerializeField]	MessageWindow firstRivalWindow;
	private bool firstRivalWindowOpenFlag;
	[SerializeField]	UISprite itemSprite;
	/// <summary>
	/// FirstRivalIncentive holds "category_count" entries joined by '&amp;'. firstRiwardFlag n
	/// reads entry n-1 and points nextRivalstage at rival n+1's stage. Example: entry "3_5" with
	/// flag 1 shows "x5" with category 3's sprite. Flag 4 has no next rival, and flags outside 1 to
	/// 4 set only the avatar and name.
	/// </summary>
	public void SetFirstRivalRewardWindow(StageIcon stageIcon){
		userAvatar.spriteName = stageIcon.avatarIcon.spriteName;
		username.text = stageIcon.user_name;

		string[] _s = DiamondShop.FirstRivalIncentive.Split('&');
		if(stageIcon.firstRiwardFlag==1){
			string[] _i1 = _s[0].Split('_');
			itemno.text = "x" + _i1[1];
			BuyDiamondWindow.SetSpriteName(itemSprite, (BuyDiamondWindow.Category)int.Parse(_i1[0]), 0);
			NewStageModeManager.firstRivalFlag = 1;//次に倒すライバル番号 
			NewStageModeManager.nextRivalstage = DiamondShop.FirstRivalStage2;
		}else if(stageIcon.firstRiwardFlag==2){
			string[] _i2 = _s[1].Split('_');
			itemno.text = "x" + _i2[1];
			BuyDiamondWindow.SetSpriteName(itemSprite, (BuyDiamondWindow.Category)int.Parse(_i2[0]), 0);
			NewStageModeManager.firstRivalFlag = 2;//次に倒すライバル番号 
			NewStageModeManager.nextRivalstage = DiamondShop.FirstRivalStage3;
		}else if(stageIcon.firstRiwardFlag==3){
			string[] _i3 = _s[2].Split('_');
			itemno.text = "x" + _i3[1];
			BuyDiamondWindow.SetSpriteName(itemSprite, (BuyDiamondWindow.Category)int.Parse(_i3[0]), 0);
			NewStageModeManager.firstRivalFlag = 3;//次に倒すライバル番号 
			NewStageModeManager.nextRivalstage = DiamondShop.FirstRivalStage4;
		}else if(stageIcon.firstRiwardFlag==4){
			string[] _i4 = _s[3].Split('_');
			itemno.text = "x" + _i4[1];
			BuyDiamondWindow.SetSpriteName(itemSprite, (BuyDiamondWindow.Category)int.Parse(_i4[0]), 0);
			NewStageModeManager.firstRivalFlag = 4;//次に倒すライバル番号 
		}
		firstRivalWindowOpenFlag = true;
	}

	/// <summary>
	/// Opens only after SetFirstRivalRewardWindow; each OpenReadyWindow without a reward clears the
	/// flag.
	/// </summary>
	public void OpenFirstRivalRewardWindow(){
		if(firstRivalWindowOpenFlag){
			firstRivalWindow.Open();
		}
	}

	public GameObject animeFilter;
	public void DailyMissionPlay(){
		NewStageModeManager.dailyMission = true;
		// Maps the login day count into 1 to 10. Example: day 23 gives 3, and day 30 gives 10, not
		// 0.
		NewStageModeManager.dailyMissionStageNo = (SaveData.instance.data.totalLoginDay % 10) == 0 ? 10 : (SaveData.instance.data.totalLoginDay % 10);
		List<string> vital = new List<string>();
		vital.Add("device_id");
		vital.Add(Global.deviceId);
		vital.Add("action_category");
		vital.Add("400");
		vital.Add("action_state01");
		vital.Add("0");
		JsonOperation wob = JsonManager.Create(
			"https://api.example/history/insertUserAction_2",
			vital.ToArray());
		wob.Start();
		PlayerPrefs.SetInt ("DailyPlayToStage", 1);
		PlayerPrefs.SetInt ("DailyPlayToParty", 1);
		PlayerPrefs.SetInt ("DailyPlayToBattle", 1);
		PlayerPrefs.SetInt ("DailyPlayToChallenge", 1);
		SceneManager2.instance.Load("NewStage");
	}

	public BoxCollider buyLockStageButton;
	public BoxCollider playButtonCollider;
	/// <summary>
	/// Picks the battle count needed for the next battle unlock from unlockstrokeNum, indexed by
	/// unlockBattle. Past the table it adds 50 per extra unlock. Example: 31 entries ending at
	/// 1450, so unlockBattle 31 gives 1500 and 33 gives 1600. unlockBattle must not be negative.
	/// </summary>
	void InitPlayLock(){
		if(SaveData.instance.data.unlockBattle < unlockstrokeNum.Length){
			unlockStrokeTarget = unlockstrokeNum[SaveData.instance.data.unlockBattle];
		}else{
			unlockStrokeTarget = unlockstrokeNum[unlockstrokeNum.Length-1] + 50 * (SaveData.instance.data.unlockBattle - unlockstrokeNum.Length + 1);
		}

		if(unlockFacebookFlag && DiamondShop.FacebookFlag){
			unlockFacebookObject.SetActive(true);
		}else{
			unlockFacebookObject.SetActive(false);
		}
	}
	public GameObject playLock;
	public BoxCollider playLockCollider;
	public UISprite playLockSprite;
	bool playLockTimerflg;
	public GameObject playLockAnimeFilter;
	int[] unlockstrokeNum = {3,10,30,60,100,200,250,300,350,400,450,500,550,600,650,700,750,800,850,900,950,1000,1050,1100,1150,1200,1250,1300,1350,1400,1450};
	public ParticleSystem playLockParticle;
	bool playLockAnimeFlag;
	public MessageWindow playLockWindow;
	public MessageWindow playLockTextWindow;
	public BuyDiamondWindow diamondItemInfoWindow;
	public UILabel unlockTitleLabel;
	public UISprite unlockBackground;
	public GameObject unlockButtonObject;
	public GameObject unlockBuyObject;
	public GameObject unlockDiamondObject;
	public GameObject unlockStarObject;
	public GameObject unlockTimeObject;
	public GameObject unlockStrokeObject;
	public GameObject unlockFacebookObject;
	public UILabel unlockTimeTitleLabel;
	public UILabel unlockTimeLabel;
	public UILabel unlockDiamondTitleLabel;
	public UILabel unlockDiamondLabel;
	public UILabel unlockStarTitleLabel;
	public UILabel unlockStarLabel;
	public UILabel unlockTicketTitleLabel;
	public UILabel unlockTicketLabel;
	public UILabel unlockFacebookTitleLabel;
	public UILabel unlockFacebookLabel;
	public UILabel unlockStrokeTitleLabel;
	public UILabel unlockStrokeLabel;
	public UILabel unlockSaleTitleLabel;
	public UILabel unlockSaleLabel;
	public UISprite unlockSaleFrame;
	public MessageWindow diamondShopWindow;
	int stageMin;
	int stageMax;
	int totalStarNum;
	int needStarNum;
	int unlockStrokeTarget;
	bool unlockFacebookFlag;
	bool unlockTimeFlag = true;
	/// <summary>
	/// The labels refresh only while the lock window is open. Countdown example: 3725 seconds gives
	/// 01:02:05. The panel layout depends on whether sale 2 is active and on the timer state.
	/// </summary>
	void UpdatePlayLock(){
		if(playLockWindow.openFlag){
			float _time = 0;
			string _timeString = string.Empty;
			if(unlockTimeFlag){
				_time = SaveData.instance.data.playLockTimer;
				if(_time < 0){
					_time = 0;
				}
				_timeString = ((int)(_time/60/60) % 60).ToString("00") + ":" + ((int)(_time/60) % 60).ToString("00") + ":" +
					((int)_time % 60).ToString("00");
			}
			if(MainManager.instance.GetLanguageIsJapanese(false)) {
				unlockTitleLabel.text = "ステージをアンロック！";
				unlockTimeTitleLabel.text = "時間でアンロック";
				unlockTimeLabel.text = _timeString;
				unlockDiamondTitleLabel.text = "ダイヤでアンロック";
				unlockDiamondLabel.text = "x" + SaveData.instance.GetPlayLockStageUnlockDiamond();
				unlockStarTitleLabel.text = "ステージ" + stageMin + "～" + stageMax + "の★の数";
				unlockStarLabel.text = totalStarNum + "/" + needStarNum;
				unlockTicketTitleLabel.text = "チケットでアンロック";
				unlockTicketLabel.text = "￥99";
				unlockFacebookTitleLabel.text = "友達招待でアンロック";
				unlockFacebookLabel.text = "友達招待";
				unlockStrokeTitleLabel.text = "Battleでアンロック";
				unlockStrokeLabel.text = SaveData.instance.data.battleNum + "/\n" + unlockStrokeTarget;
				// With sale 2 active, the buy row is shown and the other rows shift to make space.
				if(MainManager.instance.CheckSale(2)){
					unlockSaleLabel.text = "確認する";
					unlockSaleTitleLabel.text = "今だけアイテムを購入して解除！";
					unlockSaleFrame.color = Color.white;

					unlockBuyObject.SetActive(true);
					if(SaveData.instance.data.playLockTimer <= 0 || DiamondShop.unlockTimerAcative == 1){
						unlockBuyObject.transform.localPosition = new Vector3(0,-207,0);
						unlockDiamondObject.transform.localPosition = new Vector3(0,59,0);
						unlockStarObject.transform.localPosition = new Vector3(0,-76,0f);
						unlockStrokeObject.SetActive(false);
					}else{
						unlockBuyObject.transform.localPosition = new Vector3(0,-212,0);
						unlockDiamondObject.transform.localPosition = new Vector3(0,54,0);
						unlockStarObject.transform.localPosition = new Vector3(0,-81,0f);
						unlockStrokeObject.transform.localPosition = new Vector3(0,-81,0);
						unlockStrokeObject.SetActive(true);
					}
				}else{
					unlockSaleLabel.text = "確認する";
					unlockSaleTitleLabel.text = "現在購入することは出来ません。";
					unlockSaleLabel.color = Color.gray;
					unlockSaleFrame.color = Color.gray;

					unlockBuyObject.SetActive(false);
					if(SaveData.instance.data.playLockTimer <= 0){
						unlockDiamondObject.transform.localPosition = new Vector3(0,125,0);
						unlockStarObject.transform.localPosition = new Vector3(0,-10,0f);
						unlockStrokeObject.transform.localPosition = new Vector3(0,-150,0);
					}else{
						unlockDiamondObject.transform.localPosition = new Vector3(0,0,0);
						unlockStarObject.transform.localPosition = new Vector3(0,-155,0f);
						unlockStrokeObject.SetActive(false);
					}
				}

			}else{
				unlockTitleLabel.text = "Stage unlock！";
				unlockTimeTitleLabel.text = "Unlock time";
				unlockTimeLabel.text = _timeString;
				unlockDiamondTitleLabel.text = "Unlock Diamond";
				unlockDiamondLabel.text = "x" + SaveData.instance.GetPlayLockStageUnlockDiamond();
				unlockStarTitleLabel.text = "Unlock stars";
				unlockStarTitleLabel.text = "Stage" + stageMin + "～" + stageMax + " total star";
				unlockStarLabel.text = totalStarNum + "/" + needStarNum;
				unlockTicketTitleLabel.text = "Unlock ticket";
				unlockTicketLabel.text = "＄0.99";
				unlockFacebookTitleLabel.text = "Unlock invitation";
				unlockFacebookLabel.text = "Invitation";
				unlockStrokeTitleLabel.text = "Unlock total times Battle";
				unlockStrokeLabel.text = SaveData.instance.data.battleNum + "/\n" + unlockStrokeTarget;

				if(MainManager.instance.CheckSale(2)){
					unlockSaleLabel.text = "Confirmation";
					unlockSaleTitleLabel.text = "Buy items and release only now.";
					unlockSaleFrame.color = Color.white;

					unlockBuyObject.SetActive(true);
					if(SaveData.instance.data.playLockTimer <= 0 || DiamondShop.unlockTimerAcative == 1){
						unlockBuyObject.transform.localPosition = new Vector3(0,-207,0);
						unlockDiamondObject.transform.localPosition = new Vector3(0,59,0);
						unlockStarObject.transform.localPosition = new Vector3(0,-76,0f);
						unlockStrokeObject.SetActive(false);
					}else{
						unlockBuyObject.transform.localPosition = new Vector3(0,-212,0);
						unlockDiamondObject.transform.localPosition = new Vector3(0,54,0);
						unlockStarObject.transform.localPosition = new Vector3(0,-81,0f);
						unlockStrokeObject.transform.localPosition = new Vector3(0,-81,0);
						unlockStrokeObject.SetActive(true);
					}
				}else{
					unlockSaleLabel.text = "Confirmation";
					unlockSaleTitleLabel.text = "It is outside the sales period.";
					unlockSaleLabel.color = Color.gray;
					unlockSaleFrame.color = Color.gray;

					unlockBuyObject.SetActive(false);
					if(SaveData.instance.data.playLockTimer <= 0 || DiamondShop.unlockTimerAcative == 1){
						unlockDiamondObject.transform.localPosition = new Vector3(0,125,0);
						unlockStarObject.transform.localPosition = new Vector3(0,-10,0f);
						unlockStrokeObject.transform.localPosition = new Vector3(0,-150,0);
					}else{
						unlockDiamondObject.transform.localPosition = new Vector3(0,0,0);
						unlockStarObject.transform.localPosition = new Vector3(0,-155,0f);
						unlockStrokeObject.SetActive(false);
					}
				}
			}
		}

		// Once unlocked with the timer expired, an open lock window and its shops are closed
		// first. On a later frame, with the window gone, the shrink-and-spin tween starts once,
		// guarded by playLockAnimeFlag. Its completion calls PlayLockTweenEnd by name.
		if (SaveData.instance.playUnlockFlag && SaveData.instance.data.playLockTimer<=0) {
			playLockCollider.enabled = false;
			playLockAnimeFilter.gameObject.SetActive(true);
			if(playLockWindow.window.activeSelf){
				if(playLockWindow.openFlag){
					playLockWindow.openFlag = false;
				}
				diamondItemInfoWindow.Close();
				diamondShopWindow.Close();
			}else if(!playLockAnimeFlag){
				playLockAnimeFlag = true;
				MainManager.instance.PlaySound(MainManager.SoundType.StageLockOpen);
				iTween.ScaleTo (playLockSprite.gameObject, iTween.Hash ("scale", Vector3.zero, "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInBounce, "oncompletetarget", this.gameObject, "oncomplete", "PlayLockTweenEnd"));
				iTween.RotateTo (playLockSprite.gameObject, iTween.Hash ("z", 720, "time", 0.9f));
			}
		} else {
			playLockCollider.enabled = true;
			playLockAnimeFilter.gameObject.SetActive(false);
		}

		// Taps reach the play button only while no lock is flagged.
		playButtonCollider.enabled = !SaveData.instance.playLockFlag;
	}

	/// <summary>
	/// Clearing both flags lets the next UpdatePlayLock re-enable the play button and stops the
	/// unlock branch from running again.
	/// </summary>
	void PlayLockTweenEnd(){
		playLock.gameObject.SetActive(false);
		SaveData.instance.playLockFlag = false;
		SaveData.instance.playUnlockFlag = false;
		playLockParticle.Play();
	}
	#region PlayLock
	/// <summary>
	/// Compares the star counts stored by the last OpenReadyWindow on a locked stage.
	/// </summary>
	void StageUnlockStarButton(){
		if(totalStarNum >= needStarNum){
			SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Star);
		}else{
			if(MainManager.instance.GetLanguageIsJapanese(false)) {
				playLockTextWindow.text = "★が足りないよ！";
			}else{
				playLockTextWindow.text = "Short of star";
			}
			playLockTextWindow.Open();
		}
	}

	/// <summary>
	/// Compares the player's battle count with the target from InitPlayLock.
	/// </summary>
	void StageUnlockStrokeButton(){
		if(SaveData.instance.data.battleNum >= unlockStrokeTarget){
			SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Stroke);
		}else{
			if(MainManager.instance.GetLanguageIsJapanese(false)) {
				playLockTextWindow.text = "Battle回数が足りないよ！";
			}else{
				playLockTextWindow.text = "Short of Battle";
			}
			playLockTextWindow.Open();
		}
	}

	/// <summary>
	/// Allowed only after the countdown reaches 0 or below.
	/// </summary>
	void StageUnlockTimeButton(){
		if(SaveData.instance.data.playLockTimer <= 0){
			SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Time);
		}else{
			if(MainManager.instance.GetLanguageIsJapanese(false)) {
				playLockTextWindow.text = "もう少し待ってね！";
			}else{
				playLockTextWindow.text = "Please wait";
			}
			playLockTextWindow.Open();
		}
	}

	/// <summary>
	/// Deducts the diamond cost before recording the unlock. Short of diamonds, it only sets the
	/// shop window's open flag.
	/// </summary>
	void StageUnlockDiamondButton(){
		if(SaveData.instance.data.diamondPoint >= SaveData.instance.GetPlayLockStageUnlockDiamond()){
			SaveData.instance.data.diamondPoint -= SaveData.instance.GetPlayLockStageUnlockDiamond();
			SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Diamond);
		}else{
			diamondShopWindow.openFlag = true;
		}
	}

	/// <summary>
	/// The result of CheckSale is not used here.
	/// </summary>
	void GotoSale(){
		itemPackManager.CheckSale (2);
	}

	void StageUnlockFacebookButton(){
	}

	#endregion
}
