/*
 * Drives the challenge-mode menu. Start asks the server for event info, but only when at least one
 * stage has stars. CheckEventSuccess then picks an event DTO and resets saved event progress when
 * the event id changes. It also locks or unlocks the event button, writes the remaining time,
 * clones one ranking row per entry and one condition marker per threshold. An inactive event or a
 * failed request goes to CheckEventFailure, which locks the event UI. Update rewrites the user
 * info and the free or coin price every frame. Play checks that price, and CloseDialog then starts
 * the roulette. Static fields keep event state beyond this component.
 */
using System.IO;
using UnityEngine;

using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;    //<-- Using json serialize

using System;

//======================================================================
//
//
//  チャレンジモードのメインメニュー画面スクリプト
//
//
//======================================================================

//-----------------------------------------
//　class: ChallengeInfo
//-----------------------------------------
public class ChallengeInfo : MonoBehaviour
{
    //---------------------------------------------
    //  設定クラス
    //---------------------------------------------
    public ItemPackManager          itemPackManager;
    
    // 現在のチャレンジユーザーの名前
    public UILabel                  userNameLabel;
    // 現在のチャレンジユーザーの国アイコン
    public UISprite                 userCountryIcon;
    // 現在のチャレンジユーザーのアバターアイコン
    public UISprite                 userAvatarIcon;

    public TrophyManager            tropyManager;
    // FREEと表示されているオブジェクト
    public GameObject               freeObjIcon;
    /// <summary>
    /// Update switches these objects: the video reward shows freeObjIcon and movieFreeObj, the
    /// daily free play shows freeObj and freeObjIcon, and otherwise only CoinObj is shown.
    /// </summary>
    public GameObject               freeObj;
    public GameObject               CoinObj;
    public GameObject               movieFreeObj;

    // 今日無料で出来る事を知らせる NEW! 表示
    public UILabel                  newLabel;
    // コイン必要数の表示ラベル
    public UILabel                  coinLabel;

    // PLAY表示　　明るくしたり暗くするのに使用
    public UISprite                 button;
    // PLAY ボタンのclick 判定
    public BoxCollider              collider;

    public GameObject               vipPriceIcon;

    /// <summary>
    /// Set true when an active event arrives and false in CheckEventFailure; being static, it
    /// outlives this menu instance.
    /// </summary>
    public static bool eventflag = false;

    //イベント用
    public bool eventButtonCollider = false;
    public UISprite eventButtonLockSprite;
    public GameObject playEventButtonLock;
    public BoxCollider playEventButtonCollider;

    //吹き出し
    public GameObject baloon = null;
    public UILabel baloonLabel =null;
    public GameObject finger;

    //ランキングベースcomponent
    public ChallengeRankingIndex rankingbase;
    //ランキングバーデータリスト
    public List<ChallengeRankingIndex> rankingList;
    // ランキング画面表示用
    public UILabel timeLimit;
    public UILabel userScore;
    public UILabel userTime;
    public UILabel userRank;

    // データ保存用
    EventInformation eventInfoCheck = null;
    EventInformation.EventInfoDto eventInfoDto = null;

    //累計のイベントフラグ
    bool accumulationEventFlag = false;

    /// <summary>
    /// Holds -1 when there is no active event, otherwise the active DTO's eventId; EventBaloonFlag
    /// compares against it.
    /// </summary>
    public static int EventId = -1;

    //前回のイベントIDをテンポラリで保存して同じイベントだったら再利用
    //違うイベントになったら再取得するフラグ
    public static int EventIdTemp = -1;

    /// <summary>
    /// PlayerPrefs key storing the EventId whose balloon was last acknowledged through
    /// EventBaloonFlag.
    /// </summary>
    const string EventBaloonFlagKey = "BattleEventBaloonFlagKey";

    //先週のランキングフラグ
    bool lastWeek = false;
    static RankListEvent eventRankList;
    static RankListEvent eventRankListLastWeek;

    /// <summary>
    /// PlayerPrefs flag: value 1 shows the free play and lets Play proceed without enough coins,
    /// while 0 (also the default) shows the coin price.
    /// </summary>
    public static string ChallengeDailyFreeKey = "ChallengeDailyFreeKey";
    RankListEvent tempRankList;

