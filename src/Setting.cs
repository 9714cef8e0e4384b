/*
 * Drives a settings screen. On Start it picks localized sprite names and texts, compacts the row
 * layout once, and sets the language check marks. Every frame it mirrors the sound, notification,
 * power-save and name-display flags onto check sprites, skipping all of that while settingLogoFade
 * is true. Toggle methods flip a flag on SaveData.instance.data or in PlayerPrefs, apply side
 * effects such as music, frame rate and the push component, and then refresh their sprite.
 * Language setters store the choice in PlayerPrefs, retranslate through MainManager, and rerun
 * InitSetting, whose layout part is guarded by create so that only the texts change.
 */
using UnityEngine;
using System.Collections.Generic;
using Cross;

/// <summary>
///
/// セッティングクラス
///
/// </summary>
public class Setting : MonoBehaviour {

    /// <summary>
    /// One row of the settings list, with col as its root object. InitSetting hides catOnly and
    /// delete rows and fills distance with the row's offset from the entry before it.
    /// </summary>
    [System.Serializable]
    public class Contents
    {
        public GameObject col;
        public bool catOnly;
        public bool androidOnly;
        public bool delete;
        public Vector3 distance;
    }
    public UISprite settingLogo;
    public bool settingLogoFade;
    public MessageWindow window;
    public GameObject Filter;
    public UISprite lifeNotificationLabel;
    public UISprite babyNotificationLabel;
    public UISprite pushNotificationLabel;
    public UISprite seLabel;
    public UISprite languageLabel;
    public UISprite buttonLanguageLabel;
    public UISprite nameInputLabel;
    public UILabel nameInputButtonLabel;
    public UISprite helpLabel;
    public UISprite catNameLabel;
    /// <summary>ユーザーネーム変更ウインドウ</summary>
    public NameInputWindow nameInputWindow;
    /// <summary>データ引き継ぎタイトルラベル</summary>
    public UILabel deviceChangeCodeTitleLabel;
    /// <summary>データ引き継ぎ説明ラベル</summary>
    public UILabel deviceChangeCodeDesLabel;
    /// <summary>
    /// Set after InitSetting's first layout pass, so that later calls from the language setters
    /// only refresh labels.
    /// </summary>
    private bool create;

    public List<Contents> contentsList = new List<Contents>();

    // BGM
    public UISprite SoundCheckSprite;
    // SE
    public UISprite SECheckSprite;
    // 通知
    public UISprite lifeNotificationCheckSprite;
    // 省電力
    public UISprite powerSaveBatteryCheckSprite;
    // 通知
    public UISprite babyNotificationCheckSprite;
    // 通知
    public UISprite pushNotificationCheckSprite;
    /// <summary>
    /// PlayerPrefs key behind SettingNameDispFlag.
    /// </summary>
    private static readonly string SettingNameDispKey = "SettingNameDispKey";    
    // ユーザーネーム表示/非表示
    public UISprite nameDispCheckSprite;
    // Language
    public UISprite LanguageJpCheckSprite;
    public UISprite LanguageEnCheckSprite;
    // ButtonLanguage
    public UISprite ButtonLanguageJpCheckSprite;
    public UISprite ButtonLanguageEnCheckSprite;

    // お問い合わせのIDラベル
    [SerializeField]
    private UILabel contactIDLabel;
    [SerializeField]
    private UILabel desLabel;

