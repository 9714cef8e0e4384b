/*
 * Sets up the stage-select scenery: on start it logs the screen view and picks the two cloud
 * sprites for the current world mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageSelectObjects : MonoBehaviour
{
    public UISprite cloud1;

    public UISprite cloud2;

    public List<UISprite> birds = new List<UISprite>();

    public List<Vector3> birdMoves = new List<Vector3>();

    private bool lateInitFinish;

    private void Start()
    {
        MainManager.instance.AnalyticsLogScreen("StageSelect");
        switch (WorldManager.worldMode)
        {
            case WorldManager.Mode.Normal:
                this.cloud1.spriteName = "object_1";
                this.cloud2.spriteName = "object_2";
                break;
            case WorldManager.Mode.Difficult:
                this.cloud1.spriteName = "object_1_2";
                this.cloud2.spriteName = "object_2_2";
                break;
            // Every mode other than Normal and Difficult uses the third sprite set.
            default:
                this.cloud1.spriteName = "object_1_3";
                this.cloud2.spriteName = "object_2_3";
                break;
        }
    }

    private void Update()
    {
        // Becomes true on the first Update, which Unity runs after this object's Start.
        if (!this.lateInitFinish)
        {
            this.lateInitFinish = true;
        }
    }

    private void InitFriendIcons()
    {
    }
}