    //------------------------------------
    //  -- Play用のフラグ
    bool playFlag = false;
    //  -- メニュー用ルーレット
    public ChallengeRoulette roulette;
    //-------------------------------------
    //　Line --------------------
    //Line質問ウィンドウ
    public MessageWindow coinWindow;

    //--------------------------------
    //Condition関係

    /// <summary>
    /// コイン数
    /// </summary>
    int coinNum = 200;

    public UISprite playCountSlider;
    public UISprite arrivalSlider;
    public ChallengeCondition conditionsBase;
    /// <summary>
    /// Underscore-separated ascending thresholds such as "3_5_10", read by InitConditions; this
    /// class only assigns it and never clears it, so a value from an earlier load persists.
    /// </summary>
    public static string condition = string.Empty;
    /// <summary>
    /// Local x of the marker for the last (largest) threshold; the other markers are placed in
    /// proportion between 0 and this value.
    /// </summary>
    public const float conditionMax = 280f;

    //ランキングバーの縦の間隔
    int blockOffsetY = -70;
    //-------------------------------------
    //　Start
    //-------------------------------------

    /// <summary>
    /// チャレンジモードメニュー画面の初期化
    /// </summary>
    void Start()
    {
        //1面以上が解放されていたら
        if (SaveData.instance.data.stageStars.Count >= 1)
        {
            //　イベント取得
            CheckEvent();

            //今日初めてチャレンジに来たかどうか
            if (PlayerPrefs.GetInt("First_Challenge", 0) == 0 )
            {
                // A First_Challenge value of 0, the default, shows the NEW label.
                newLabel.gameObject.SetActive(true);
            }
            else
            {
                newLabel.gameObject.SetActive(false);
            }
        }
        //まだ解放されてないステージがあったらボタンを暗くして押せなくする
        else
        {
            //PLAY HINT 表示を暗く
            button.color = Color.gray;
            //click 判定を無効に
            collider.enabled = false;
            //new を表示しない
            newLabel.gameObject.SetActive(false);
            // CheckEvent is not called on this path, so the event lock sprite is simply hidden
            // along with the PLAY button being dimmed.
            eventButtonLockSprite.gameObject.SetActive(false);
        }

        // The playEnd flag is consumed once: the sale check runs and the flag is cleared so it
        // does not repeat on the next visit to this menu.
        if (ChallengeModeManager.playEnd)
        {
            itemPackManager.CheckSale(6);
            ChallengeModeManager.playEnd = false;
        }
    }
    //-------------------------------------
    //　Update
    //-------------------------------------
    void Update()
    {
        //--------------
        //userデータ

        userNameLabel.text = SaveData.instance.data.userName;
        // Country and avatar sprites are reassigned every frame, so changes to the save data
        // appear without reopening the menu.
        userCountryIcon.spriteName = Global.country;

        userAvatarIcon.spriteName = ("Avatar_" + SaveData.instance.data.my_Avatar.ToString());
        // Falls back to Avatar_1 when the atlas has no sprite for the saved avatar number.
        if (MainManager.IsValidSpriteName(userAvatarIcon) == false)
        {
            userAvatarIcon.spriteName = ("Avatar_1");
        }

        //----------------------
        //無料かどうか
        //動画再生で強制的に無料にした時は動画再生で無料モードになった時のみ
        if (DiamondShop.VideoRewardChallenge == 1)
        {
            // The video reward takes precedence over both the daily free play and the VIP pricing;
            // coinNum and coinLabel are left untouched in this branch.
            freeObjIcon.SetActive(true);
            freeObj.SetActive(false);
            CoinObj.SetActive(false);
            movieFreeObj.SetActive(true);
        }
        // 今日無料チャンス使ったかどうかは PlayerPrefs　で管理
        else
        {
            // All three objects read the same key, so exactly one of freeObj or CoinObj is shown.
            freeObj.SetActive(PlayerPrefs.GetInt(ChallengeDailyFreeKey, 0) == 1);
            freeObjIcon.SetActive(PlayerPrefs.GetInt(ChallengeDailyFreeKey, 0) == 1);
            CoinObj.SetActive(PlayerPrefs.GetInt(ChallengeDailyFreeKey, 0) == 0);
            movieFreeObj.SetActive(false);
            
            //vip１面のチャレンジ料金を半額
            if (SaveData.instance.data.vip_id > 0)
            {
                // The VIP cost fields act as a percentage discount on 200 coins, computed with
                // integer division.
                vipPriceIcon.SetActive(true);

                if (SaveData.instance.data.vip_id == 1)
                    coinNum = 200 - (DiamondShop.VipBronzeCoinCost * 200) / 100;    //200 * VipPrice割引　1 = coinNum
                else if (SaveData.instance.data.vip_id == 2)
                    coinNum = 200 - (DiamondShop.VipSilverCoinCost * 200) / 100;    //200 * VipPrice割引　1 = coinNum
                
                else if (SaveData.instance.data.vip_id == 3)
                {
                    // With a cost of 33 for this tier, 200 - (33 * 200) / 100 = 200 - 66 = 134
                    // coins.
                    coinNum = 200 - (DiamondShop.VipGoldCoinCost * 200) / 100;    //200 * VipPrice割引　1 = coinNum
                }
                else if (SaveData.instance.data.vip_id == 4)
                {
                    coinNum = 200 - (DiamondShop.VipPlatinumCoinCost * 200) / 100;    //200 * VipPrice割引　1 = coinNum
                }
            }
            else
            {
                vipPriceIcon.SetActive(false);
                // Without VIP the base price of 200 is restored, undoing any earlier discount.
                coinNum = 200;
            }
            //フッターに通常価格の表示
            coinLabel.text = "x" + coinNum;
        }

    }

