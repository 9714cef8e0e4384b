/*
 * Maps the Android back button to scene navigation. Execute forwards to the static ModeBack, which
 * picks a destination scene from the name of the currently loaded scene and loads it through
 * SceneManager2. Nothing happens while UnityAdsButton.AnimationFlag is set.
 */
using UnityEngine;
using Cross.Android;

public class AndroidBackButtonCustom: AndroidBackButton {

    /// <summary>
    /// Three ranking flags are set outside this class; while any of them is true, pressing back in
    /// StageSelect000 does nothing.
    /// </summary>
    public static bool WeeklyEventRankingFlag = false;
    public static bool NormalRankingFlag = false;
    public static bool EventRankingFlag = false;

    /// <summary>
    /// Androidのバックボタンイベント実行処理
    /// </summary>
    protected override void Execute()
    {
        ModeBack();
    }

    /// <summary>
    /// モードごとのバック処理
    /// </summary>
    public static void ModeBack()
    {
        // アニメーション中は処理しない
        if (UnityAdsButton.AnimationFlag) return;

        // Scenes not listed in this switch ignore the back button.
        switch (Application.loadedLevelName)
        {
			case "Ranking":
				SceneManager2.instance.Load("Title_old");
				break;
            //ランキング画面
            case "StageSelect000":
                if (!EventRankingFlag
                    && !NormalRankingFlag
                    && !WeeklyEventRankingFlag)
                {
                    SceneManager2.instance.Load("Title");
                }
                break;

            //ケージ画面
            case "Cage":
                // In visit mode the back press is swallowed; otherwise an interstitial is
                // requested before returning to stage select.
                if (VisitManager.VisitMode)
                {
                    return;
                }
                else
                {
                    MainManager.instance.PlaySpecialAd(Cross.AdSetting.ScreenSwitchingInterstitical);
                    SceneManager2.instance.Load("StageSelect000");
                }
                break;

            //タイトル画面・・・タイトル画面でバック処理をする場合ここを変更してください
            case "Title_old":
                SceneManager2.instance.Load("Title");
                break;

            case "Slot":
            case "Stage":
            case "Party":
                SceneManager2.instance.Load("Title_old");
                break;
        }
    }
}
