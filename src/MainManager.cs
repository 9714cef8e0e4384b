using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CF.Purchase;
using Cross.Android.Ad;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// The boot scene's manager that lives through every scene: language, sound, the input filter, ads,
/// the sale check, and the player's status on the game server.
/// </summary>
public class MainManager : MonoBehaviour
{
	public enum SoundType
	{
		BookFlip,
		BuyItem,
		Glass1,
		Glass2,
		Glass3,
		Glass4,
		LevelUp,
		StageLockOpen,
		StageOpen,
	}

	public enum BgmType
	{
		BgmMap,
		BgmNewGame,
	}

	public static MainManager instance { get; private set; }

	// 言語設定のPlayerPrefsキーと値
	public const string settingLanguageKey = "SettingLanguage";
	public const string settingButtonLanguageKey = "SettingButtonLanguage";
	public const int languageJapanese = 0;
	public const int languageEnglish = 1;

	private const string DeviceIdKey = "DeviceId";

	// BGM
	public AudioSource bgm;
	public BgmType bgmType;

	// 効果音（SoundTypeの順）
	public List<AudioSource> soundList = new List<AudioSource>();

	// 入力を止めるフィルター
	public GameObject fillter;
	private bool displayFillter;

	// お知らせ
	public InfomationManager infomanager;

	// 動画リワード
	public AdmobVideoManager admobVideoManager;

	// 画面切り替えなどで出すインタースティシャル
	public AdController specialAd;

	// わんこと家具のアトラス
	public CatAtlasList catAtlasList;

	// お知らせダイアログ（番号順）
	public List<MessageWindow> informationDialogList = new List<MessageWindow>();

	// わんこ（ケージ）の機能を使うか
	public bool catFlag = true;

	// お家の情報が変わった
	public bool updateUserOuchiInfo;

	// 日本語版があるスプライト名（日本語版は名前+"_jp"）
	public List<string> translationSpriteNames = new List<string>() { "logo_20", "go_out", "go_home", "tx_achieve" };

	public bool DisplayFillter
	{
		get { return displayFillter; }
		set
		{
			displayFillter = value;
			if(fillter != null)
			{
				fillter.SetActive(value);
			}
		}
	}