    void Sucsess(JsonOperation json)
    {
    }

    /// <summary>
    /// Sends the device id; the reply arrives asynchronously in CheckEventSuccess or
    /// CheckEventFailure.
    /// </summary>
    public void CheckEvent()
    {
        var check = JsonManager.Create("https://api.bingo.example/battle_3/loadEventInfo2", CheckEventSuccess, CheckEventFailure, null, "device_id", Global.deviceId);
        check.Start();
    }

    void CheckEventSuccess(JsonOperation jo)
    {
        //　イベント情報一時保存
        this.eventInfoCheck = jo.GetJson<EventInformation>();

        // An unparsable reply takes the same locking path as a network failure.
        if (this.eventInfoCheck == null)
        {
            CheckEventFailure(null);
            return;
        }

        // Dtoを決定
        this.eventInfoDto = null;
        // Cleared before choosing, so eventInfoBean wins over eventInfoBean2 and a reply with
        // neither leaves the DTO null.
        this.accumulationEventFlag = false;

        if (this.eventInfoCheck.eventInfoBean != null)
        {
            this.eventInfoDto = this.eventInfoCheck.eventInfoBean;
        }
        else if (this.eventInfoCheck.eventInfoBean2 != null)
        {
            this.eventInfoDto = this.eventInfoCheck.eventInfoBean2;
        }

        // A new event id wipes the saved count, arrival and challengeSheet, even when that event
        // is inactive, so progress never carries over between events.
        if (eventInfoDto != null && SaveData.instance.data.challengeEventId != eventInfoDto.eventId)
        {
            SaveData.instance.data.challengeEventId = eventInfoDto.eventId;
            SaveData.instance.data.challengeEventCount = 0;
            SaveData.instance.data.challengeEventArrival = 0;
            ChallengeModeManager.challengeSheet = 0;
        }

        // An activeFlag of 1 or more marks an active event; anything else, or a missing DTO, goes
        // to CheckEventFailure.
        if (this.eventInfoDto != null && this.eventInfoDto.activeFlag >= 1)
        {
            // EventIdTemp records which event the static rank caches belong to; a different id
            // clears them before reuse.
            if (EventIdTemp != eventInfoDto.eventId)
            {
                SetRankListNull();
                EventIdTemp = eventInfoDto.eventId;
            }

            ChallengeInfo.EventId = this.eventInfoDto.eventId;
            // An isTtlStart of 0 means the timed period has not started, so eventPlayLock becomes
            // true: the lock object shows and the play collider is disabled.
            int isStartFlag = this.eventInfoCheck.isTtlStart;

            //イベントオブジェクトマスク＆コライダー・TTLロックのセット
            this.eventButtonLockSprite.gameObject.SetActive(false);
            this.eventButtonCollider = true;
            eventflag = true;

            eventPlayLock = isStartFlag == 0;

            playEventButtonLock.SetActive(eventPlayLock);
            playEventButtonCollider.enabled = !eventPlayLock;

            if (eventPlayLock)
            {
                // レコード画面解放チェック
                if (this.eventInfoCheck.isSunday == 1)
                {
                    // The balloon opens only when the event is locked, isSunday is nonzero, and
                    // the finger is unassigned or inactive.
                    if (finger == null || finger.activeSelf == false)
                    {
                        this.baloon.SetActive(true);
                    }
                }
            }
        }
        //falseだったら
        else
        {
            CheckEventFailure(null);
            return;
        }

        //残り時間のセット
        DateTime dateTime = DateTime.ParseExact(this.eventInfoDto.ttlEndDatetime, "MM-dd HH:mm", null);
        // Both strings are parsed as "MM-dd HH:mm" with no year, so each gets the current year; a
        // December server time with a January end therefore moves the end one year ahead.
        DateTime serverTime = DateTime.ParseExact(this.eventInfoDto.ServerTime, "MM-dd HH:mm", null);
        if (serverTime.Month == 12 && dateTime.Month == 1)
        {
            dateTime = dateTime.AddYears(1);
        }

        // Example: server 12-30 22:00 and end 01-02 10:00 give 3 days 12 hours after the year
        // shift.
        TimeSpan a = dateTime - serverTime;

        string timeLimitString = MainManager.instance.GetLanguageIsJapanese() ? "残り " : "Last ";

        // Whole days show only the day count, as in "Last 3day "; under one day, hours and minutes
        // are zero-padded, so 5 h 7 m shows "Last 05:07".
        if (a.Days > 0)
        {
            timeLimitString += MainManager.instance.GetLanguageIsJapanese() ? a.Days + "日 " : a.Days + "day ";
        }
        else
        {
            timeLimitString = timeLimitString + (string.Format("{0:D2}", a.Hours)) + ":" + (string.Format("{0:D2}", a.Minutes));
        }

        this.timeLimit.text = timeLimitString;

        //ランキングリストを作る
        for (int k = 0; k < this.eventInfoCheck.eventRankList.Length; k++)
        {
            //新しいインスタンス作成
            ChallengeRankingIndex newIndex = Instantiate<GameObject>(rankingbase.gameObject).GetComponent<ChallengeRankingIndex>();
            //hierarchyの親を指定
            newIndex.transform.parent = this.rankingbase.transform.parent;
            //スケールを1に
            newIndex.transform.localScale = Vector3.one;
            //ベースのポジションをずらす
            Vector3 pos = rankingbase.transform.localPosition;
            // For k = 2 the row is placed 140 units below the base.
            pos.y += blockOffsetY * k;
            newIndex.transform.localPosition = pos;

            // Used whenever the profile is empty or has no second segment.
            string spriteName = "Avatar_1";

            //アイコン
            if (!string.IsNullOrEmpty(this.eventInfoCheck.eventRankList[k].profile))
            {
                // Only the second '_' segment is used: "a_7_b" gives "Avatar_7".
                var arr = this.eventInfoCheck.eventRankList[k].profile.Split('_');
                for (int i = 0, max = arr.Length; i < max; i++)
                {
                    if (i == 1)
                    {
                        //アイコン
                        spriteName = "Avatar_" + arr[i];
                    }
                }
            }



            newIndex.avatarIcon.spriteName = spriteName;
            // Falls back to Avatar_1 when the atlas has no sprite for the profile number.
            if (MainManager.IsValidSpriteName(newIndex.avatarIcon) == false) newIndex.avatarIcon.spriteName = ("Avatar_1");
            //国
            newIndex.countryIcon.spriteName = this.eventInfoCheck.eventRankList[k].countryCode;
            //名前
            newIndex.nameLabel.text = this.eventInfoCheck.eventRankList[k].userName;
            //ランク
            newIndex.rankingLabel.text = ((k + 1) + "th");
            //スコアタイム
            newIndex.sheetLabel.text = this.eventInfoCheck.eventRankList[k].userValue.ToString();
            //タイム
            newIndex.timeLabel.text = this.eventInfoCheck.eventRankList[k].userValue2.ToString();

            //ユーザIDを保存
            newIndex.userid = eventInfoCheck.eventRankList[k].userId;

            //データリストに追加
            rankingList.Add(newIndex);
        }

        //ベース削除
        this.rankingbase.gameObject.SetActive(false);

        //自分の成績
        //データが届いてなかったら"-"と表示
        if (this.eventInfoCheck.selfRankDto != null)
        {
            // The player's own score and time come from selfRankDto, separate from the ranking
            // rows.
            this.userScore.text = this.eventInfoCheck.selfRankDto.userValue.ToString();
            this.userTime.text = this.eventInfoCheck.selfRankDto.userValue2.ToString();


            // A rank of 0 or below is shown as the out-of-ranking text instead of "Nth".
            if (this.eventInfoCheck.selfRankDto.userRank > 0)
            {
                this.userRank.text = (this.eventInfoCheck.selfRankDto.userRank + "th");
            }
            else
            {
                this.userRank.text = MainManager.instance.GetLanguageIsJapanese() ? "圏外" : "Index out of range";
            }

            //トロフィー処理
            if (this.eventInfoCheck.selfRankDto.oldUserRank > 0)
            {
                // A positive oldUserRank awards the trophy for that rank and fires a reward
                // request that has no callbacks.
                this.tropyManager.TrophyGet(this.eventInfoCheck.selfRankDto.oldUserRank);
                var req3 = JsonManager.Create("https://api.bingo.example/battle_3/getReward",
                                                        "device_id", Global.deviceId);
                req3.Start();
            }
        }
        else
        {
            // When selfRankDto is missing, dashes and the out-of-ranking text are shown.
            this.userScore.text = "-";
            this.userTime.text = "-";
            this.userRank.text = (MainManager.instance.GetLanguageIsJapanese() ? "圏外" : "Index out of range");
        }

        if (!string.IsNullOrEmpty(eventInfoDto.description02))
        {
            // description02 holds a numeric event-id threshold: with eventId 12 and "10",
            // description02En becomes the condition; non-numeric text makes int.Parse throw.
            if (eventInfoDto.eventId >= int.Parse(eventInfoDto.description02))
            {
                condition = eventInfoDto.description02En;
            }
        }

        // description01 is consulted only while condition is still empty, so the description02
        // rule has priority.
        if (string.IsNullOrEmpty(condition))
        {
            if (!string.IsNullOrEmpty(eventInfoDto.description01))
            {
                if (eventInfoDto.eventId >= int.Parse(eventInfoDto.description01))
                {
                    condition = eventInfoDto.description01En;
                }
            }
        }

        if (!string.IsNullOrEmpty(condition))
        {
            // Markers and sliders are built only when some thresholds are available.
            InitConditions();
        }

    }