    /// <summary>
    /// Language check marks are set once here and afterwards only by the language setters, unlike
    /// the per-frame sprites in Update.
    /// </summary>
    void Start ()
    {
        // オプション関係の初期化
        InitSetting ();
        // 言語関係の初期化
        InitLanguage ();
        // ボタン言語関係の初期化
        InitButtonLanguage ();
    }
    void InitSetting()
    {
        // Sprite names follow the general language setting; MakePixelPerfect below resizes the
        // three notification sprites to fit their new images.
        if (MainManager.instance.GetLanguageIsJapanese ())
        {
            lifeNotificationLabel.spriteName = "tx_setting_5";
            babyNotificationLabel.spriteName = "tx_setting_19";
            pushNotificationLabel.spriteName = "tx_setting_21";
            languageLabel.spriteName = "tx_setting_11";
            buttonLanguageLabel.spriteName = "tx_setting_9";
            nameInputLabel.spriteName = "tx_setting_13";
            catNameLabel.spriteName = "tx_setting_15";
            helpLabel.spriteName = "tx_setting_17";
        }
        else
        {
            lifeNotificationLabel.spriteName = "tx_setting_3";
            babyNotificationLabel.spriteName = "tx_setting_18";
            pushNotificationLabel.spriteName = "tx_setting_20";
            languageLabel.spriteName = "tx_setting_10";
            buttonLanguageLabel.spriteName = "tx_setting_8";
            nameInputLabel.spriteName = "tx_setting_12";
            catNameLabel.spriteName = "tx_setting_14";
            helpLabel.spriteName = "tx_setting_16";
        }
        lifeNotificationLabel.MakePixelPerfect ();
        babyNotificationLabel.MakePixelPerfect ();
        pushNotificationLabel.MakePixelPerfect ();

        // The button caption follows the separate button-language setting, which is queried with
        // the true overload.
        if (MainManager.instance.GetLanguageIsJapanese (true))
        {
            nameInputButtonLabel.text = "確認・変更";
        }
        else
        {
            nameInputButtonLabel.text = "Change";
        }

        InitChangeDeviceCodeText();

        // Everything after this point runs only on the first call, so a language switch
        // retranslates the texts without moving rows again.
        if (create == true)
        {
            return;
        }
        create = true;

        // アンドロイドのみフラグ
        bool androidFlag = false;

        // 削除フラグ
        bool deleteFlag = false;
        // Scans for any entry marked delete. One such entry is enough to run the compaction below,
        // and so is MainManager.instance.catFlag being false.
        for (int i = 0, max = contentsList.Count; i < max; ++i)
        {
            if (contentsList[i] == null)
            {
                continue;
            }

            if (contentsList[i].delete == true)
            {
                deleteFlag = true;
                continue;
            }
        }

        // 猫さんのデータが無いまたはアンドロイドのみフラグが立っていれば
        if (MainManager.instance.catFlag == false || androidFlag == true || deleteFlag == true)
        {
            // Walks from the last entry down to index 1, recording each row's offset from the
            // entry before it; rows at y 0, -100 and -200 give rows 1 and 2 a distance of -100
            // each. A null neighbour leaves that distance unchanged.
            for (int i = contentsList.Count - 1; i > 0; --i)
            {
                if (contentsList[i] == null)
                {
                    continue;
                }

                // 次要素が存在したら
                if (contentsList[i - 1] != null)
                {
                    // 要素間の距離を取る
                    contentsList[i].distance = contentsList[i].col.transform.localPosition - contentsList[i - 1].col.transform.localPosition;
                }
            }

            // trueCount holds the index of the last visible row that was placed, starting at 0;
            // each later visible row is positioned relative to it.
            int trueCount = 0;
            bool first = true;
            // Worked example with rows at y 0, -100, -200 and -300 and row 1 deleted: row 0 stays
            // at 0, row 2 moves to 0 + (-100) = -100, and row 3 moves to -100 + (-100) = -200,
            // closing the gap. Each visible row after the first lands at the previous visible row
            // plus its own offset.
            for (int i = 0, max = contentsList.Count; i < max; ++i)
            {
                if (contentsList[i] == null)
                {
                    continue;
                }

                // A row hides when it is catOnly and there is no cat data, or when it is marked
                // delete; hidden rows are skipped and do not advance trueCount.
                if ((contentsList[i].catOnly == true && MainManager.instance.catFlag == false)
                || (contentsList[i].androidOnly == true && androidFlag == true)
                || contentsList[i].delete == true)
                {
                    // 削除
                    contentsList[i].col.SetActive(false);
                }
                else
                {
                    // 先頭の非アクティブ設定だったら
                    if (first == true)
                    {
                        // 最初だけ非アクティブの位置に置く
                        first = false;
                        // The first visible row takes row 0's position, because trueCount is still
                        // 0. So when row 0 is hidden, the next visible row moves up into its
                        // place.
                        contentsList[i].col.transform.localPosition = contentsList[trueCount].col.transform.localPosition;
                    }
                    else if (i != trueCount && contentsList[trueCount] != null)
                    {
                        // 参照先要素が存在したら
                        // 前の要素から距離離して置く
                        contentsList[i].col.transform.localPosition = contentsList[trueCount].col.transform.localPosition + contentsList[i].distance;
                    }
                    // trueCountを更新
                    trueCount = i;
                }
            }
        }
    }