	void Awake()
	{
		if(instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		if(Global.mono == null)
		{
			Global.mono = this;
		}
		if(string.IsNullOrEmpty(Global.deviceId))
		{
			Global.deviceId = PlayerPrefs.GetString(DeviceIdKey, string.Empty);
			if(string.IsNullOrEmpty(Global.deviceId))
			{
				Global.deviceId = Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString(DeviceIdKey, Global.deviceId);
			}
		}
		if(string.IsNullOrEmpty(Global.country))
		{
			Global.country = Application.systemLanguage == SystemLanguage.Japanese ? "JP" : "US";
		}
	}

	#region 言語

	/// <summary>
	/// Whether texts (or, with button, the buttons) are in Japanese; until the player picks, the
	/// device's language decides.
	/// </summary>
	public static bool Japanese(bool button = false)
	{
		int systemLanguage = Application.systemLanguage == SystemLanguage.Japanese ? languageJapanese : languageEnglish;
		return PlayerPrefs.GetInt(button ? settingButtonLanguageKey : settingLanguageKey, systemLanguage) == languageJapanese;
	}

	public bool GetLanguageIsJapanese(bool button = false)
	{
		return Japanese(button);
	}

	public void AllSpriteTranslationInit()
	{
		AllSpriteTranslation(false, Japanese(false));
		AllSpriteTranslation(true, Japanese(true));
	}

	public void AllSpriteTranslationJapanese(bool button = false)
	{
		AllSpriteTranslation(button, true);
	}

	public void AllSpriteTranslationEnglish(bool button = false)
	{
		AllSpriteTranslation(button, false);
	}

	/// <summary>
	/// Switches the loaded sprites that have a Japanese twin; button sprites are those on a tappable
	/// object (one with a collider on it or above it).
	/// </summary>
	private void AllSpriteTranslation(bool button, bool japanese)
	{
		UISprite[] sprites = Resources.FindObjectsOfTypeAll(typeof(UISprite)) as UISprite[];
		if(sprites == null)
		{
			return;
		}

		for(int i = 0; i < sprites.Length; ++i)
		{
			UISprite sprite = sprites[i];
			if(sprite == null || string.IsNullOrEmpty(sprite.spriteName)
			   || (sprite.GetComponentInParent<Collider>() != null) != button)
			{
				continue;
			}

			string baseName = sprite.spriteName.EndsWith("_jp") ? sprite.spriteName.Substring(0, sprite.spriteName.Length - 3) : sprite.spriteName;
			if(translationSpriteNames.Contains(baseName))
			{
				sprite.spriteName = japanese ? baseName + "_jp" : baseName;
			}
		}
	}

	public string GetFacebookButtonLabel()
	{
		return Japanese(true) ? "友達招待" : "Invitation";
	}

	/// <summary>
	/// False for an empty name and for a numbered name without a valid number ("Avatar_",
	/// "Avatar_0"), which is what a missing id from the server makes.
	/// </summary>
	public static bool IsValidSpriteName(UISprite sprite)
	{
		if(sprite == null || string.IsNullOrEmpty(sprite.spriteName))
		{
			return false;
		}

		string name = sprite.spriteName;
		int index = name.LastIndexOf('_');
		if(index < 0)
		{
			return true;
		}

		string number = name.Substring(index + 1);
		int value;
		if(number.Length == 0 || (int.TryParse(number, out value) && value <= 0))
		{
			return false;
		}
		return true;
	}

	#endregion

	#region サウンド

	public void SetBGM(BgmType type)
	{
		bgmType = type;
		if(bgm != null && !SaveData.instance.data.muteFlag)
		{
			bgm.Play();
		}
	}

	public void PlaySound(SoundType type)
	{
		if(SaveData.instance.data.muteSEFlag)
		{
			return;
		}
		if((int)type < soundList.Count && soundList[(int)type] != null)
		{
			soundList[(int)type].Play();
		}
	}

	public void StopSoundAll()
	{
		for(int i = 0; i < soundList.Count; ++i)
		{
			if(soundList[i] != null)
			{
				soundList[i].Stop();
			}
		}
	}

	#endregion

	public void AnalyticsLogScreen(string screenName)
	{
		Debug.Log("Screen : " + screenName);
	}

	public void PlaySpecialAd(int index)
	{
		Debug.Log("PlaySpecialAd : " + index);
		if(specialAd != null)
		{
			specialAd.Show(delegate(bool shown) { specialAd.Load(); });
		}
	}

	/// <summary>
	/// Opens the dialog the scene gave for this moment (2 stage clear, 4 battle result, 5 map);
	/// without one nothing opens.
	/// </summary>
	public void OpenInformationDialog(int number)
	{
		if(number >= 0 && number < informationDialogList.Count && informationDialogList[number] != null)
		{
			informationDialogList[number].Open();
		}
	}

	/// <summary>
	/// Calls initialized once the store is ready; it is dropped if the store is not ready within
	/// ten seconds.
	/// </summary>
	public void InitPurchase(Action initialized)
	{
		StartCoroutine(WaitPurchase(initialized));
	}

	private IEnumerator WaitPurchase(Action initialized)
	{
		float time = 0;
		while(PurchaseManager.IsInitialized != PurchaseManager.InitializeStatus.Complete)
		{
			time += Time.deltaTime;
			if(time >= 10f)
			{
				yield break;
			}
			yield return null;
		}
		if(initialized != null)
		{
			initialized();
		}
	}

	/// <summary>
	/// Whether the sale that ItemPackManager keeps in PlayerPrefs opens now for this moment
	/// (openAction): it must be set for this moment, inside its dates, not yet bought (unless it
	/// can be bought again), and not shown in the last 24 hours.
	/// </summary>
	public bool CheckSale(int openAction)
	{
		int saleId = PlayerPrefs.GetInt("SaleIdKey", 0);
		if(saleId == 0 || PlayerPrefs.GetInt("SaleConditionTypeKey", 1) != openAction)
		{
			return false;
		}
		if(PlayerPrefs.GetInt("BuyNewSaleId_" + saleId, 0) != 0 && PlayerPrefs.GetInt("SaleRepurchaseKey", 0) == 0)
		{
			return false;
		}

		DateTime date;
		if(DateTime.TryParse(PlayerPrefs.GetString("SaleStartTimeKey", string.Empty), out date) && DateTime.Now < date)
		{
			return false;
		}
		if(DateTime.TryParse(PlayerPrefs.GetString("SaleEndTimeKey", string.Empty), out date) && DateTime.Now > date)
		{
			return false;
		}
		return SaveData.instance.data.itemPackTimer <= 0;
	}

	public void DecreaseStagePlayLockTime(int seconds)
	{
		if(SaveData.instance.data.playLockTimer <= 0)
		{
			return;
		}
		SaveData.instance.data.playLockTimer -= seconds;
		if(SaveData.instance.data.playLockTimer <= 0)
		{
			SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Time);
		}
		SaveData.instance.Save();
	}