    /// <summary>
    /// 最後にレコードアップしたバッジを見たイベントIDがレコードアップしたイベントIDと違ったらtrue
    /// </summary>
    public static bool EventBaloonFlag
    {
        // The stored id defaults to 0, so this is true whenever the current EventId has not yet
        // been stored.
        get { return PlayerPrefs.GetInt(EventBaloonFlagKey, 0) != EventId; }

        set
        {
            // Assigning false does nothing, so the flag returns to true only when EventId changes.
            if (value == true)
            {
                PlayerPrefs.SetInt(EventBaloonFlagKey, EventId);
            }
        }
    }

    /// <summary>
    /// Also called with null from CheckEventSuccess, so it must not read its argument; it resets
    /// the static event id and locks every event control.
    /// </summary>
    void CheckEventFailure(JsonOperation jo)
    {
        ChallengeInfo.EventId = -1;
        eventPlayLock = true;
        eventButtonLockSprite.gameObject.SetActive(true);
        this.eventButtonCollider = false;
        eventflag = false;
        baloon.SetActive(false);
        // finger may be unassigned, hence the null check before hiding it.
        if (finger != null)
        {
            finger.SetActive(false);
        }
    }

    /// <summary>
    /// Reads and writes the this-week or last-week static cache according to lastWeek.
    /// </summary>
    RankListEvent rankList
    {
        get
        {
            if (lastWeek)
            {
                return eventRankListLastWeek;
            }
            else
            {
                return eventRankList;
            }
        }
        set
        {
            if (lastWeek)
            {
                eventRankListLastWeek = value;
            }
            else
            {
                eventRankList = value;
            }
        }
    }