    /// <summary>
    /// Check sprites are re-synced from the saved flags every frame, so changes made elsewhere
    /// appear without calling the toggles.
    /// </summary>
    void Update ()
    {
        MuteButtonSpriteUpdate ();
        MuteSEButtonSpriteUpdate ();
        LifeNotificationSpriteUpdate ();
        BabyNotificationSpriteUpdate ();
        PushNotificationSpriteUpdate ();
        PowerSaveBatterySpriteUpdate ();
        NameDispSpriteUpdate ();
		UpdateContactID();
    }

    // ミュート設定
    void ToggleMute ()
    {
        // Flips the saved mute flag, then starts or stops MainManager's bgm to match the new
        // value.
        SaveData.instance.data.muteFlag = !SaveData.instance.data.muteFlag;
        MuteButtonSpriteUpdate ();

        if (SaveData.instance.data.muteFlag == false)
        {
            MainManager.instance.bgm.Play ();
        }
        else
        {
            MainManager.instance.bgm.Stop ();
        }
    }

    void MuteButtonSpriteUpdate ()
    {
        // While settingLogoFade is true, this helper and every other sprite helper return before
        // touching any object, so the current visibility is left as it is.
        if (settingLogoFade == true)
        {
            return;
        }
        if (SaveData.instance.data.muteFlag == false)
        {
            // The activeSelf check means SetActive is only called when the visibility actually has
            // to change.
            if (SoundCheckSprite.gameObject.activeSelf == false)
            {
                SoundCheckSprite.gameObject.SetActive (true);
            }
        }
        else
        {
            if (SoundCheckSprite.gameObject.activeSelf == true)
            {
                SoundCheckSprite.gameObject.SetActive (false);
            }
        }
    }

    // SEミュート設定
    void ToggleMuteSE ()
    {
        SaveData.instance.data.muteSEFlag = !SaveData.instance.data.muteSEFlag;
        MuteSEButtonSpriteUpdate ();

        // Turning sound effects off also stops every sound that is currently playing.
        if (SaveData.instance.data.muteSEFlag == true)
        {
            MainManager.instance.StopSoundAll ();
        }
    }

    void MuteSEButtonSpriteUpdate ()
    {
        if (settingLogoFade == true)
        {
            return;
        }
        if (SaveData.instance.data.muteSEFlag == false)
        {
            if (SECheckSprite.gameObject.activeSelf == false)
            {
                SECheckSprite.gameObject.SetActive (true);
            }
        }
        else
        {
            if (SECheckSprite.gameObject.activeSelf == true)
            {
                SECheckSprite.gameObject.SetActive (false);
            }
        }
    }

    // 生命通知設定
    void ToggleNotification ()
    {
        SaveData.instance.data.notificationFlag = !SaveData.instance.data.notificationFlag;
        LifeNotificationSpriteUpdate ();
    }

    void LifeNotificationSpriteUpdate ()
    {
        if (settingLogoFade == true)
        {
            return;
        }
        // Unlike the other notification marks, this one shows when notificationFlag is false.
        lifeNotificationCheckSprite.gameObject.SetActive (!SaveData.instance.data.notificationFlag);
    }

    // 省電力設定
    void PowerSaveBattery ()
    {
        SaveData.instance.data.powersavingmode = !SaveData.instance.data.powersavingmode;

        if (SaveData.instance.data.powersavingmode == true) {
            // Unity ignores targetFrameRate while vSyncCount is above 0, so vSync is turned off
            // first for the 30 fps cap to take effect. Turning the mode off restores vSync on
            // every display refresh, and that takes precedence over the leftover target of 30.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 30;
        } else {
            QualitySettings.vSyncCount = 1;
        }
        PowerSaveBatterySpriteUpdate ();
    }

    void PowerSaveBatterySpriteUpdate ()
    {
        if (settingLogoFade == true)
        {
            return;
        }

        powerSaveBatteryCheckSprite.gameObject.SetActive (SaveData.instance.data.powersavingmode);
    }