	/// <summary>
	/// Adds a dog or a furniture item to what the player owns (not placed); scale is not kept.
	/// </summary>
	public void GetCatGift(ORMAccess.CategoryType type, int itemId, int scale)
	{
		SaveData.instance.oRMAccess.InsertDataItem(type, itemId, ORMAccess.UseFlagType.Get);
		updateUserOuchiInfo = true;
	}

	public void ApplicationQuit()
	{
		SaveData.instance.Save();
		Application.Quit();
	}

	#region ユーザー情報

	/// <summary>
	/// The status as the server keeps it and answers it (user/updateUserStatus,
	/// user/loadUserStatusJewel12d). Stars are one digit per stage; user_difficult holds the
	/// difficult stars and the difficult2 marks joined by '_'; user_items and user_event hold
	/// SaveData's item counts and records joined by '_', in the order of ItemValues and RecordValues.
	/// </summary>
	public class UserStatusJson
	{
		public string resisteredId;
		public string user_name;
		public int user_state05;
		public int user_state09;
		public int user_state10;
		public int user_state11;
		public string user_achieve;
		public string user_event;
		public string user_difficult;
		public string user_items;
		public int push_flag;
		public int begginer_mission_1;
		public int begginer_mission_2;
		public int begginer_mission_3;
		public int begginer_mission_4;
		public int begginer_mission_5;
		public int begginer_mission_6;
		public int begginer_mission_7;
	}

	public void SaveUserStatus(Action<JsonOperation> success, Action<JsonOperation> failure)
	{
		var data = SaveData.instance.data;
		Service.UpdateUserStatus(success, failure, null,
		                         Post.AppVer,
		                         Global.deviceId,
		                         Global.country,
		                         data.userName,
		                         data.stageStars.Count,
		                         Time.time,
		                         WorldManager.getStageStarsNum(WorldManager.Mode.Event1),
		                         WorldManager.getStageStarsNumAll(),
		                         data.level,
		                         0,
		                         0,
		                         data.diamondPoint,
		                         data.coinNum,
		                         StarString(data.stageStars),
		                         string.Join("_", RecordValues()),
		                         StarString(SaveData.instance.stageStarsData.difficult) + "_" + StarString(SaveData.instance.stageStarsData.difficult2),
		                         string.Join("_", ItemValues()),
		                         data.notificationFlag,
		                         string.Empty,
		                         0,
		                         0);
	}

	/// <summary>
	/// Keeps the id the server registered the player under (the invitation id of a device change).
	/// </summary>
	public void SaveUserStatusFinish(JsonOperation jo)
	{
		UserStatusJson json = jo != null ? jo.GetJson<UserStatusJson>() : null;
		if(json != null && !string.IsNullOrEmpty(json.resisteredId))
		{
			SaveData.instance.data.resisteredId = json.resisteredId;
			SaveData.instance.Save();
		}
	}