    /// <summary>
    /// ランキングデータを初期化する。イベントが変わる時に呼ばれる
    /// </summary>
    static void SetRankListNull()
    {
        // Clears both static caches and the badge list together; it is called when EventIdTemp
        // sees a new event id.
        eventRankList = null;
        eventRankListLastWeek = null;
        RankingManager.badgeRankList = null;
    }

    /// <summary>
    /// Stays locked until a reply with a nonzero isTtlStart arrives.
    /// </summary>
    bool eventPlayLock = true;
    int eventStageNo = -1;

    //--------------------------
    //　Play() :　ボタン選択検知
    //--------------------------
    public void Play()
    {
        //条件は　ゲームコイン持っている　無料　ビデオ無料
        if (SaveData.instance.data.coinNum >= coinNum
                        || PlayerPrefs.GetInt(ChallengeDailyFreeKey, 0) == 1
                        || DiamondShop.VideoRewardChallenge == 1)
        {
            // Any one of the three conditions is enough; no coins are deducted here, as the price
            // is only handed to the roulette and playFlag arms CloseDialog.
            roulette.priceNum = coinNum;
            playFlag = true;
        }
        //コインがないと
        //コインショップウィンドウを表示・プレイ開始を拒否
        else
        {
            // Too few coins and no free option open the coin window instead of arming play.
            coinWindow.Open();
        }
    }
    //----------------------------------------
    //　CloseDialog() :　ダイアログウィンドウ　
    //  を閉じて処理
    //----------------------------------------
    public void CloseDialog()
    {
        // The lottery starts only if Play succeeded earlier, so closing the dialog after a refused
        // Play does nothing.
        if (playFlag)
        {
            roulette.StartLottery();
        }
    }
    /// <summary>
    /// Clones one marker per threshold and fills the sliders; every ratio uses the last value as
    /// the maximum, so the list is expected in ascending order.
    /// </summary>
    void InitConditions()
    {
        var values = condition.Split('_');

        for (int i = 0; i < values.Length; i++)
        {
            ChallengeCondition newCondition = Instantiate(conditionsBase.gameObject).GetComponent<ChallengeCondition>();

            newCondition.transform.parent = conditionsBase.transform.parent;
            newCondition.transform.localScale = Vector3.one;

            Vector3 pos = conditionsBase.transform.localPosition;
            // For "3_5_10" the markers sit at x = 280 * 3/10 = 84, 140 and 280.
            pos.x = conditionMax * (float.Parse(values[i]) / float.Parse(values[values.Length - 1]));

            newCondition.transform.localPosition = pos;

            // A star is lit only when the threshold is reached by both the play count and the
            // arrival value.
            newCondition.starSprite.spriteName = (int.Parse(values[i]) <= SaveData.instance.data.challengeEventCount
                && int.Parse(values[i]) <= SaveData.instance.data.challengeEventArrival) ? "result_star_1" : "result_star_2";

            newCondition.numLabel.text = int.Parse(values[i]).ToString();

            if (int.Parse(values[i]) <= SaveData.instance.data.challengeEventCount
                && int.Parse(values[i]) <= SaveData.instance.data.challengeEventArrival)
            {
                // The last lit threshold wins: with count 6 and arrival 5 on "3_5_10",
                // challengeSheet ends at 5 - 1 = 4.
                ChallengeModeManager.challengeSheet = int.Parse(values[i]) - 1;
            }

        }

        // Hides the template after cloning, so it does not show as an extra marker.
        this.conditionsBase.gameObject.SetActive(false);

        // With the same numbers the sliders fill to 6/10 = 0.6 and 5/10 = 0.5; float division
        // keeps the fraction.
        playCountSlider.fillAmount = SaveData.instance.data.challengeEventCount / float.Parse(values[values.Length - 1]);
        arrivalSlider.fillAmount = SaveData.instance.data.challengeEventArrival / float.Parse(values[values.Length - 1]);
    }

