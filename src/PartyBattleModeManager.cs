/*
 * Runs one party bingo round in which seven rival entries finish in turn while the player plays
 * their own card. Awake fills the rivals from PartyInfoManager's user list and the miss tables,
 * and Start books the battle in save data. Each frame Update then runs the timer, the rivals and
 * the mode state machine (held in the static gameMode), the skill buttons and the skill gauge, in
 * that order. A round ends through checkEndBingoCard or the all-rivals-finished check, which lead
 * to GameResult, GameCheck (coins) and GameClear (stats, report, result window, ad). Skill buttons
 * spend stocked uses or, when none are left, pause in Stop and offer a diamond purchase through
 * BuySkill.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class PartyBattleModeManager : MonoBehaviour {
	public enum GameMode
	{
		Init,
		Title,
		Redy,
		Bingo,
		Clear,
		Result,
		GameOver,
        Miss,
        Stop,
        Maching,
        End,
	};
	/// <summary>
	/// Static, so the value survives scene reloads and other scripts can read or set it; Awake
	/// resets it to Title at the start of each round.
	/// </summary>
	public static GameMode		gameMode = GameMode.Title;
	/// <summary>
	/// Mode seen on the previous frame. UpdateGame acts on gameMode only once it matches this, so
	/// every newly set mode is handled one frame after the change.
	/// </summary>
	private GameMode			initMode = GameMode.Title;
	/// <summary>
	/// Used as the exclusive upper bound of the 0 to 99 roll in SetResultFooterIconAd.
	/// </summary>
	private const	int	skillMax = 100;
	/// <summary>
	/// Used as the decimal base when Update splits zanki into a tens sprite and a units sprite.
	/// </summary>
	private const	int	skillAdd = 10;
	private static bool	firstClearFlag;
	private	float		curve;
	private bool		gameresult;
	private bool		gameOverFlg;
	public	AudioSource clear;
	public	AudioSource	continu;
	public	AudioSource	gameOver;
	public	AudioSource result;
	public	AudioSource count3;
	public	AudioSource count2;
	public	AudioSource count1;
	public	AudioSource countGo;
	public	GameObject	backGround;
	public	UISprite		filter;
	public	bool		colerEraizer;
	public	bool		deleteOne;
	public	string		colerEraizerKey = "colerEraizerNum";
	public	string		deleteOneKey	= "DeleteOneNum";
	public	MessageWindow	messageWindow;
	public	int			addNum;
	public	int			point;
	public	int			maxball;
	public	int			zanki;
	public	int			clearBingoLine;
	public	int			addball;
	public	int			drawball;
	public	int			totalPepole;
	public	int			totalBingoCard;
	public	int			totalBingoNumber;
	public	int			currentBingoNumber;
	public	GameObject last;
	public	MessageWindow bingoLogo;
	public	AudioSource Bingo;
	public	UISprite lastNum1;
	public	UISprite lastNum10;
	public	UISprite maxNum1;
	public	UISprite maxNum10;
    public	PartyBattleBlockManager blockManager;
	public	UILabel		rank1Label;
	public	UILabel		rank2Label;
	public	UILabel		rank3Label;
	public PartyResultWindow resultWindow;
	private int			stageNo;
	public	static	int			beforScore;
	public	static	int			count;
	public	static	int			totalBet;
	public static bool	freePlay	= false;
	private float playTime		= 0;
	private float speed			= 10f;
	public	List<PartyEnemy>	enemyList = new List<PartyEnemy>();
	public int				restTouchTotal;
	private float			restTouchValue;
	private float			countdownTimer;
	public	UISprite		countdownSprite;
	public	MessageWindow	countDownWindow;
	public	int				countDown;
	public	int				bet = 50;
	public	List<CallMethod>	clearCallMethodList = new List<CallMethod>();
	public float restTouch{
		get {
			return restTouchValue;
		}
		set {
			restTouchValue = value;
		}
	}
	private void Awake() {
		gameMode = GameMode.Title;
		InitAnalytics();
		InitSkillGauge();
		InitGame();
		InitAd();

		// The flag is cleared right after the request starts, so the action is reported once until
		// the flag is set to 1 again.
		if (PlayerPrefs.GetInt("DailyPlayToParty", 0) == 1){
			var sendData = new List<string>{"device_id",		Global.deviceId, 
				"action_category",	"403",	// bingo party mode
			};
			var operation = JsonManager.Create("https://bingo.miveno.net/history/insertUserAction_2", sendData.ToArray());
			operation.Start();
			PlayerPrefs.SetInt("DailyPlayToParty", 0);
		}
	}
	private void Start() {
		MainManager.instance.AnalyticsLogScreen("Party");
		// Counted in Start, so a round that is quit early still counts as a battle played.
		++SaveData.instance.data.my_BattleNum;
		SaveData.instance.data.my_BattleCardNum += BattleBlockManager.BingoCardNum;
		stageNo = WorldManager.GetStageNumber();
		zanki = 75;
		MainManager.instance.SetBGM(MainManager.BgmType.BgmNewGame);
		// ShowAd uses the same star-count test through adDispStage, so it shows the interstitial
		// only when it was loaded here.
		if(SaveData.instance.data.stageStars.Count >= DiamondShop.AdDispStage-1){
			adResultInterstitial.Load();
		}
	}
	private void Update() {
		UpdateTimer();
		UpdateGame();
		UpdateSkill();
		UpdateSkillGauge();
		// With skillAdd as 10, a zanki of 75 gives n_num_7 and n_num_5; the two sprites cover
		// values 0 to 99.
		lastNum10.spriteName	= "n_num_" + zanki / skillAdd;
		lastNum1.spriteName		= "n_num_" + zanki % skillAdd;
	}
	private void UpdateTimer(){
		playTime += Time.deltaTime;
	}
	private void UpdateRestTouch(){
	}
	private void RestTouchDecrement(){
		restTouch--;
	}
	private void InitAnalytics() {
	}
	private void InitGame(){
		// UpdateGame loops over totalBingoCard rather than this count, so enemyList needs at least
		// seven entries, and UserList needs at least as many entries as enemyList.
		totalPepole			= enemyList.Count;
		totalBingoCard		= 7;
		totalBingoNumber	= 7;
		// Parallel tables split on '_': each threshold in seconds pairs with the miss percent at
		// the same index.
		string[] openTimeSec = DiamondShop.PartyMissTime.Split('_');
		string[] missParcentValue = DiamondShop.PartyMissParcent.Split('_');

		for (int i = 0 ; i < enemyList.Count; i ++){
			// Kept when the profile is empty or has fewer than two '_' segments; otherwise segment
			// 1 picks the avatar, so profile "x_3" gives Avatar_3.
			string avaterId = "Avatar_1";
			if(!string.IsNullOrEmpty(PartyInfoManager.userStatusItems.UserList[i].profile)){
				string[] profile = PartyInfoManager.userStatusItems.UserList[i].profile.Split('_');
				for(int j = 0 , count = profile.Length ; j < count ; j++){
					if(j==1){
						avaterId = "Avatar_"+profile[j];
					}
				}
			}
			// The first threshold at or above the rival's average open time (milliseconds divided
			// by 1000) wins. With thresholds "5_10" and percents "30_10", 7000 ms fails 5, passes
			// 10 and gives 10. Slower than every threshold leaves 0.
			int missParcent = 0;
			for(int j = 0 ; j < openTimeSec.Length ; j++){
				if(PartyInfoManager.userStatusItems.UserList[i].battle_open_time_ave/1000f <= float.Parse(openTimeSec[j])){
					missParcent = int.Parse(missParcentValue[j]);
					break;
				} 
			}
			enemyList[i].Init( 				PartyInfoManager.userStatusItems.UserList[i].battle_open_time_ave,
											missParcent,
			                                PartyInfoManager.userStatusItems.UserList[i].userName,
			                                PartyInfoManager.userStatusItems.UserList[i].countryCode,
			                                avaterId
			                                );
		}
	}
	public void UpdateGame(){
		float time = Time.deltaTime;
		for(int i = 0; i < totalBingoCard; ++i){
			// A true result marks that rival as finished this frame; it then takes the next rank,
			// so ranks follow finishing order.
			if(enemyList[i].CallUpdate(time)){				
				currentBingoNumber ++;
				enemyList[i].rank.spriteName = "party_rank_"+currentBingoNumber;
				enemyList[i].rank.gameObject.SetActive(true);
				// The result row for rank n is row n-1, shown with a delay of 0.1 × n, so rank 3
				// appears after 0.3.
				resultWindow.indexList[currentBingoNumber-1].SetRank(enemyList[i].avataer.spriteName,enemyList[i].country.ToUpper(),enemyList[i].name.text, 0.1f * currentBingoNumber, false);
				if(          currentBingoNumber == 1 ){
					rank1Label.text = enemyList[i].name.text;
				}else if(	 currentBingoNumber == 2 ){
					rank2Label.text = enemyList[i].name.text;
				}else if(	 currentBingoNumber == 3 ){
					rank3Label.text = enemyList[i].name.text;
				}
			}
		}
		// When gameMode changed since the last frame, this frame only records it. The switch below
		// runs from the following frame on.
		if(initMode == gameMode){
			switch(gameMode){
			case GameMode.Title:
                countDownWindow.Open ();
                // countdownTimer grows each frame in Title; the branches below pick the sprite for
                // each second of the three-second count.
                countdownTimer += Time.deltaTime;
                if(countdownTimer > 3){
                    // countDown moves 0→1→2→3→4 as each second starts, so each count sound plays
                    // once even though the branch runs every frame.
                    if(countDown == 3){
                        countGo.Play();
                        ++countDown;
                    }
                    // Called every frame once past three seconds; leaving Title is left to
                    // whatever handles the window closing, such as CountDownClose.
                    countDownWindow.Close ();
                }else if(countdownTimer > 2){
                    if(countDown == 2){
                        count1.Play();
                        ++countDown;
                    }
                    countdownSprite.spriteName = "countdown_1";
                }else if(countdownTimer > 1){
                    if(countDown == 1){
                        count2.Play();
                        ++countDown;
                    }
                    countdownSprite.spriteName = "countdown_2";
                }else{
                    if(countDown == 0){
                        count3.Play();
                        ++countDown;
                    }
                    countdownSprite.spriteName = "countdown_3";
                }

				break;
			case GameMode.Redy:
			case GameMode.Stop:
				// All seven rivals have finished. If the player has neither a bingo nor a miss,
				// they take rank 8 and the last result row, placed one 0.1 step after the rivals.
				if(currentBingoNumber >= totalBingoNumber){
					if(!blockManager.bingoCard.bingoFlag && !blockManager.bingoCard.missFlag){
						blockManager.bingoCard.ranking = 8;
						resultWindow.indexList[resultWindow.indexList.Count-1].SetRank("Avatar_"+SaveData.instance.data.my_Avatar,Global.country.ToUpper(),SaveData.instance.data.userName, (currentBingoNumber+1) * 0.1f, true);
					}
					gameMode = GameMode.Result;
				}
				// Runs every frame in Redy and Stop, undoing the Open made while in Bingo.
				bingoLogo.Close();
				break;
			case GameMode.Bingo:
				bingoLogo.Open();
				// A released tap or click dismisses the bingo logo and resumes play.
				if (Input.GetMouseButtonUp (0)) {
					gameMode = GameMode.Redy;
				}
				break;
			case GameMode.End:
				gameMode = GameMode.Result;
				break;
			case GameMode.Result:
				GameResult();
				break;
			case GameMode.Clear:
				GameClear();
				break;
			case GameMode.Miss:
				break;
			}
		} else {
			initMode = gameMode;
		}
	}
	public void EndBingo(){
		gameMode = GameMode.Redy;
	}
	public void MatchingClose(){
		gameMode = GameMode.Title;
	}
    public void CountDownClose(){
        gameMode = GameMode.Redy;
        // Switches to Redy before pushing the block manager, so play resumes as soon as the
        // countdown window closes.
        blockManager.Push();
    }
    public void Miss(){
        // Clears the countdown timer along with entering Miss; EndMiss returns to Redy.
        countdownTimer = 0;
        gameMode = GameMode.Miss;
        missWindow.Open ();
    }
    public void EndMiss(){
        gameMode = GameMode.Redy;
    }

	private void GameClear(){
		// UpdateGame calls this every frame while in Clear; resultFlag limits the stat counting,
		// report, callbacks and ad to the first call.
		if(!resultFlag){
            last.SetActive(false);
			++SaveData.instance.data.my_PartyCount;
			// The ranking total grows by the rank itself: rank 3 adds 3, and rank 1 adds 1 and
			// also counts a first place. Ranks outside 1 to 8 add nothing.
			switch(blockManager.bingoCard.ranking){
			case 1:
				++SaveData.instance.data.my_Party1st;
				++SaveData.instance.data.my_PartyRankingCount;
				break;
			case 2:
				SaveData.instance.data.my_PartyRankingCount+= 2;
				break;
			case 3:
				SaveData.instance.data.my_PartyRankingCount+= 3;
				break;
			case 4:
				SaveData.instance.data.my_PartyRankingCount+= 4;
				break;
			case 5:
				SaveData.instance.data.my_PartyRankingCount+= 5;
				break;
			case 6:
				SaveData.instance.data.my_PartyRankingCount+= 6;
				break;
			case 7:
				SaveData.instance.data.my_PartyRankingCount+= 7;
				break;
			case 8:
				SaveData.instance.data.my_PartyRankingCount+= 8;
				break;
			}
			// Flat key/value list: index 2 is the action_category key, so index 3, empty here,
			// holds its value and is filled below from freePlay.
			var sendData = new List<string>{"device_id",		Global.deviceId, 
				"action_category",	"",
				"action_state01",	blockManager.bingoCard.ranking.ToString(),
				"action_state02",	getcoin.ToString(),
				"action_state03",	((int)playTime).ToString(),
				"user_state01",		freeSkillUseCount.ToString(),
				"user_state02",		searchSkillUseCount.ToString(),
				"user_state03",		freeSkillBuyCount.ToString(),
				"user_state04",		searchSkillBuyCount.ToString(),
				"app_ver",			"2",	// 新リザルト
			};
			if(freePlay){
				sendData[3] = "102";	// bingo party free mode
			}else{
				sendData[3] = "100";	// bingo party mode
			}
			var operation = JsonManager.Create("https://bingo.miveno.net/history/insertUserAction_2", sendData.ToArray());
			operation.Start();
			// getcoin already holds this round's payout from GameCheck.
			SaveData.instance.loginStrokeNum += getcoin;
			SaveData.instance.loginEatNum	+= BattleBlockManager.BingoCardNum * DiamondShop.BingoCardPrice;
			// Sent after the report request starts and before the result window opens.
			for( int i = 0 ; i < clearCallMethodList.Count ; i++){
				clearCallMethodList[i].Send();
			}
			resultWindow.Open();
			resultFlag				= true;
			gameresult				= true;

			SaveData.instance.data.battleNum++;

			MainManager.instance.OpenInformationDialog(4);

			// 広告表示
			ShowAd();
		}
	}
	public void GameResult(){
		// ここに来ないと、リザルトに行けない恐れがある
		if(gameendFlag){
			return;
		}
		gameendFlag = true;
		GameCheck();
	}
	private void Retry() {
		// これないと、二重でStageSelectが動く
		if(retryFlag){
			return;
		}
		retryFlag				= true;
		// Set before the load so the stage select scene opens its battle window.
		StageSelectManager.BattleWindowOpen = true;
		SceneManager2.instance.Load("StageSelect000");
	}
	public void GameCheck(){
		// getcoin starts at 0 and is added to once per round thanks to the GameResult guard. The
		// coins are saved before the mode moves to Clear.
		getcoin					+= GetCoinNum(blockManager.bingoCard.ranking);
		SaveData.instance.data.coinNum	+= getcoin;
		SaveData.instance.Save();
		// save
		gameMode				= GameMode.Clear;
	}
	/// <summary>
	/// Ranks outside 1 to 8, such as 0 for a card that never finished, pay the rank-8 amount.
	/// </summary>
	private int GetCoinNum(int rank){
		switch(rank){
		case 1:
			return DiamondShop.PartyBattleGetCoin1;
		case 2:
			return DiamondShop.PartyBattleGetCoin2;
		case 3:
			return DiamondShop.PartyBattleGetCoin3;
		case 4:
			return DiamondShop.PartyBattleGetCoin4;
		case 5:
			return DiamondShop.PartyBattleGetCoin5;
		case 6:
			return DiamondShop.PartyBattleGetCoin6;
		case 7:
			return DiamondShop.PartyBattleGetCoin7;
		case 8:
			return DiamondShop.PartyBattleGetCoin8;
		default:
			return DiamondShop.PartyBattleGetCoin8;
			
		}
	}
	private void Play(){
		// A bet of zero or less leaves points, totalBet and the mode unchanged. totalBet is
		// static, so it keeps adding up across rounds.
		if(bet > 0){
			SaveData2.instance.data.point	-= bet;
			totalBet	+= bet;
			gameMode		= GameMode.Redy;
		}
	}
	public	int bingoNum;
	public	int missNum;
	public	int freeSkillUseCount;
	public	int searchSkillUseCount;
	public	int freeSkillBuyCount;
	public	int searchSkillBuyCount;
	public void checkEndBingoCard(){
		// Fires once the player has one bingo or one miss.
		if(bingoNum + missNum >= 1){
			if(missNum > 0){
				// A miss puts the player in the last row, one 0.1 step after the rivals counted so
				// far.
				resultWindow.indexList[resultWindow.indexList.Count-1].SetRank("Avatar_"+SaveData.instance.data.my_Avatar,Global.country.ToUpper(),SaveData.instance.data.userName, (currentBingoNumber+1) * 0.1f, true);
			}else{
				// The block manager has already counted the player in currentBingoNumber, so this
				// is the row after the rivals already finished.
				resultWindow.indexList[currentBingoNumber-1].SetRank("Avatar_"+SaveData.instance.data.my_Avatar,Global.country.ToUpper(),SaveData.instance.data.userName, (currentBingoNumber) * 0.1f, true);
			}
			GameResult();
		}
	}
	public		UISprite skillGauge;
	public		GameObject freeNumobj;
	public		GameObject searchNumobj;
	public		GameObject timeNumobj;
	public		UISprite freeNumLabel;
	public		UISprite searchNumLabel;
	public		UISprite timeNumLabel;
	public		GameObject freeItemNumobj;
	public		GameObject searchItemNumobj;
	public		UISprite freeItemNumLabel;
	public		UISprite searchItemNumLabel;
	public		GameObject freediamondNumobj;
	public		GameObject searchdiamondNumobj;
	public		GameObject timediamondNumobj;
	private int			freeNum;
	private int			searchNum;
	private int			timeNum;
	public		MessageWindow diamondWindow;
	public		MessageWindow missWindow;
	public	Score score;
	[HideInInspector]
	public	bool resultFlag;
	public	int prevStarTotal;
	private int starTotal;
	private bool gameendFlag = false;
	private bool retryFlag	= false;
	private int getcoin;
	public UILabel getCoinLabel;
	public UISprite freeSprite;
	public UISprite searchSprite;
	public UISprite timeSprite;
	private	float	buttonAnimationTimer;
	private float	ratio;
	private float	ratioPlus;
	private float	ratioSpeed;
	private const int	RatioFrame = 45;
	public	bool	freeSkillFlag;
	public bool	searchSkillFlag;
	public	int	   searchSkilCount;
	public bool	timeSkillFlag;
	public	const int	freePrice = 7;
	public	const int	searchPrice = 5;
	public	const int		timePrice = 3;
	public	int			buyMode;
	public	UILabel buyTitle;
	public	UILabel buyDescription;
	public	MessageWindow buyItemWindow;
	public	void InitSkillGauge(){
		// Every frame, the gauge fill moves up by 1/120, so going from empty to full takes 120
		// frames whatever the frame rate.
		ratioSpeed		= (float)1 / 120;
	}
	public	void SkillGaugeAdd(float num){
		// Adds to the target only. UpdateSkillGauge moves the shown fill toward it, and each whole
		// unit reached grants one skill.
		ratioPlus		+= num;
	}
	private	void UpdateSkillGauge(){
		// With ratio 0 and ratioPlus 1.5, the fill climbs for 120 frames to 1. Both then drop by
		// 1, a skill is granted, and the fill climbs on to 0.5 and is clamped there, which stops
		// updates until more is added.
		if(ratio != ratioPlus){
			ratio		+= ratioSpeed;
			if(ratio >= 1){
				ratio--;
				ratioPlus--;
				AddSkill();
			}
			if(ratio >= ratioPlus){
				ratio = ratioPlus;
			}
			skillGauge.fillAmount	= ratio;
		}
	}
	private	void AddSkill(){
		// The int overload excludes the upper bound, so this returns 0 or 1 with equal chance; the
		// gauge never grants timeNum.
		int num		= Random.Range(0, 2);
		switch(num){
		case 0:
			++freeNum;
			break;
		case 1:
			++searchNum;
			break;
		}
	}
	public void BuySkill(){
		// buyMode is set by the skill method that opened the purchase window: 1 free, 2 search, 3
		// time.
		switch(buyMode){
		case 1:
			BuyFreeSkill();
			break;
		case 2:
			BuySearchSkill();
			break;
		case 3:
			BuyTimeSkill();
			break;
		}
	}
	public void FreeSkill(){
		if(freeSkillFlag){
			return;
		}
		// Uses one stocked charge. With none left the round pauses in Stop and the purchase window
		// opens for 7 diamonds.
		if(freeNum > 0){
			freeNum--;
			freeSkillFlag	= true;
		}else{
            gameMode = GameMode.Stop;
            buyMode = 1;
            buyTitle.text = ((MainManager.instance.GetLanguageIsJapanese(false))? "Free Item" : "Free Item");
            buyDescription.text = "x"+7;
            buyItemWindow.Open();
		}
	}
	private void BuyFreeSkill(){
		// The amounts before and after the deduction are both passed to the server report.
		if(SaveData.instance.data.diamondPoint >= 7){
			SaveData.instance.data.diamondPoint -= 7;
			BuyDiamondWindow.SendUserItemsData(11, 0, WorldManager.GetStageNumberAsServer(), 0, 1, 0, 7, SaveData.instance.data.diamondPoint, SaveData.instance.data.diamondPoint+7);
			freeNum++;
			freeSkillBuyCount++;
			// Called at once so the charge just bought is used straight away; freeSkillFlag is
			// false here, because FreeSkill returns early while it is set.
			FreeSkill();
            buyItemWindow.Close();
		}else{
            diamondWindow.Open();
        }
	}
	public void SearchSkill(){
		if(searchSkillFlag){
			return;
		}
		if(searchNum > 0){
			searchNum--;
			searchSkillFlag	= true;
			// Arms three search uses, which are counted down outside this class.
			searchSkilCount = 3;
			searchSkillUseCount ++;
		}else{
            gameMode = GameMode.Stop;
            buyMode = 2;
            buyTitle.text = ((MainManager.instance.GetLanguageIsJapanese(false))? "Search Item" : "Search Item");
            buyDescription.text = "x"+5;
            buyItemWindow.Open();
		}
	}
	private void BuySearchSkill(){
		if(SaveData.instance.data.diamondPoint >= 5){
			SaveData.instance.data.diamondPoint -= 5;
			BuyDiamondWindow.SendUserItemsData(12, 0, WorldManager.GetStageNumberAsServer(), 0, 1, 0, 5, SaveData.instance.data.diamondPoint, SaveData.instance.data.diamondPoint+5);
			searchNum++;
			searchSkillBuyCount++;
			SearchSkill();
            buyItemWindow.Close();
		}else{
            diamondWindow.Open();
        }
	}
	public void TimeSkill(){
		if(timeSkillFlag){
			return;
		}
		if(timeNum > 0){
			timeNum--;
			timeSkillFlag	= true;
		}else{
            gameMode = GameMode.Stop;
            buyMode = 3;
            buyTitle.text = ((MainManager.instance.GetLanguageIsJapanese(false))? "Timer Item" : "Timer Item");
            buyDescription.text = "x"+3;
            buyItemWindow.Open();
		}
	}
	private void BuyTimeSkill(){
		if(SaveData.instance.data.diamondPoint >= 3){
			SaveData.instance.data.diamondPoint -= 3;
			BuyDiamondWindow.SendUserItemsData(14, 0, WorldManager.GetStageNumberAsServer(), 0, 1, 0, 3, SaveData.instance.data.diamondPoint, SaveData.instance.data.diamondPoint+3);
			timeNum++;
			TimeSkill();
            buyItemWindow.Close();
		}else{
            diamondWindow.Open();
        }
	}
	
	private void UpdateSkill() {
		// Stocked skill uses and saved items are counted separately. The diamond price icon shows
		// only when both are zero.
		if(freeNum + SaveData.instance.data.hammerPoint > 0){
			freediamondNumobj.SetActive(false);
			freeNumobj.SetActive(freeNum > 0);
			freeNumLabel.spriteName = "n_num_" + freeNum;
			freeItemNumobj.SetActive(SaveData.instance.data.hammerPoint > 0);
			freeItemNumLabel.spriteName = "n_num_" + SaveData.instance.data.hammerPoint;
		}else{
			freeNumobj.SetActive(false);
			freediamondNumobj.SetActive(true);
			freeItemNumobj.SetActive(false);
		}
		// One timer cycles 0 to 0.4 s for all active skills, so their buttons blink together: "on"
		// for the first 0.2 s, "light" for the rest.
		if(freeSkillFlag || searchSkillFlag || timeSkillFlag){
			buttonAnimationTimer += Time.deltaTime;
			if(buttonAnimationTimer >= 0.4f){
				buttonAnimationTimer = 0;
			}
		}
		if(freeSkillFlag){
			if(buttonAnimationTimer < 0.2f){
				freeSprite.spriteName = "skill_1_on";
			}else if(buttonAnimationTimer < 0.4f){
				freeSprite.spriteName = "skill_1_light";
			}
		}else{
			freeSprite.spriteName = "skill_1_on";
		}
		if(searchNum + SaveData.instance.data.rainbowPoint > 0){
			searchdiamondNumobj.SetActive(false);
			searchNumobj.SetActive(searchNum > 0);
			searchNumLabel.spriteName = "n_num_" + searchNum;
			searchItemNumobj.SetActive(SaveData.instance.data.rainbowPoint > 0);
			searchItemNumLabel.spriteName = "n_num_" + SaveData.instance.data.rainbowPoint;
		}else{
			searchNumobj.SetActive(false);
			searchdiamondNumobj.SetActive(true);
			searchItemNumobj.SetActive(false);
		}
		if(searchSkillFlag){
			if(buttonAnimationTimer < 0.2f){
				searchSprite.spriteName = "skill_3_on";
			}else if(buttonAnimationTimer < 0.4f){
				searchSprite.spriteName = "skill_3_light";
			}
		}else{
			searchSprite.spriteName = "skill_3_on";
		}
		// Counts bombPoint toward showing the time button, but the label shows timeNum only.
		if(timeNum + SaveData.instance.data.bombPoint > 0){
			timediamondNumobj.SetActive(false);
			timeNumobj.SetActive(true);
			timeNumLabel.spriteName = "n_num_" + timeNum;
		}else{
			timediamondNumobj.SetActive(true);
			timeNumobj.SetActive(false);
		}
		if(timeSkillFlag){
			if(buttonAnimationTimer < 0.2f){
				timeSprite.spriteName = "skill_2_on";
			}else if(buttonAnimationTimer < 0.4f){
				timeSprite.spriteName = "skill_2_light";
			}
		}else{
			timeSprite.spriteName = "skill_2_on";
		}
	}

	private bool newCat;
	private static bool	CheckFirstClear(int stageStarsCount){
		// True only when the star count equals the current stage number minus one.
		if((WorldManager.GetStageNumber()-1) == stageStarsCount){
			return true;
		}
		return false;
	}
	public void ModeResult(){
		gameMode = GameMode.Result;
	}
	private void StageBack() {
		// Consumed once, so the next-stage motion is requested a single time.
		if(firstClearFlag){
			firstClearFlag = false;
			StageMapManager.SetNextStageMotion();
		}
		
		StageSelectManager.ReadyWindowStartOpen = false;
		SceneManager2.instance.Load("StageSelect000");
	}
	bool endFlag;
	private void CloseLevelUpAnime() {
		endFlag = true;
		ShowAd();
	}
	[SerializeField]	private	Cross.Android.Ad.AdController		adResultInterstitial;
	public				List<GameObject>	adIconRewardTopList;
	public				List<GameObject>	adIconRewardDownList;
	public				List<GameObject>	resultEndButtonList = new List<GameObject>();
	private void SetResultEndButton(bool dispFlag){
		// A null list leaves the buttons untouched.
		if(resultEndButtonList != null){
			for(int i = 0 , count = resultEndButtonList.Count ; i < count ; i++){
				resultEndButtonList[i].SetActive(dispFlag);
			}
		}
	}
	private int			adDispStage;
	private void ShowAd(){		
		// Both branches end in AllEnd, either from the ad callback or directly, so the end buttons
		// appear either way.
		if(SaveData.instance.data.stageStars.Count >= adDispStage-1){
			adResultInterstitial.Show(AllEnd);
		}else{
			AllEnd(false);
		}
	}
	/// <summary>
	/// The callback's bool is ignored.
	/// </summary>
	private void AllEnd(bool dummy){
		Debug.Log ("AllEnd");
		SetResultEndButton(true);
	}
	private void Stop(){
		gameMode		= GameMode.Stop;
	}
	private void CloseMenu(){
		gameMode		= GameMode.Redy;
	}
	private void InitAd(){
		// Must run before ShowAd reads adDispStage; Awake ensures this.
		adDispStage = DiamondShop.AdDispStage;
		if(SaveData.instance.data.stageStars.Count >= adDispStage-1){
			SetResultFooterIconAd(adIconRewardTopList,DiamondShop.BattleResultHeaderPercentage,DiamondShop.BattleResultHeaderNum);		
		}
	}
	private void SetResultFooterIconAd(List<GameObject> list,int percentage,int dispNum){
		// The roll is 0 to 99, so a percentage of 30 passes on 30 of 100 values and 0 never
		// passes.
		if(Random.Range(0,skillMax) < percentage){
			for(int i = 0 , count = list.Count ; i < count ; i++){
				if(list[i] == null){
					continue;
				}
				// Null slots are skipped but still take up index positions. With dispNum 2 and
				// list[0] null, only list[1] is shown.
				if(i < dispNum){
					list[i].SetActive(true);
				}
			}
		}
	}

	public		void EndStageSelect(){
		// Leaving early is booked as rank 8 in the totals. The report sends a fixed ranking value
		// and zero coins instead of reading the card.
		SaveData.instance.data.my_PartyRankingCount+= 8;
		++SaveData.instance.data.my_PartyCount;
		var sendData = new List<string>{"device_id",		Global.deviceId, 
			"action_category",	"",
			"action_state01",	"9",
			"action_state02",	"0",
			"action_state03",	((int)playTime).ToString(),
			"user_state01",		freeSkillUseCount.ToString(),
			"user_state02",		searchSkillUseCount.ToString(),
			"user_state03",		freeSkillBuyCount.ToString(),
			"user_state04",		searchSkillBuyCount.ToString(),
			"app_ver",			"2",	// 新リザルト
		};
		if(freePlay){
			sendData[3] = "102";	// bingo party free mode
		}else{
			sendData[3] = "100";	// bingo party mode
		}
		var operation = JsonManager.Create("https://bingo.miveno.net/history/insertUserAction_2", sendData.ToArray());
		operation.Start();
		SceneManager2.instance.Load("StageSelect000");
	}
}