	public void SaveUserStatusFailure(JsonOperation jo)
	{
		Debug.Log("SaveUserStatus failed");
	}

	public void InitUserStatus()
	{
		SaveUserStatus(SaveUserStatusFinish, SaveUserStatusFailure);
	}

	/// <summary>
	/// Replaces the save with the status the server holds for this device (after a device change),
	/// then starts again from the title.
	/// </summary>
	public void LoadDataForcing()
	{
		Service.LoadUserStatusJewel12(LoadDataForcingSuccess, LoadDataForcingFailure, null, Global.deviceId);
	}

	private void LoadDataForcingSuccess(JsonOperation jo)
	{
		UserStatusJson json = jo.GetJson<UserStatusJson>();
		if(json == null)
		{
			LoadDataForcingFailure(jo);
			return;
		}

		var data = SaveData.instance.data;
		if(!string.IsNullOrEmpty(json.resisteredId)) data.resisteredId = json.resisteredId;
		if(!string.IsNullOrEmpty(json.user_name)) data.userName = json.user_name;
		data.level = json.user_state05;
		data.tutorialSkip = json.user_state09;
		data.diamondPoint = json.user_state10;
		data.coinNum = json.user_state11;
		data.notificationFlag = json.push_flag == 1;
		data.begginer_mission1 = json.begginer_mission_1;
		data.begginer_mission2 = json.begginer_mission_2;
		data.begginer_mission3 = json.begginer_mission_3;
		data.begginer_mission4 = json.begginer_mission_4;
		data.begginer_mission5 = json.begginer_mission_5;
		data.begginer_mission6 = json.begginer_mission_6;
		data.begginer_mission7 = json.begginer_mission_7;

		ReadStars(json.user_achieve, data.stageStars);
		string[] difficult = (json.user_difficult ?? string.Empty).Split('_');
		ReadStars(difficult[0], SaveData.instance.stageStarsData.difficult);
		ReadStars(difficult.Length > 1 ? difficult[1] : string.Empty, SaveData.instance.stageStarsData.difficult2);

		int[] items = ReadValues(json.user_items, ItemValues().Length);
		data.chancePoint = items[0];
		data.addChance = items[1];
		data.continuePoint = items[2];
		data.bombPoint = items[3];
		data.crossPoint = items[4];
		data.hammerPoint = items[5];
		data.rainbowPoint = items[6];
		data.movePlus = items[7];
		data.shuffleNum = items[8];
		data.ticket = items[9];
		data.freeticket = items[10];

		int[] records = ReadValues(json.user_event, RecordValues().Length);
		data.my_Avatar = records[0];
		data.my_BattleNum = records[1];
		data.my_BattleCardNum = records[2];
		data.my_BattleBingoNum = records[3];
		data.my_PartyCount = records[4];
		data.my_Party1st = records[5];
		data.my_PartyRankingCount = records[6];
		data.my_ChallengeMAXSheet = records[7];
		data.my_ChallengeTrophyGoldBig = records[8];
		data.my_ChallengeTrophyGoldMiddle = records[9];
		data.my_ChallengeTrophyGoldSmall = records[10];
		data.my_ChallengeTrophySilverBig = records[11];
		data.my_ChallengeTrophySilverMiddle = records[12];
		data.my_ChallengeTrophySilverSmall = records[13];
		data.my_ChallengeTrophyBronzeBig = records[14];
		data.my_ChallengeTrophyBronzeMiddle = records[15];
		data.my_ChallengeTrophyBronzeSmall = records[16];

		SaveData.instance.Save();
		SceneManager2.instance.Load("Title");
	}

	private void LoadDataForcingFailure(JsonOperation jo)
	{
		Debug.Log("LoadDataForcing failed");
	}

	private int[] ItemValues()
	{
		var data = SaveData.instance.data;
		return new int[] {
			data.chancePoint, data.addChance, data.continuePoint, data.bombPoint, data.crossPoint,
			data.hammerPoint, data.rainbowPoint, data.movePlus, data.shuffleNum, data.ticket, data.freeticket,
		};
	}