    /// <summary>
    /// イベント情報クラス 
    /// </summary>
    [Serializable]
    public class EventInformation
    {
        /// <summary>
        /// TTLイベントを判定するためのJSONマッピング用DTO
        /// </summary>
        [Serializable]
        public class EventInfoDto
        {
            public int eventId;
            public string eventName;
            public int rankingType01;
            public int rankingType02;
            public int rankingType03;
            public int eventState03 = 60;
            public int eventState04 = 5;
            public int eventState01;
            public int eventState02;
            public string eventStartDatetime;
            public string eventEndDatetime;
            public string ttlStartDatetime;
            public string ttlEndDatetime;
            public string ttlStartDatetimeEn;
            public string ttlEndDatetimeEn;
            /// <summary>
            /// Same "MM-dd HH:mm" format as ttlEndDatetime; the two are subtracted to get the
            /// remaining time.
            /// </summary>
            public string ServerTime;
            /// <summary>
            /// description01 and description02 are parsed as integer event-id thresholds; their En
            /// fields supply the matching condition strings.
            /// </summary>
            public string description01;
            public string description02;
            public string description03;
            public int rewardFlag;
            /// <summary>
            /// A value of 1 or more marks the event as active.
            /// </summary>
            public int activeFlag;

            public string eventNameEn;
            public string description01En;
            public string description02En;
            public string description03En;
        }

