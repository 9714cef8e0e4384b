/*
 * Runs the daily login bonus screen. On start the regular variant asks the server whether today is
 * a bonus login, while the cat variant (catBonusFlag) skips the request and passes a null reply
 * into the same success handler. A bonus reply resets the daily counters, advances the login
 * streak, builds the reward grid from a template cell, grants today's item and starts a logo fade
 * that Update drives until the message window opens. The reply also carries roulette, rival, VIP
 * and ranking reward data, which is copied into static manager fields, SaveData and PlayerPrefs.
 * Static isBonus and continueFlag carry the regular variant's result over to the cat variant, so
 * the cat bonus only shows after a regular bonus login in the same run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ObveZa.MonoBehaviour.WWW.Json;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class LoginBonus : MonoBehaviour {
    /// <summary>
    /// ログインボーナスフラグのjson
    /// </summary>
    [Serializable]
    public class LoginBonusFlag {
        /// <summary>
        /// A value of 1 takes the bonus-login branch; any other value is handled as a plain login.
        /// </summary>
        public int bonus_flg;                   //ログインボーナスフラグ
        /// <summary>
        /// Only the value 1 extends the streak in InitLoginBonus; any other value restarts it at 1.
        /// </summary>
        public int is_renzoku;                  //連続ログインフラグ
        public bool eof;                        //データ終了フラグ
        /// <summary>
        /// Divided by 1000 before it is stored as rivalChallengeTimer, so 90000 becomes 90.
        /// </summary>
        public float rival_EndTime;             //RIVALのイベント終了時間
        public int rival_event_id;              //RIVALのイベントのID
        public int vip_id;                      //VIPのID
        public int vip_remaining_time;          //VIPの利用可能時間
        /// <summary>
        /// On a bonus login this list is handed to RouletteManager and also stored in PlayerPrefs
        /// under rouletteListKey.
        /// </summary>
        public List<RouletteManager.RouletteList> roulette_list = new List<RouletteManager.RouletteList>(); //ルーレット情報

        /// <summary>
        /// A value of 1 sets RouletteManager.DispPercentageEqualFlag to true; any other value sets
        /// it to false.
        /// </summary>
        public int roulette_haba_type = 1;             //確率変動フラグ
        public List<RivalUser> rival_list = new List<RivalUser>();   //ライバル情報
        /// <summary>
        /// These previous results are passed unchanged to RewardManager.GetReward together with
        /// group_incentive and group_oldUserRank.
        /// </summary>
        public int challenge_oldUserRank = -1; //前回のチャレンジまでの順位
        public int challenge_oldUserPoint = -1; //前回のチャレンジまでのポイント
        public GroupMstIncentiveDto group_incentive = new GroupMstIncentiveDto();
        public int group_oldUserRank = -1; //前回のグループランキングバトルの順位

        /// <summary>
        /// ライバルデータのjson
        /// </summary>
        [Serializable]
        public class RivalUser {
            public int user_id;          //ライバルのID
            public string profile;       //プロフィール画像
            public string user_name;     //ライバルの名前
            public int current_stage;    //ライバルのステージ
            public List<RivalIncentive> incentive_list; //ライバルの報酬データ
            public bool getFlag;         //取得したかのフラグ
        }

        [Serializable]
        public class RivalIncentive {
            public int incentive_type;   //タイプ
            public int incentive_volume; //量
        }

        /// <summary>
        /// Four type and value pairs plus a ticket value, passed as a whole to
        /// RewardManager.GetReward.
        /// </summary>
        [Serializable]
        public class GroupMstIncentiveDto {
            public int id;
            public int max_rank;
            public int incentive_type_1;
            public int incentive_value_1;
            public int incentive_type_2;
            public int incentive_value_2;
            public int incentive_type_3;
            public int incentive_value_3;
            public int incentive_type_4;
            public int incentive_value_4;
            public int ticket_value;
        }
    }

    /// <summary>
    /// Enum values are used as indexes into spriteItemNames and spriteScls, so the order here must
    /// match the order of those lists.
    /// </summary>
    public enum Items {
        None,      //何もなし
        Heart,     //命
        Continue,  //続き
        Diamond1,  //ダイヤ1個
        Diamond2,  //ダイヤ3個
        Coin1,     //コイン100
        Coin2,     //コイン300
        Free,      //フリーハンマー
        Search,    //サーチ
        Timer,     //エクスプローション
    }
    /// <summary>
    /// Static, so it is shared between instances: the regular variant sets it on a bonus login, and
    /// the cat variant reads it and clears it.
    /// </summary>
    public static bool isBonus = false;
    public GameObject loginBonusPanel;
    public UISprite loginBonusLogo;
    /// <summary>
    /// While true, UpdateOpenAnimation raises the logo alpha each frame, and Open uses it to ignore
    /// repeat calls.
    /// </summary>
    public bool loginBonusLogoFade = false;

    public MessageWindow messageWindow;
    public GameObject dispFilter;
    public GameObject bonusParticle;

    public bool catBonusFlag;
    public ItemPackManager itemPackManager;
    public UILabel totalLabel;
    public UILabel continueLabel;
    public UILabel itemLabel;
    string totalText1Jp = "通算ログイン";
    string totalText2Jp = "日目";
    string totalText1En = "Day ";
    string totalText2En = " total login.";
    string continueText1Jp = "連続ログイン";
    string continueText2Jp = "日目";
    string continueText1En = "Day ";
    string continueText2En = " consecutive login.";
    bool openRivalList = false;
    /// <summary>
    /// デイリーチャレンジオブジェクト
    /// </summary>
    public GameObject dailyChallengeObj;

    public RewardManager rewardManager;

    /// <summary>
    /// Stays null for the cat variant and until a reply arrives, which is why the later steps of
    /// the success handler check it.
    /// </summary>
    private LoginBonusFlag loginBonusFlag = null;//WebAPIからもらってきたログインボーナスフラグのJSON
    /// <summary>
    /// Holds is_renzoku from the latest server reply; because it is static, the cat variant's
    /// InitLoginBonus reads the value fetched by the regular variant.
    /// </summary>
    static int continueFlag = 0;
    /// <summary>
    /// Reset in Start and set back to true once the success handler has finished with the reply or
    /// found none; the failure handler does not set it.
    /// </summary>
    public static bool vipCheck;

    public MessageWindow vipMessageWindow;
    public UISprite vipIcon;
    public UISprite vipNextIcon;

    /// <summary>
    /// Cells cloned from bonusBase in row-major order; InitLoginBonus reads them back by cell
    /// index.
    /// </summary>
    List<LoginBonusBase> bonusList = new List<LoginBonusBase>();
    public LoginBonusBase bonusBase;
    /// <summary>
    /// Spacing between cells: x and y are multiplied by the centred column and row offsets, while z
    /// is used as it is.
    /// </summary>
    public Vector3 offsetPos;
    /// <summary>
    /// Number of grid rows; the column count is items.Count divided by this with integer division.
    /// </summary>
    public int bonusTotalY;

    public int continueDay;
    public int totalDay;

    Vector3 pos;

    bool particleFlag = false;

    /// <summary>
    /// One reward per grid cell in display order; the streak day picks the cell with (continueDay -
    /// 1) % items.Count.
    /// </summary>
    public List<Items> items;

    /// <summary>
    /// Cycled through by totalVipLoginDay to pick the daily VIP reward and its preview icon.
    /// </summary>
    public List<Items> vipItems;

    /// <summary>
    /// Indexed by (int)Items, so entry 0 pairs with Items.None; both diamond values share one
    /// sprite, and so do both coin values.
    /// </summary>
    private List<string> spriteItemNames = new List<string>{
		string.Empty, "life", "moves_up", "diamond_1", "diamond_1", "coin", "coin",
		"skill_1_on", "skill_3_on", "skill_2_on",
	};

    /// <summary>
    /// Per-cell description texts, looked up by cell index only when the list is long enough to
    /// hold that index.
    /// </summary>
    public List<string> desList;
    public List<string> desEnList;
    /// <summary>
    /// Icon width and height per Items value, indexed by the enum in the same way as
    /// spriteItemNames.
    /// </summary>
    public List<Vector2> spriteScls;

    //友達リスト格納用のキー
    public const string rivalListKey = "rivalListKey";
    //ルーレット格納用のキー
    public const string rouletteListKey = "rouletteListKey";

    //ステージを一回プレイしたかのキー
    public const string DailyPlayToStage = "DailyPlayToStage";

    //パーティを一回プレイしたかのキー
    public const string DailyPlayToParty = "DailyPlayToParty";
    //バトルを一回プレイしたかのキー
    public const string DailyPlayToBattle = "DailyPlayToBattle";
    //チャレンジを一回プレイしたかのキー
    public const string DailyPlayToChallenge = "DailyPlayToChallenge";

    // Use this for initialization
    void Start() {
        // Cleared here; the success handler sets it back to true when it finishes.
        vipCheck = false;
        InitOpenAnimation();
    }

    // Update is called once per frame
    void Update() {
        UpdateOpenAnimation();
    }

    /// <summary>
    /// Hides the panel and the logo, then either sends the login check request with success and
    /// failure callbacks or, for the cat variant, calls the success handler directly with no reply.
    /// </summary>
    public void InitOpenAnimation() {
        loginBonusPanel.SetActive(false);
        dispFilter.gameObject.SetActive(false);
        if (catBonusFlag) {
            loginBonusLogo.spriteName = "cat_bonus_tx";
        }
        loginBonusLogo.alpha = 0.0f;
        loginBonusLogoFade = false;
        if (!catBonusFlag) {
            // When no rival challenge is running, the current count of cleared stages is stored
            // and the request sends get_rival_flag as 1 instead of 0.
            if (SaveData.instance.data.rivalChallengeTimer <= 0) {
                PlayerPrefs.SetInt("RivalStartStageLey", SaveData.instance.data.stageStars.Count);
            }
            string rivalSendStr = "0";
            if (SaveData.instance.data.rivalChallengeTimer <= 0) {
                rivalSendStr = "1";
            }
            JsonManager.Create("https://game-api.example/user/checkUtil2", LoginBonusFlagSuccess, LoginBonusFlagFailure, null,
                new string[]{
                    "device_id", Global.deviceId,
                    "app_ver", 151.ToString(),
                    "country_code", Global.country.ToLower(),
                    "get_rival_flag" , rivalSendStr,
                    "rival_event_id" ,  SaveData.instance.data.rivalEventId.ToString()
                }).Start();
        } else {
            LoginBonusFlagSuccess(null);
        }
    }

    void UpdateOpenAnimation() {
        if (loginBonusLogoFade) {
            // Alpha rises by the frame time, so the fade takes about one second; once alpha
            // reaches 1 the fade stops and ResultFadeFinish opens the message window.
            loginBonusLogo.alpha += Time.deltaTime;
            if (loginBonusLogo.color.a >= 1.0f) {
                loginBonusLogoFade = false;
                ResultFadeFinish();
            }
        }
    }

    /// <summary>
    /// ログインボーナスのフラグ取得成功
    /// </summary>
    /// <param name="jo"></param>
    void LoginBonusFlagSuccess(JsonOperation jo) {
        int flag = 0;//0:通常ログイン 1:ボーナスログイン
        // With no reply (the cat variant) flag stays 0 and loginBonusFlag keeps its earlier value.
        if (jo != null) {
            loginBonusFlag = jo.GetJson<LoginBonusFlag>();
            flag = loginBonusFlag.bonus_flg;
            continueFlag = loginBonusFlag.is_renzoku;
        }

        if (flag == 1) {
            isBonus = true;
            // A bonus login marks a new day: the daily counters return to 0, the daily free party
            // and challenge entries are unlocked, and the four played-today flags are cleared.
            SaveData.instance.data.friendStrokeGetNum = 0;
            SaveData.instance.data.unityAdsDaily = 0;
            SaveData.instance.data.facebookInviteNum = 0;
            //デイリーのチャレンジを解放する
            PlayerPrefs.SetInt(PartyInfoManager.PartyDailyFreeKey, 1);
            PlayerPrefs.SetInt(ChallengeInfo.ChallengeDailyFreeKey, 1);
            PlayerPrefs.SetInt(DailyPlayToStage, 0);
            PlayerPrefs.SetInt(DailyPlayToParty, 0);
            PlayerPrefs.SetInt(DailyPlayToBattle, 0);
            PlayerPrefs.SetInt(DailyPlayToChallenge, 0);
            // Builds the grid and grants today's item, then starts the fade that ends by opening
            // the message window.
            InitLoginBonus();
            Open();
            if (loginBonusFlag != null) {
                RouletteManager.RouletteBonusFlag = true;
                // The roulette list goes both to RouletteManager and, serialized, to PlayerPrefs
                // under rouletteListKey.
                RouletteManager.roulette_list = loginBonusFlag.roulette_list;
                SerializeRouletteList(loginBonusFlag.roulette_list);
                RouletteManager.DispPercentageEqualFlag = loginBonusFlag.roulette_haba_type == 1 ? true : false;
                NewPartyBattleInfoManager.ticketLoginBonusFlag = 1;
                NewPartyBattleInfoManager.ticketRouletFlag = 1;
            }
            if (loginBonusFlag.rival_list.Count > 0) {
                SerializeRivalList(loginBonusFlag.rival_list);
                // rival_EndTime is divided by 1000, so 90000 gives a timer of 90; openRivalList is
                // only set while that timer is above 0.
                SaveData.instance.data.rivalChallengeTimer = loginBonusFlag.rival_EndTime / 1000f;
                SaveData.instance.data.rivalEventId = loginBonusFlag.rival_event_id;
                RivalEventManager.instance.Start();
                StageMapManager.instance.SetRivalList();
                if (SaveData.instance.data.rivalChallengeTimer > 0) {
                    openRivalList = true;
                }
            }
        } else {
            // The cat variant shows its bonus only if a regular bonus login has set isBonus, and
            // clearing the flag here lets that happen once.
            if (catBonusFlag && isBonus) {
                isBonus = false;
                InitLoginBonus();
                Open();
            }


            // On a non-bonus login, rival data still refreshes the stored list and opens the rival
            // list window at once.
            if (loginBonusFlag != null && loginBonusFlag.rival_list.Count > 0) {
                SerializeRivalList(loginBonusFlag.rival_list);
                SaveData.instance.data.rivalChallengeTimer = loginBonusFlag.rival_EndTime / 1000f;
                SaveData.instance.data.rivalEventId = loginBonusFlag.rival_event_id;
                RivalEventManager.instance.Start();
                StageMapManager.instance.SetRivalList();
                RivalEventManager.instance.rivalListWindow.Open();
            }
        }

        // With no reply (the cat variant, or no reply stored yet) the VIP and ranking rewards are
        // skipped, but vipCheck is still set.
        if (loginBonusFlag == null) {
            vipCheck = true;
            return;
        }

        //------------------
        // VIPイベント
        //------------------
        if (loginBonusFlag.vip_remaining_time > 0) {
            SaveData.instance.data.vip_id = loginBonusFlag.vip_id;
            SaveData.instance.vip_remaining_time = loginBonusFlag.vip_remaining_time;

            switch (SaveData.instance.data.vip_id) {
                case 1:
                    SaveData.instance.data.addChance = DiamondShop.VipBronzeLifeLimit;
                    SaveData.instance.addChanceMinusTime = 60 * DiamondShop.VipBronzeCoolTime;
                    break;
                case 2:
                    SaveData.instance.data.addChance = DiamondShop.VipSilverLifeLimit;
                    SaveData.instance.addChanceMinusTime = 60 * DiamondShop.VipSilverCoolTime;
                    break;
                case 3:
                    SaveData.instance.data.addChance = DiamondShop.VipGoldLifeLimit;
                    SaveData.instance.addChanceMinusTime = 60 * DiamondShop.VipGoldCoolTime;
                    break;
                case 4:
                    SaveData.instance.data.addChance = DiamondShop.VipPlatinumLifeLimit;
                    SaveData.instance.addChanceMinusTime = 60 * DiamondShop.VipPlatinumCoolTime;
                    break;
            }
            // The VIP day counter advances on every reply that has VIP time, not only on bonus
            // logins; with 7 vipItems and a new count of 8, today's icon uses index 0 and the
            // next-day icon uses index 1.
            SaveData.instance.data.totalVipLoginDay++;
            vipIcon.spriteName = spriteItemNames[(int)vipItems[(SaveData.instance.data.totalVipLoginDay - 1) % vipItems.Count]];
            if (vipIcon.spriteName == "moves_up") {
                vipIcon.SetDimensions(113, 110);
            }
            vipNextIcon.spriteName = spriteItemNames[(int)vipItems[SaveData.instance.data.totalVipLoginDay % vipItems.Count]];
            if (vipIcon.spriteName == "moves_up") {
                vipIcon.SetDimensions(79, 70);
            }
            // The VIP item itself is granted only on a bonus login.
            if (flag == 1) {
                presentBonus(vipItems[(SaveData.instance.data.totalVipLoginDay - 1) % vipItems.Count]);
            }
        } else {
            // With no VIP time, every VIP value is cleared; the failure handler does the same
            // reset.
            SaveData.instance.data.addChance = 0;
            SaveData.instance.addChanceMinusTime = 0;
            SaveData.instance.data.vip_id = 0;
            SaveData.instance.vip_remaining_time = 0;
        }

        // Previous group and challenge results go to RewardManager on every reply, whether or not
        // it is a bonus login.
        rewardManager.GetReward(loginBonusFlag.group_oldUserRank, loginBonusFlag.group_incentive, loginBonusFlag.challenge_oldUserRank, loginBonusFlag.challenge_oldUserPoint);

        vipCheck = true;
    }

    /// <summary>
    /// Repeats the bonus-login branch without a request, using the last stored reply; unlike that
    /// branch, it does not set the ticket flags on NewPartyBattleInfoManager and it skips the VIP
    /// and ranking rewards.
    /// </summary>
    public void DebugLogin() {
        isBonus = true;
        SaveData.instance.data.friendStrokeGetNum = 0;
        SaveData.instance.data.unityAdsDaily = 0;
        SaveData.instance.data.facebookInviteNum = 0;
        //デイリーのチャレンジを解放する
        PlayerPrefs.SetInt(PartyInfoManager.PartyDailyFreeKey, 1);
        PlayerPrefs.SetInt(ChallengeInfo.ChallengeDailyFreeKey, 1);
        PlayerPrefs.SetInt(DailyPlayToStage, 0);
        PlayerPrefs.SetInt(DailyPlayToParty, 0);
        PlayerPrefs.SetInt(DailyPlayToBattle, 0);
        PlayerPrefs.SetInt(DailyPlayToChallenge, 0);
        InitLoginBonus();
        Open();
        if (loginBonusFlag != null) {
            RouletteManager.RouletteBonusFlag = true;
            RouletteManager.roulette_list = loginBonusFlag.roulette_list;

            RouletteManager.DispPercentageEqualFlag = loginBonusFlag.roulette_haba_type == 1 ? true : false;
            SerializeRouletteList(loginBonusFlag.roulette_list);
        }
        if (loginBonusFlag.rival_list.Count > 0) {
            SerializeRivalList(loginBonusFlag.rival_list);
            SaveData.instance.data.rivalChallengeTimer = loginBonusFlag.rival_EndTime / 1000f;
            SaveData.instance.data.rivalEventId = loginBonusFlag.rival_event_id;
            RivalEventManager.instance.Start();
            StageMapManager.instance.SetRivalList();

            if (SaveData.instance.data.rivalChallengeTimer > 0) {
                openRivalList = true;
            }
        }
    }

    /// <summary>
    /// ログインボーナスのフラグ取得失敗
    /// </summary>
    /// <param name="jo"></param>
    void LoginBonusFlagFailure(JsonOperation jo) {
        // After a failed request the player gets no VIP benefits.
        SaveData.instance.data.addChance = 0;
        SaveData.instance.addChanceMinusTime = 0;
        SaveData.instance.data.vip_id = 0;
        SaveData.instance.vip_remaining_time = 0;
    }

    /// <summary>
    /// ログインボーナスを開く関数
    /// </summary>
    public void Open() {
        // Ignored while a fade is already running, so the panel is not restarted mid-fade.
        if (loginBonusLogoFade)
            return;
        loginBonusLogoFade = true;
        loginBonusPanel.SetActive(true);
        dispFilter.gameObject.SetActive(true);
    }

    void ResultFadeFinish() {
        messageWindow.Open();
        // The particle is shown only when today's cell holds an item (particleFlag) and the
        // particle is not already active.
        if (!bonusParticle.activeSelf && particleFlag) {
            bonusParticle.SetActive(true);
        }
    }

    public void OpenVip() {
        // Opens the VIP window only when a VIP tier is stored.
        if (SaveData.instance.data.vip_id > 0) {
            vipMessageWindow.Open();
        }
    }

    /// <summary>
    /// ログインボーナスのアイテム初期化
    /// </summary>
    public void InitLoginBonus() {
        // With 10 items and 2 rows, xNum is 5, which gives a 5 by 2 grid; items that do not fill a
        // whole row get no cell, so 10 items over 3 rows give a 3 by 3 grid and the tenth item is
        // not shown.
        int numTemp = 0;
        int xNum = items.Count / bonusTotalY;
        particleFlag = false;

        //連続ログインカウントを増やす
        if (catBonusFlag) {
            if (continueFlag == 1) {
                SaveData.instance.data.continueLoginTotalCat++;
            } else {
                SaveData.instance.data.continueLoginTotalCat = 1;
            }
            continueDay = SaveData.instance.data.continueLoginTotalCat;
            SaveData.instance.data.totalLoginDayCat++;
            totalDay = SaveData.instance.data.totalLoginDayCat;
        } else {
            if (continueFlag == 1) {
                SaveData.instance.data.continueLoginTotal++;
            } else {
                SaveData.instance.data.continueLoginTotal = 1;
            }
            continueDay = SaveData.instance.data.continueLoginTotal;
            SaveData.instance.data.totalLoginDay++;
            totalDay = SaveData.instance.data.totalLoginDay;
        }

        // In English, day 5 reads as "Day 5 consecutive login." and a total of 12 as "Day 12 total
        // login."
        if (MainManager.instance.GetLanguageIsJapanese()) {
            continueLabel.text = continueText1Jp + continueDay + continueText2Jp;
            totalLabel.text = totalText1Jp + totalDay + totalText2Jp;
        } else {
            continueLabel.text = (continueText1En + continueDay + continueText2En);
            totalLabel.text = (totalText1En + totalDay + totalText2En);
        }

        for (int i = 0; i < bonusTotalY; i++) {
            for (int j = 0; j < xNum; j++) {

                // Each clone is appended to the list, and numTemp is its row-major index j + i *
                // xNum.
                bonusList.Add(Instantiate(bonusBase) as LoginBonusBase);
                numTemp = j + i * xNum;

                pos = Vector3.zero;
                // Cells are centred on the template's position: with xNum 5, j runs from 0 to 4
                // and j - 2 gives offsets of -2 to 2; rows use the negated offset, so with 2 rows
                // row 0 is shifted by +offsetPos.y and row 1 sits on the template.
                pos.x = (float)(offsetPos.x * (j - Math.Floor((double)(xNum / 2.0f)))) + bonusBase.transform.localPosition.x;
                pos.y = (float)(offsetPos.y * -(i - Math.Floor((double)(bonusTotalY / 2.0f)))) + bonusBase.transform.localPosition.y;
                pos.z = offsetPos.z;

                bonusList[numTemp].transform.parent = bonusBase.transform.parent;
                bonusList[numTemp].transform.localScale = bonusBase.transform.localScale;
                bonusList[numTemp].transform.localRotation = bonusBase.transform.localRotation;
                bonusList[numTemp].transform.localPosition = pos;
                bonusList[numTemp].name = "bonus_" + j + "_" + i;

                // Today's cell is (continueDay - 1) % items.Count, so day 12 with 10 items is cell
                // 1. Later cells lose their filter and check; today's cell gets the check, the
                // second frame, the particle position and the reward; earlier cells only hide the
                // check and keep the template's filter. Every cell except today's loses its
                // BreathMove.
                if (numTemp > (continueDay - 1) % items.Count) {
                    bonusList[numTemp].filter.gameObject.SetActive(false);
                    bonusList[numTemp].check.gameObject.SetActive(false);
                    Destroy(bonusList[numTemp].icon.gameObject.GetComponent<BreathMove>());
                } else if (numTemp == (continueDay - 1) % items.Count) {
                    bonusList[numTemp].filter.gameObject.SetActive(false);
                    bonusList[numTemp].check.gameObject.SetActive(true);
                    bonusList[numTemp].frame.spriteName = "login_bonus_frame_2";
                    pos = bonusList[numTemp].transform.localPosition;
                    pos.z = -100;
                    bonusParticle.transform.localPosition = pos;
                    // Only today's item is granted here, once per call to InitLoginBonus.
                    presentBonus(items[numTemp]);

                    if (items[numTemp] != Items.None)
                        particleFlag = true;
                } else {
                    bonusList[numTemp].check.gameObject.SetActive(false);
                    Destroy(bonusList[numTemp].icon.gameObject.GetComponent<BreathMove>());
                }

                // The icon sprite and size come from the enum value, while the description comes
                // from the list for the current language, by cell index.
                if (numTemp < items.Count) {
                    if (items[numTemp] == Items.None) {
                        bonusList[numTemp].icon.gameObject.SetActive(false);
                    } else {
                        bonusList[numTemp].icon.gameObject.SetActive(true);
                        bonusList[numTemp].icon.spriteName = spriteItemNames[(int)items[numTemp]];
                        bonusList[numTemp].icon.SetDimensions((int)spriteScls[(int)items[numTemp]].x,
                            (int)spriteScls[(int)items[numTemp]].y);
                        if (bonusList[numTemp].desLabel != null) {
                            bonusList[numTemp].desLabel.text = string.Empty;
                            if (MainManager.instance.GetLanguageIsJapanese()) {
                                if (desList.Count > numTemp) {
                                    bonusList[numTemp].desLabel.text = desList[numTemp];
                                }
                            } else {
                                if (desEnList.Count > numTemp) {
                                    bonusList[numTemp].desLabel.text = desEnList[numTemp];
                                }
                            }
                        }
                    }
                }
            }
        }
        // When daily missions are on and the cleared stage count lies inside the configured range,
        // the daily challenge object appears and the panel moves to y 135.
        if (DiamondShop.DailyMissionFlag == 1
            && SaveData.instance.data.stageStars.Count >= DiamondShop.DailyMissionStartStage
            && SaveData.instance.data.stageStars.Count <= DiamondShop.DailyMissionEndStage) {
            this.dailyChallengeObj.SetActive(true);
            loginBonusPanel.transform.localPosition = new Vector3(loginBonusPanel.transform.localPosition.x, 135, loginBonusPanel.transform.localPosition.z);
        }

        // The template is hidden after cloning; the clones were made while it was active and keep
        // their own active state.
        bonusBase.gameObject.SetActive(false);
    }

    private void close() {
        messageWindow.Close();
    }

    /// <summary>
    /// Hides the panel and the backdrop, then calls CheckSale on the item pack manager with 4.
    /// </summary>
    void FinishClose() {
        loginBonusPanel.SetActive(false);
        dispFilter.gameObject.SetActive(false);
        itemPackManager.CheckSale(4);
    }

    /// <summary>
    /// アイテムを付与する
    /// </summary>
    /// <param name="item"></param>
    void presentBonus(Items item) {
        // Adds the item to SaveData and saves. Only diamond and coin rewards set a message, so
        // other items clear itemLabel, and Items.None changes nothing but still clears the label
        // and saves.
        string itemString = string.Empty;
        int itemNum = 0;

        switch (item) {
            case Items.Continue:
                SaveData.instance.data.continuePoint++;
                break;

            case Items.Heart:
                SaveData.instance.data.chancePoint++;
                break;

            case Items.Diamond1:
                itemNum = 1;
                SaveData.instance.data.diamondPoint += itemNum;
                itemString = GetDiamondText(itemNum);
                break;

            case Items.Diamond2:
                itemNum = 3;
                SaveData.instance.data.diamondPoint += itemNum;
                itemString = GetDiamondText(itemNum);
                break;

            case Items.Coin1:
                itemNum = 100;
                SaveData.instance.data.coinNum += itemNum;
                itemString = GetCoinText(itemNum);
                break;

            case Items.Coin2:
                itemNum = 300;
                SaveData.instance.data.coinNum += itemNum;
                itemString = GetCoinText(itemNum);
                break;

            case Items.Free:
                SaveData.instance.data.hammerPoint++;
                break;

            case Items.Search:
                SaveData.instance.data.rainbowPoint++;
                break;

            case Items.Timer:
                SaveData.instance.data.bombPoint++;
                break;
        }
        itemLabel.text = itemString;

        SaveData.instance.Save();
    }

    string GetDiamondText(int itemNum) {
        if (MainManager.instance.GetLanguageIsJapanese()) {
            return "ダイヤを" + itemNum + "個ゲットしました！";
        } else {
            return "You got Diamond x" + itemNum + "!";
        }
    }
    string GetCoinText(int itemNum) {
        if (MainManager.instance.GetLanguageIsJapanese()) {
            return "コインを" + itemNum + "個ゲットしました！";
        } else {
            return "You got Coin x" + itemNum + "!";
        }
    }

    /// <summary>
    /// Stores any serializable object under rivalListKey as a Base64 string of its BinaryFormatter
    /// bytes; the roulette pair below does the same under rouletteListKey.
    /// </summary>
    public static void SerializeRivalList<T>(T objToBeSerialized) {
        BinaryFormatter frm = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        frm.Serialize(ms, objToBeSerialized);
        PlayerPrefs.SetString(rivalListKey, System.Convert.ToBase64String(ms.GetBuffer()));
    }

    /// <summary>
    /// Reads back what SerializeRivalList stored; T must match the stored type, and the key must
    /// already hold data written by that method.
    /// </summary>
    public static T DeserializeRivalList<T>() {
        string b64 = PlayerPrefs.GetString(rivalListKey, string.Empty);
        BinaryFormatter frm = new BinaryFormatter();

        MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(b64));
        T result = (T)frm.Deserialize(ms);
        return result;
    }

    public static void SerializeRouletteList<T>(T objToBeSerialized) {
        BinaryFormatter frm = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        frm.Serialize(ms, objToBeSerialized);
        PlayerPrefs.SetString(rouletteListKey, System.Convert.ToBase64String(ms.GetBuffer()));
    }

    /// <summary>
    /// Counterpart of SerializeRouletteList, with the same requirements as DeserializeRivalList.
    /// </summary>
    public static T DeserializeRouletteList<T>() {
        string b64 = PlayerPrefs.GetString(rouletteListKey, string.Empty);
        BinaryFormatter frm = new BinaryFormatter();

        MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(b64));
        T result = (T)frm.Deserialize(ms);
        return result;
    }
}