    // 赤ちゃん通知設定
    void ToggleBabyNotification ()
    {
        // The baby and push notification marks show when their flags are true.
        SaveData.instance.data.babyNotificationFlag = !SaveData.instance.data.babyNotificationFlag;
        BabyNotificationSpriteUpdate ();
    }

    void BabyNotificationSpriteUpdate ()
    {
        if (settingLogoFade == true)
        {
            return;
        }
        babyNotificationCheckSprite.gameObject.SetActive (SaveData.instance.data.babyNotificationFlag);
    }

    // プッシュ通知設定
    void TogglePushNotification ()
    {
        SaveData.instance.data.pushNotificationFlag = !SaveData.instance.data.pushNotificationFlag;
        PushNotificationSpriteUpdate ();
        GrowthPushComponent.ChangeNotificationFlag();
    }

    void PushNotificationSpriteUpdate ()
    {
        if (settingLogoFade == true)
        {
            return;
        }
        pushNotificationCheckSprite.gameObject.SetActive (SaveData.instance.data.pushNotificationFlag);
    }

    /// <summary>
    /// ユーザーネーム表示フラグ
    /// </summary>
    public static bool SettingNameDispFlag
    {
        get
        {
            // A missing key reads as 1, so names are shown by default; the setter stores 1 or 0.
            return PlayerPrefs.GetInt(SettingNameDispKey, 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(SettingNameDispKey, (true == value) ? 1 : 0 );
        }
    }

    // ユーザーネーム表示設定
    void ToggleNameDisp ()
    {
        SettingNameDispFlag = !SettingNameDispFlag;
        NameDispSpriteUpdate ();
    }

    void NameDispSpriteUpdate ()
    {
        if (settingLogoFade == true)
        {
            return;
        }
        nameDispCheckSprite.gameObject.SetActive (SettingNameDispFlag);
    }

    // 言語初期化
    void InitLanguage ()
    {
        LanguageSpriteUpdate ();
    }

    // 日本語設定
    void SetJpLanguage ()
    {
        // Returns if Japanese is already the language. Otherwise it saves the choice, retranslates
        // the sprites, forces the localized labels to refresh, reruns InitSetting for this
        // screen's own sprites and texts, and moves the check marks.
        if (MainManager.instance.GetLanguageIsJapanese ())
        {
            return;
        }

        PlayerPrefs.SetInt (MainManager.settingLanguageKey, MainManager.languageJapanese);
        MainManager.instance.AllSpriteTranslationJapanese ();
        ChangeLangeage ();
        InitSetting ();
        LanguageSpriteUpdate ();
    }

    // 英語設定
    void SetEnLanguage ()
    {
        // This is the mirror of SetJpLanguage and does nothing if English is already active.
        if (MainManager.instance.GetLanguageIsJapanese () == false)
        {
            return;
        }

        PlayerPrefs.SetInt (MainManager.settingLanguageKey, MainManager.languageEnglish);
        MainManager.instance.AllSpriteTranslationEnglish ();
        InitSetting ();
        ChangeLangeage ();
        LanguageSpriteUpdate ();
    }

    private void ChangeLangeage()
    {
        // 一度見えているラベルは更新されないらしいので、言語が全然ちがう
        // 強制切り替え
        var labels = Resources.FindObjectsOfTypeAll(typeof(Cross.NGUILabelLocalization))
                      as Cross.NGUILabelLocalization[];
        // FindObjectsOfTypeAll also returns inactive objects, so Set is applied to labels on
        // hidden panels too.
        for (var i = 0; i < labels.Length; ++i)
        {
            labels[i].Set();
                     
        }   
    }

    void LanguageSpriteUpdate ()
    {
        if (settingLogoFade == true)
        {
            return;
        }

        // 現在の設定に従い動作
        if( MainManager.instance.GetLanguageIsJapanese () )
        {
            // Each mark is toggled only when it differs, which keeps exactly one of the Jp and En
            // marks visible.
            if( LanguageJpCheckSprite.gameObject.activeSelf == false )
            {
                LanguageJpCheckSprite.gameObject.SetActive( true );
            }
            if( LanguageEnCheckSprite.gameObject.activeSelf == true )
            {
                LanguageEnCheckSprite.gameObject.SetActive( false );
            }
        }
        else
        {
            if( LanguageJpCheckSprite.gameObject.activeSelf == true )
            {
                LanguageJpCheckSprite.gameObject.SetActive( false );
            }
            if( LanguageEnCheckSprite.gameObject.activeSelf == false )
            {
                LanguageEnCheckSprite.gameObject.SetActive( true );
            }
        }
    }

    // ボタン言語初期化
    void InitButtonLanguage ()
    {
        ButtonLanguageSpriteUpdate ();
    }

    // 日本語設定
    void SetJpButtonLanguage ()
    {
        // The button language is stored under settingButtonLanguageKey and read with the true
        // overload, independently of the general language.
        if (MainManager.instance.GetLanguageIsJapanese (true) == true)
        {
            return;
        }

        PlayerPrefs.SetInt (MainManager.settingButtonLanguageKey, MainManager.languageJapanese);
        MainManager.instance.AllSpriteTranslationJapanese (true);
        InitSetting ();
        ButtonLanguageSpriteUpdate ();
    }

    // 英語設定
    void SetEnButtonLanguage ()
    {
        if (MainManager.instance.GetLanguageIsJapanese (true) == false)
        {
            return;
        }

        PlayerPrefs.SetInt (MainManager.settingButtonLanguageKey, MainManager.languageEnglish);
        MainManager.instance.AllSpriteTranslationEnglish (true);
        InitSetting ();
        ButtonLanguageSpriteUpdate ();
    }

    void ButtonLanguageSpriteUpdate ()
    {
        if (settingLogoFade == true)
        {
            return;
        }

        // 現在の設定に従い動作
        if (MainManager.instance.GetLanguageIsJapanese (true))
        {
            if (ButtonLanguageJpCheckSprite.gameObject.activeSelf == false)
            {
                ButtonLanguageJpCheckSprite.gameObject.SetActive (true);
            }
            if (ButtonLanguageEnCheckSprite.gameObject.activeSelf == true)
            {
                ButtonLanguageEnCheckSprite.gameObject.SetActive (false);
            }
        }
        else
        {
            if (ButtonLanguageJpCheckSprite.gameObject.activeSelf == true)
            {
                ButtonLanguageJpCheckSprite.gameObject.SetActive (false);
            }
            if (ButtonLanguageEnCheckSprite.gameObject.activeSelf == false)
            {
                ButtonLanguageEnCheckSprite.gameObject.SetActive (true);
            }
        }
    }




    /// <summary>
    /// Opening and closing only set window.openFlag on the message window.
    /// </summary>
    void Open ()
    {
        window.openFlag = true;
    }

    void Close ()
    {
        window.openFlag = false;
    }

    void OpenPlivacyPolicy ()
    {
        // Application.OpenURL hands the policy page to the platform's browser.
        Application.OpenURL("http://policy-site.example/policy.html");
    }

    /// <summary>
    /// Called from InitSetting, so these texts follow every language switch.
    /// </summary>
    void InitChangeDeviceCodeText()
    {
        if (MainManager.instance.GetLanguageIsJapanese())
        {
            deviceChangeCodeTitleLabel.text     = "データ引き継ぎ";
            deviceChangeCodeDesLabel.text       = "機種変更を行う際に、ゲームデータを引き継いでプレイすることができます。";
        }
        else
        {
            deviceChangeCodeTitleLabel.text     = "Game data at device change";
            deviceChangeCodeDesLabel.text       = "Game data is preserved. User can continue playing after changing device model!";
        }
    }

    void OpenNameInputWindow()
    {
        // テキストインプットウインドウ表示
        nameInputWindow.Open();
    }

    void UpdateContactID()
    {
        // Runs every frame and requires SaveData.instance and its data to exist. When resisteredId
        // is present it is shown with a caption in the current language; otherwise the ID text is
        // cleared and desLabel keeps its last text.
        if(SaveData.instance != null && SaveData.instance.data != null && !string.IsNullOrEmpty(SaveData.instance.data.resisteredId))
        {
			contactIDLabel.text = SaveData.instance.data.resisteredId;
			desLabel.text = (MainManager.instance.GetLanguageIsJapanese()) ? "・ お問い合わせID" : "・ Contact ID";
		}
		else
		{
			contactIDLabel.text = string.Empty;
		}
    }

}