        /// <summary>
        /// When both beans are present, eventInfoBean is used.
        /// </summary>
        public EventInfoDto eventInfoBean;
        public EventInfoDto eventInfoBean2;

        public int maxScore;
        public int maxScore2;
        /// <summary>
        /// 0 locks event play; any other value unlocks it.
        /// </summary>
        public int isTtlStart;

        public int isSunday;   // 0 : 日曜じゃない,　0以外: 日曜日


        /// <summary>
        /// 自分の順位を映すクラス
        /// </summary>
        [Serializable]
        public class SelfRank
        {
            public int userId;
            public int userRank;
            public string profile;
            public string userName;
            public string countryCode;
            public string updateDatetime;
            public int userValue;
            public int userValue2;
            /// <summary>
            /// A positive value triggers the trophy and the reward request in CheckEventSuccess.
            /// </summary>
            public int oldUserRank;
        }
        public int rivalId;
        public int rivalScore;
        public string rivalName;
        public int rivalCatId;
        public int rivalBedId;
        public SelfRank selfRankDto;

        /// <summary>
        /// ランキング表のリストを映すクラス
        /// </summary>
        [Serializable]
        public class EventUserRankList
        {
            public int userId;
            public int userRank;
            public string profile;
            public string userName;
            public string countryCode;
            public string updateDatetime;
            public int userValue;
            public int userValue2;
        }
        /// <summary>
        /// One cloned ranking row is built per element, ranked by array order rather than by
        /// userRank.
        /// </summary>
        public EventUserRankList[] eventRankList;
    }

    /// <summary>
    /// サーバから受け取ったランキングリストクラス
    /// </summary>
    [Serializable]
    public class RankListEvent
    {
        /// <summary>
        /// 自分の順位を映すクラス
        /// </summary>
        [Serializable]
        public class SelfRank
        {
            /// <summary>
            /// These rows are keyed by deviceId, unlike EventInformation's rows, which use userId.
            /// </summary>
            public string deviceId;
            public int userRank;
            public string userName;
            public string countryCode;
            public string updateDatetime;
            public int userValue;
        }
        public SelfRank selfRankDto;

        /// <summary>
        /// ランキング表のリストを映すクラス
        /// </summary>
        [Serializable]
        public class EventUserRankList
        {
            public string deviceId;
            public int userRank;
            public string userName;
            public string countryCode;
            public string updateDatetime;
            public int userValue;
        }
        public EventUserRankList[] eventRankList;
    }
}
