/*
 * Keeps one player record for the whole process. On the first Awake it loads the record from two
 * tables of id-keyed rows, one holding ints and one holding strings. It writes the record back on
 * pause, on quit, or when Save is called. Load maps each row's Id to a Data field through the two
 * enums, converting booleans and numeric text on the way. Save walks every enum id below total and
 * writes the ids that have a case. Both return early without an ORM object or its dbManager;
 * per-dialog flags live in PlayerPrefs, while stage and score calls go straight to oRMAccess.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// セーブデータ.
/// </summary>
public class SaveData2 : MonoBehaviour
{
    /// <summary>
    /// 進捗状態.
    /// </summary>
    [Serializable]
    public class Data
    {
        //******** 進捗状態を含む、ユーザーデータ ********
        // ユーザーid
        public int user_id = 0;
        // ユーザー名
        public string userName = "Player";
        // 端末ID
        public string deviceId;
        // プレイ時間
        public double playTime;
        // ログイン日数
        public int loginTotal;
        // ログアウト時刻
        public long logoutTime;
        // 連続ログイン日数
        public int continueLoginTotal;
        public int continueLoginTotal2;
        // ログイン経過日数
        public int totalLoginDay;
        // 音オン・オフフラグ
        public bool muteFlag;
        // 通知オン・オフフラグ
        public bool notificationFlag;
        // 加算用フラグ
        public int extraFlg;
        // おまけボール
        public int addBall;
        // 加算タイマー
        public float addChanceTimer;
        public float addChanceTimer2;
        // スタートポイント
        public int point = 100;
        // ベット上限
        public int betLimit = 1000;
        //ゴールポイント
        public int point2 = 100;
        //******** 進捗状態 引き継ぎデータ ********
        public List<int> stageStars = new List<int>();
    }

    /// <summary>
    /// DBユーザーデータカラム
    /// </summary>
    public enum tbl_data_int_index : int
    {
        /// <summary>
        /// The values are the Id column of the integer rows: user_id is 0 and each later name is
        /// one more, so total is 23. Inserting or reordering names would make Load and Save use
        /// different rows than earlier saves did. Ids such as chancePoint that have no case in Load
        /// or Save are neither read nor written by this class.
        /// </summary>
        user_id = 0,
        loginTotal,
        chancePoint,
        continuePoint,
        endressScore,
        hammerPoint,
        rainbowPoint,
        continueLoginTotal,
        totalLoginDay,
        muteFlag,
        notificationFlag,
        addchance,
        diamondPoint,
        slowPoint,
        bombPoint,
        crossPoint,
        playLockStage,
        playLockTimer,
        continueLoginTotal2,
        point,
        betLimit,
        addBall,
        point2,
        total,
    }
    public enum tbl_data_str_index : int
    {
        /// <summary>
        /// These are the ids of the string rows, 0 through 5 with total 6. playTime, both timers
        /// and logoutTime are numbers stored as text, written with ToString and read back with
        /// Parse.
        /// </summary>
        deviceId = 0,
        userName,
        playTime,
        addChanceTimer,
        logoutTime,
        addChanceTimer2,
        total
    }

    [SerializeField] private MainManager mainManager;
    public const int playLockStageSpan = 15;
    public const float playLockStageUnlockStar = 2.25f;
    public const float playLockTime = 600f;
    /// <summary>
    /// This is the database accessor used by Load, Save and the pass-through methods; Load, Save
    /// and StageSave skip their work when it or its dbManager is null.
    /// </summary>
    public ORMAccessOld oRMAccess;
    public const string plesentIconActive_key = "plesentIconActive";
    /// <summary>
    /// インスタンス.
    /// </summary>
	public static SaveData2 instance;

    /// <summary>
    /// インスタンス初期化.
    /// </summary>
    private static bool initFlag = true;

    /// <summary>チャンス上限</summary>
    public const int chanceMax = 100;
    /// <summary>チャンスが加算されるまでの時間（秒）</summary>
    public const float addChanceTime = 600;
    /// <summary>ダイアログが表示されるかどうか記録するリストKey</summary>
    public static readonly string dialogOkIdListKey = "dialog_ok_id_list_Key";

    /// <summary>
    /// ゲームデータ.
    /// </summary>
    public Data data;

    /// <summary>
    /// データ初期化.
    /// </summary>
    private void Awake()
    {
        // 初回のみ実行
        AwakeInstance();
        // initFlag is static, so it outlives this component. Only the first SaveData2 to Awake in
        // the process runs Load, and any later instance never reloads, even if it becomes the
        // singleton after the first one is gone.
        if (initFlag)
        {
            InitData();
            initFlag = false;
        }
    }
    
    /// <summary>
    /// 初期化.
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// 更新.
    /// </summary>
    private void Update()
    {
    }

    /// <summary>
    /// ポーズした時の処理.
    /// </summary>
    /// <param name="pause">アプリがポーズされているかどうか</param>
    private void OnApplicationPause(bool pause)
    {
        // アプリがポーズされていれば
        if (pause == true)
        {
            // ゲームデータの保存
            Save();
        }
    }

    /// <summary>
    /// アプリ終了時処理.
    /// </summary>
    private void OnApplicationQuit()
    {
        // ゲームデータの保存
        Save();
    }

    /// <summary>
    /// インスタンスのAwake化
    /// </summary>
    private void AwakeInstance()
    {
        // インスタンスが生成されていなければ
        if (instance == null)
        {
            // インスタンス生成
            instance = this;
        }
        // インスタンスが生成されていれば
        else
        {
            // このオブジェクトを破棄
            Destroy(this);
        }
    }

    /// <summary>
    /// 履歴データ初期化
    /// </summary>
    private void InitData()
    {
        Load();
    }

    /// <summary>
    /// データ読み込み.
    /// </summary>
    private void Load()
    {
        // Without the ORM object nothing is read, and instance.data keeps whatever value it
        // already had.
        if (oRMAccess == null || oRMAccess.dbManager == null) { return; }

        // ゲームデータを作成
        Data data = new Data();

        // テーブルからデータを取得
        List<Tbl_Data_Int> tbl_data_int = oRMAccess.GetDataInt();
        // Each row's Id is matched against tbl_data_int_index. Rows whose id has no case are
        // ignored, and if two rows share an Id, the later one in the list wins.
        for (int i = 0; i < tbl_data_int.Count; ++i)
        {
            switch (tbl_data_int[i].Id)
            {
                // ユーザーid
                case (int)tbl_data_int_index.user_id:
                    data.user_id = tbl_data_int[i].Data;
                    break;
                // ログイン回数
                case (int)tbl_data_int_index.loginTotal:
                    data.loginTotal = tbl_data_int[i].Data;
                    break;
                case (int)tbl_data_int_index.continueLoginTotal:
                    data.continueLoginTotal = tbl_data_int[i].Data;
                    break;
                case (int)tbl_data_int_index.continueLoginTotal2:
                    data.continueLoginTotal2 = tbl_data_int[i].Data;
                    break;
                case (int)tbl_data_int_index.totalLoginDay:
                    data.totalLoginDay = tbl_data_int[i].Data;
                    break;
                case (int)tbl_data_int_index.point:
                    data.point = tbl_data_int[i].Data;
                    break;
                case (int)tbl_data_int_index.betLimit:
                    data.betLimit = tbl_data_int[i].Data;
                    break;
                case (int)tbl_data_int_index.addBall:
                    data.addBall = tbl_data_int[i].Data;
                    break;
                case (int)tbl_data_int_index.point2:
                    data.point2 = tbl_data_int[i].Data;
                    break;
                // 音オン・オフフラグ
                case (int)tbl_data_int_index.muteFlag:
                    // オフ
                    if (tbl_data_int[i].Data == 0)
                    {
                        // A stored 0 means muted. Save writes 0 for true and 1 for false, so the
                        // value round-trips, and any nonzero stored value reads back as unmuted.
                        data.muteFlag = true;
                    }
                    // オン
                    else
                    {
                        data.muteFlag = false;
                    }
                    break;
                // 通知オン・オフフラグ
                case (int)tbl_data_int_index.notificationFlag:
                    // オフ
                    if (tbl_data_int[i].Data == 0)
                    {
                        // This uses the same encoding as muteFlag: a stored 0 reads as
                        // notificationFlag true.
                        data.notificationFlag = true;
                    }
                    // オン
                    else
                    {
                        data.notificationFlag = false;
                    }
                    break;
            }
        }

        List<Tbl_Data_Str> tbl_data_str = oRMAccess.GetDataStr();
        for (int i = 0; i < tbl_data_str.Count; ++i)
        {
            switch (tbl_data_str[i].Id)
            {
                case (int)tbl_data_str_index.deviceId:
                    data.deviceId = tbl_data_str[i].Data;
                    break;
                case (int)tbl_data_str_index.userName:
                    data.userName = tbl_data_str[i].Data;
                    break;
                // プレイ時間
                case (int)tbl_data_str_index.playTime:
                    // Parse uses the current culture and throws on null or malformed text. That
                    // exception leaves Load before the swap below, so the previous instance.data
                    // stays in place.
                    data.playTime = double.Parse(tbl_data_str[i].Data);
                    break;
                // ログアウト時刻
                case (int)tbl_data_str_index.logoutTime:
                    // This holds the DateTime ticks that Save stamps, in 100-nanosecond units
                    // counted from year 1.
                    data.logoutTime = long.Parse(tbl_data_str[i].Data);
                    break;
                // 加算タイマー
                case (int)tbl_data_str_index.addChanceTimer:
                    data.addChanceTimer = float.Parse(tbl_data_str[i].Data);
                    break;
                // 加算タイマー
                case (int)tbl_data_str_index.addChanceTimer2:
                    data.addChanceTimer2 = float.Parse(tbl_data_str[i].Data);
                    break;
            }
        }

        // Fields are filled on a local Data and only swapped into instance.data here. On the first
        // run, instance is this component because AwakeInstance ran first.
        if (data != null)
        {
            // ゲームデータを適用
            instance.data = data;
        }

        if (instance.data.deviceId != null && instance.data.deviceId.Length > 0)
        {
        }
    }

    /// <summary>
    /// This holds star lists per mode; Load and Save here do not touch it, and single stage values
    /// go through StageSave instead.
    /// </summary>
    public StageStarsData stageStarsData;
    /// <summary>
    /// 進捗状態.
    /// </summary>
    [Serializable]
    public class StageStarsData
    {
        public List<int> difficult = new List<int>();
        public List<int> eventStage1 = new List<int>();
        public List<int> eventStage2 = new List<int>();
        public List<int> eventStage3 = new List<int>();
        public List<int> eventStage4 = new List<int>();
        public List<int> eventStage5 = new List<int>();
        public List<int> saturday_sunday = new List<int>();
        public List<int> monday = new List<int>();
        public List<int> tuesday = new List<int>();
        public List<int> wednesday = new List<int>();
        public List<int> thursday = new List<int>();
        public List<int> friday = new List<int>();
    }

    /// <summary>
    /// データ保存処理.
    /// </summary>
    public void StageSave(int gameMode, int stage, int data)
    {
        // Writes one stage value directly through the ORM, guarded the same way Load and Save are.
        if (oRMAccess != null && oRMAccess.dbManager != null)
            oRMAccess.UpdateStage(gameMode, stage, data);
    }

    /// <summary>
    /// データ保存処理.
    /// </summary>
    public void Save()
    {
        // Forwards to the overload with commitFlag true; the pause and quit handlers use this
        // overload.
        Save(true);
    }
    /// <summary>
    /// データ保存処理.
    /// </summary>
    public void Save(bool commitFlag)
    {
        // When the ORM is unavailable nothing is written and the in-memory data is kept.
        if (oRMAccess == null || oRMAccess.dbManager == null) { return; }

        // テーブルにデータを上書き
        for (int i = 0; i < (int)tbl_data_int_index.total; ++i)
        {
            // The loop visits every int id from 0 to total minus 1, and the switch picks the ids
            // that have a matching Data field. Ids without a case produce no write, so their
            // stored rows keep their old values.
            switch (i)
            {
                // ユーザーid
                case (int)tbl_data_int_index.user_id:
                    oRMAccess.UpdateDataInt(i, instance.data.user_id);
                    break;
                // ログイン回数
                case (int)tbl_data_int_index.loginTotal:
                    oRMAccess.UpdateDataInt(i, instance.data.loginTotal);
                    break;
                case (int)tbl_data_int_index.continueLoginTotal:
                    oRMAccess.UpdateDataInt(i, instance.data.continueLoginTotal);
                    break;
                case (int)tbl_data_int_index.continueLoginTotal2:
                    oRMAccess.UpdateDataInt(i, instance.data.continueLoginTotal2);
                    break;
                case (int)tbl_data_int_index.totalLoginDay:
                    oRMAccess.UpdateDataInt(i, instance.data.totalLoginDay);
                    break;
                case (int)tbl_data_int_index.point:
                    oRMAccess.UpdateDataInt(i, instance.data.point);
                    break;
                case (int)tbl_data_int_index.betLimit:
                    oRMAccess.UpdateDataInt(i, instance.data.betLimit);
                    break;
                case (int)tbl_data_int_index.addBall:
                    oRMAccess.UpdateDataInt(i, instance.data.addBall);
                    break;
                case (int)tbl_data_int_index.point2:
                    oRMAccess.UpdateDataInt(i, instance.data.point2);
                    break;
                // 音オン・オフフラグ
                case (int)tbl_data_int_index.muteFlag:
                    // オフ
                    if (instance.data.muteFlag)
                    {
                        // This is the inverse of Load: true is stored as 0 and false as 1.
                        oRMAccess.UpdateDataInt(i, 0);
                    }
                    // オン
                    else
                    {
                        oRMAccess.UpdateDataInt(i, 1);
                    }
                    break;
                // 通知オン・オフフラグ
                case (int)tbl_data_int_index.notificationFlag:
                    // オフ
                    if (instance.data.notificationFlag)
                    {
                        oRMAccess.UpdateDataInt(i, 0);
                    }
                    // オン
                    else
                    {
                        oRMAccess.UpdateDataInt(i, 1);
                    }
                    break;
            }
        }
        
        // Numeric string rows are written with ToString in the current culture, which is the
        // format the Parse calls in Load expect.
        for (int i = 0; i < (int)tbl_data_str_index.total; ++i)
        {
            switch (i)
            {
                case (int)tbl_data_str_index.deviceId:
                    oRMAccess.UpdateDataStr(i, SaveData2.instance.data.deviceId);
                    break;
                case (int)tbl_data_str_index.userName:
                    oRMAccess.UpdateDataStr(i, SaveData2.instance.data.userName);
                    break;
                // プレイ時間
                case (int)tbl_data_str_index.playTime:
                    oRMAccess.UpdateDataStr(i, instance.data.playTime.ToString());
                    break;
                // 加算タイマー
                case (int)tbl_data_str_index.addChanceTimer:
                    oRMAccess.UpdateDataStr(i, instance.data.addChanceTimer.ToString());
                    break;
                // ログアウト時刻
                case (int)tbl_data_str_index.logoutTime:
                    // logoutTime is not taken from data. Each save stamps the current local time
                    // in ticks, so the stored value is always the time of the latest save, and
                    // data.logoutTime only changes on the next Load.
                    oRMAccess.UpdateDataStr(i, DateTime.Now.Ticks.ToString());
                    break;
                // 加算タイマー
                case (int)tbl_data_str_index.addChanceTimer2:
                    oRMAccess.UpdateDataStr(i, instance.data.addChanceTimer2.ToString());
                    break;
            }
        }
    }

    /// <summary>
    /// ゲームモードデータ保存
    /// </summary>
    /// <param name="score"></param>
    public void ScoreSave(int score)
    {
        // Unlike Save, this calls oRMAccess directly, so oRMAccess must be assigned before it is
        // used.
        oRMAccess.UpdateDataScore(score);
    }
    public List<Tbl_Score> GetScore()
    {
        // Returns the score list exactly as the ORM gives it, with the same requirement that
        // oRMAccess is set.
        return oRMAccess.GetDataScore();
    }

    /// <summary>
    /// 対象のダイアログを表示したことを記録する
    /// </summary>
    /// <param name="index"></param>
    /// <param name="flag"></param>
    public void SaveDialogOkIdList(int index, bool flag)
    {
        // Each dialog has its own key, formed by appending the index to the base key (index 3 uses
        // dialogOkIdListKey + "3"). The value written next replaces the 0 stored here.
        if (!PlayerPrefs.HasKey(dialogOkIdListKey + index))
        {
            PlayerPrefs.SetInt(dialogOkIdListKey + index, 0);
        }
        // Stores 1 for true and 0 for false.
        PlayerPrefs.SetInt(dialogOkIdListKey + index, flag ? 1 : 0);
    }

    public bool GetDialogOkIdList(int index)
    {
        // Reading an index that was never saved creates its key with 0, so the result is false.
        if (!PlayerPrefs.HasKey(dialogOkIdListKey + index))
        {
            PlayerPrefs.SetInt(dialogOkIdListKey + index, 0);
        }

        // Any stored value of 1 or more counts as true.
        return PlayerPrefs.GetInt(dialogOkIdListKey + index) >= 1 ? true : false;
    }

    /// <summary>
    /// global変数初期化.
    /// </summary>
    void InitGlobal()
    {
        // script
        Global.mono = this;
        // The country comes from the Cross Android user data. The deviceId that is logged is read
        // from Global, and this method does not set it.
        Global.country = Cross.Android.UserData.CountryCode;
        Debug.Log("deviceId = " + Global.deviceId);
        Debug.Log("country = " + Global.country);
    }
}