	private int[] RecordValues()
	{
		var data = SaveData.instance.data;
		return new int[] {
			data.my_Avatar, data.my_BattleNum, data.my_BattleCardNum, data.my_BattleBingoNum,
			data.my_PartyCount, data.my_Party1st, data.my_PartyRankingCount, data.my_ChallengeMAXSheet,
			data.my_ChallengeTrophyGoldBig, data.my_ChallengeTrophyGoldMiddle, data.my_ChallengeTrophyGoldSmall,
			data.my_ChallengeTrophySilverBig, data.my_ChallengeTrophySilverMiddle, data.my_ChallengeTrophySilverSmall,
			data.my_ChallengeTrophyBronzeBig, data.my_ChallengeTrophyBronzeMiddle, data.my_ChallengeTrophyBronzeSmall,
		};
	}

	private static string StarString(List<int> stars)
	{
		return string.Join(string.Empty, stars);
	}

	private static void ReadStars(string text, List<int> stars)
	{
		stars.Clear();
		for(int i = 0; text != null && i < text.Length; ++i)
		{
			if(char.IsDigit(text[i]))
			{
				stars.Add(text[i] - '0');
			}
		}
	}

	private static int[] ReadValues(string text, int count)
	{
		int[] values = new int[count];
		string[] parts = (text ?? string.Empty).Split('_');
		for(int i = 0; i < count && i < parts.Length; ++i)
		{
			int.TryParse(parts[i], out values[i]);
		}
		return values;
	}

	/// <summary>
	/// Sends the profile that other players see from a ranking row (user/loadUserProfile reads it
	/// back): profile is '_'-joined, by position 0 collection count, 1 avatar, 2 party first places,
	/// 3 party ranking count, 4 party count, 5-13 the challenge trophies, 14 the best sheet count.
	/// </summary>
	public void UpdateUserProfile()
	{
		var data = SaveData.instance.data;
		string profile = string.Join("_", new int[] {
			SaveData.instance.oRMAccess.GetCollection().Count, data.my_Avatar, data.my_Party1st,
			data.my_PartyRankingCount, data.my_PartyCount,
			data.my_ChallengeTrophyGoldBig, data.my_ChallengeTrophyGoldMiddle, data.my_ChallengeTrophyGoldSmall,
			data.my_ChallengeTrophySilverBig, data.my_ChallengeTrophySilverMiddle, data.my_ChallengeTrophySilverSmall,
			data.my_ChallengeTrophyBronzeBig, data.my_ChallengeTrophyBronzeMiddle, data.my_ChallengeTrophyBronzeSmall,
			data.my_ChallengeMAXSheet,
		});
		int bingoRate = data.my_BattleCardNum > 0 ? data.my_BattleBingoNum * 100 / data.my_BattleCardNum : 0;
		int openTimeAve = data.my_BattleOpenCountNum > 0 ? (int)(data.my_BattleCountTime / data.my_BattleOpenCountNum) : 0;
		int partyRankingRate = data.my_PartyCount > 0 ? data.my_PartyRankingCount * 100 / data.my_PartyCount : 0;

		JsonOperation jo = JsonManager.Create(URL.UpdateUserProfile,
		                                      Post.DeviceID, Global.deviceId,
		                                      Post.Profile, profile,
		                                      Post.BattleCount, data.my_BattleNum.ToString(),
		                                      Post.BattleCardCount, data.my_BattleCardNum.ToString(),
		                                      Post.BattleBingoCount, data.my_BattleBingoNum.ToString(),
		                                      Post.BattleBingoRate, bingoRate.ToString(),
		                                      Post.BattleOpenTimeAve, openTimeAve.ToString(),
		                                      Post.PartyRankingRate, partyRankingRate.ToString(),
		                                      Post.HardStageStar, WorldManager.getStageStarsNum(WorldManager.Mode.Difficult).ToString(),
		                                      Post.SetAvatar, data.my_Avatar.ToString());
		jo.Start();
	}

	#endregion
}
