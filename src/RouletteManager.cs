/*
 * Runs a prize wheel: it builds wheel segments from a static prize table, spins and slows the
 * board every frame, and awards the prize under the pointer. TouchStart loads the table and calls
 * CreateTarget, which clones one segment per prize and drops the pieces in with tweens. When every
 * drop tween ends, rouletteOkFlag enables the start button. CatStart then picks the prize by
 * weight, sets the angle where slowing begins and starts the spin. Update tracks which segment the
 * pointer covers, and at stop either offers a doubling video or calls EnterItem. GetItem grants
 * the item once: EnterItem grants most categories, and EndFinish grants categories 31–69 after the
 * close animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class RouletteManager : MonoBehaviour {

    /// <summary>
    /// One row of the prize table; weight is read as a percentage of the whole wheel, and r_id
    /// picks which wheel the row belongs to.
    /// </summary>
    [System.Serializable]
    public class RouletteList
    {
        public int id = 0;
        public int r_id = 0;
        public string name;
        public int weight = 0;
        public int e_cat = 0;
        public int e_id = 0;
        public int e_vol = 0;
    }

    /// <summary>
    /// When true, the wheel is drawn with equal-width segments, but CatStart still picks the prize
    /// by weight and only chooses a stop angle inside that prize's equal segment.
    /// </summary>
    public static bool DispPercentageEqualFlag = true;
    /// <summary>
    /// Shared by every instance and filled lazily by TouchStart; CreateTarget keeps the old
    /// categoryList when this is empty.
    /// </summary>
    public static List<RouletteList> roulette_list = new List<RouletteList>();
    /// <summary>
    /// One built wheel segment, copied from a RouletteList row; percentage holds the row's weight.
    /// </summary>
    [System.Serializable]
    public class Category
    {
        public int id = 1;
        public int r_id = 1;
        public BuyDiamondWindow.Category category = BuyDiamondWindow.Category.Diamond;
        public int itemId = 1;
        public int itemNum = 1;
        public float percentage;
    }
    public List<Category> categoryList = new List<Category>();
    public CatManager catIconSprite;
    public MessageWindow getItemWindow;
    public MessageWindow getItemWindowfirst;

    public UISprite getItemSprite;
    public UISprite getItemSpritefirst;
    public UILabel getItemNumLabel;
    public UILabel getItemNumLabelfirst;
    public BoxCollider startButtonCollider;
    public GameObject baloon;
    public UILabel baloonLabel;
    public List<RouletteTarget> targetList = new List<RouletteTarget>();
    public RouletteTarget targetBase;
    public UISprite finger;
    private const string rouletteBonusFlagKey = "rouletteBonusFlagKey";
    public GameObject board;
    public static string RoulettePrize;
    /// <summary>
    /// Index of the segment under the pointer; this is the prize that is shown and granted when the
    /// board stops.
    /// </summary>
    public int targetNo = 0;
    public int prizeNo = 0;
    public float randomPercentage;
    /// <summary>
    /// Total degrees the board must turn before slowing begins; set in CatStart and compared
    /// against rotTotal.
    /// </summary>
    public float rotPrizeZ = 0;
    public float rotTotal = 0;
    public float rotSpeed = 20f;
    public float rotSpeedBuff = 20f;
    public float minusSpeed = -0.1f;
    public bool minusStart = false;
    /// <summary>
    /// Number of frames the slowdown lasts; the rouletteFlag setter turns it into a per-frame
    /// decrement.
    /// </summary>
    public float rotFrame = 300f;
    public float fingerTime = 0.2f;
    public float fingerMove = 25f;
	public float fingerRotZ = 0;
    public bool RouletteFlag = false;
    public float timeMin = 0.05f;
    public float moveMin = 10f;
    public NormalTweetButton tweetButton;
    public GameObject video_Button;
    public GameObject close_Button;
    public AnimationCountUp countUpLabel;
    private int coinNum = 0;
    public bool ticketFlag;

    /// <summary>
    /// Persisted as 0/1 in PlayerPrefs, so a missing key reads as false; it shows the daily button,
    /// and CatStart clears it when a non-ticket spin starts.
    /// </summary>
    public static bool RouletteBonusFlag
    {
        get
        {
            return PlayerPrefs.GetInt(rouletteBonusFlagKey, 0) == 1 ? true : false;
        }

        set
        {
            PlayerPrefs.SetInt(rouletteBonusFlagKey, value ? 1 : 0);
        }
    }

    /// <summary>
    /// Setting true computes the decrement so speed reaches zero in rotFrame frames. For example,
    /// 20 / 300 gives about -0.067 per frame, and the start speed is saved for the cat's walk
    /// threshold. Setting false only clears the flag.
    /// </summary>
    public bool rouletteFlag { get { return RouletteFlag; } 
		set { RouletteFlag = value;
			if (value) {
				minusSpeed = -rotSpeed / rotFrame;
				rotSpeedBuff = rotSpeed;
			}
		}
    }
    public bool rouletteOkFlag = false;
    public bool createFlag = false;

    public float distance = 65f;
    Vector3 pos = new Vector3();
    Vector3 rot = new Vector3();
	/// <summary>
	/// Static, so the 2D/3D layout choice is shared by all instances; because it starts true, the
	/// first Change3D call switches to the flat layout.
	/// </summary>
	private static bool board3DFlag = true;
	Vector3 board3DRot = new Vector3(66f, 0f, 0f);
	Vector3 cat3DPos = new Vector3(0f, -62f, -1000f);
	Vector3 cat2DPos = new Vector3(0f, -145f, -1000f);
	Vector3 finger3DPos = new Vector3(-6f, 60f, 0f);
	Vector3 finger2DPos = new Vector3(-6f, 220f, 0f);
	Vector3 baloon3DPos = new Vector3(0f, -155f, 0f);
	Vector3 baloon2DPos = new Vector3(0f, -250f, 0f);

	/// <summary>
	/// A drop tween starts each piece at local y 400 and brings it back to its own y over 2
	/// seconds, with each segment delayed 0.1 s more than the one before.
	/// </summary>
	const float FallTime = 2;
	const float FallTop = 400;
    const float FallDelay = 0.1f;

	/// <summary>
	/// Counts drop tweens still running; FallTweenEnd enables the wheel when it reaches zero.
	/// </summary>
	int fallCount = 0;

	// Use this for initialization
	void Start () {

        if(tweetButton != null)
        {
            tweetButton.text = MainManager.instance.GetLanguageIsJapanese() ? "BINGOで遊びませんか？\n\nAndroid\nhttp://link.example/UK/S/hfhabtj\n\n#bingo_game" : "Do not you play with bingo?\n\nAndroid\nhttp://link.example/UK/S/hfhabtj\n\n#bingo_game";
        }
        // Hides the cat icon when MainManager's catFlag is off; later code checks catIconSprite
        // for null, not for being active.
        if (!MainManager.instance.catFlag && catIconSprite != null)
        {
            catIconSprite.gameObject.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {

        
        // In daily mode, the label texts and button position are refreshed every frame, and the
        // button follows the saved daily flag. In ticket mode, the button follows the ticket flag
        // instead.
        if (!ticketFlag)
        {
            // The tap balloon and start collider are live only after the drop tweens have finished
            // and while no spin is running.
            baloon.SetActive(!rouletteFlag && rouletteOkFlag);
            if (MainManager.instance.GetLanguageIsJapanese())
            {
                baloonLabel.text = "タップ！";
                rouletteButtonLabel.text = "1日1回";
                loginWindow.text = "Facebookにログインして\nルーレットに挑戦しよう！";
            }
            else{
                baloonLabel.text = "Tap!";
                rouletteButtonLabel.text = "Once a day";
                loginWindow.text = "Please login to Facebook.\nYou can challenge roulette.";
            }
            rouletteButtonObject.SetActive(RouletteBonusFlag);
            if (rouletteButtonObject.activeSelf)
            {
                // The daily button sits lower while firstPlayTimer is still positive.
                if (SaveData.instance.data.firstPlayTimer > 0)
                {
                    rouletteButtonObject.transform.localPosition = new Vector3(191, 245, 0);
                }
                else
                {
                    rouletteButtonObject.transform.localPosition = new Vector3(191, 320, 0);
                }
            }
            if (startButtonCollider != null)
            {
                startButtonCollider.enabled = !rouletteFlag && rouletteOkFlag;
            }
        }
        else
        {
            if (MainManager.instance.GetLanguageIsJapanese())
            {
                baloonLabel.text = "タップ！";
            }
            else
            {
                baloonLabel.text = "Tap!";
            }
            rouletteButtonObject.SetActive(NewPartyBattleInfoManager.ticketRouletFlag == 1);
            if (startButtonCollider != null)
            {
                startButtonCollider.enabled = !rouletteFlag && rouletteOkFlag;
            }
        }

        // Everything below runs only while the board spins.
        if (!rouletteFlag)
        {
            return;
        }

        board.transform.localEulerAngles += Vector3.back * rotSpeed;
        rotTotal += rotSpeed;

        
        // Truncates the angle to one decimal so the final snap in the stop branch uses the same
        // value that picked targetNo.
        double eulerZ = ToRoundDown(board.transform.localEulerAngles.z, 1);
        // Maps angle 0 to 360 so that percentage becomes 0 and selects segment 0 instead of the
        // end of the last segment.
        if (eulerZ == 0) eulerZ = 360;

        float oldPercentageStart = 0f;
        float percentageStart = 0f;
        // Fraction of the wheel under the pointer. For example, board z 270 gives 1 - 0.75 = 0.25.
        double percentage = 1d - eulerZ / 360d;
        float equalPercentage = GetEqualPercentage(1f);

        int oldTargetNo = targetNo;
        // Rebuilds the same cumulative boundaries CreateTarget drew and enlarges the item in the
        // pointer's segment. On an exact boundary, both neighbours match, and the later index wins
        // targetNo.
        for (int i = 0, imax = categoryList.Count; i < imax; i++)
        {
            if (categoryList[i] == null) continue;
            oldPercentageStart = percentageStart;
            if (DispPercentageEqualFlag)
            {
                //抽選用の誤差は除く
                percentageStart += equalPercentage;
            }else
            {
                percentageStart += categoryList[i].percentage / 100f;
            }
            // Forcing the last boundary to 1 absorbs float error and weights that don't sum to
            // 100, so some segment always matches.
            if (i == imax - 1) percentageStart = 1f;
            if (oldPercentageStart <= percentage && percentage <= percentageStart)
            {
                targetList[i].itemObject.transform.localScale = targetBase.itemObject.transform.localScale * 1.5f;
                targetNo = i;
            }
            else {
                targetList[i].itemObject.transform.localScale = targetBase.itemObject.transform.localScale;
            }
        }
        if (rotTotal >= rotPrizeZ)
        {
            if (!minusStart)
            {
                minusStart = true;
                // On the first frame past rotPrizeZ the overshoot is taken back, so this frame's
                // step starts exactly at rotPrizeZ and the slowdown follows it.
                board.transform.localEulerAngles += Vector3.back * (rotSpeed - (rotTotal - rotPrizeZ));
            }
            // Speed drops only after the board has turned rotPrizeZ degrees; from 20 with the
            // default rotFrame, that takes about 300 more frames.
            rotSpeed += minusSpeed;
        }
        if (rotSpeed <= 0f)
        {
            rouletteFlag = false;
            rouletteOkFlag = false;
            // Snaps the board to the truncated angle that chose targetNo, so the resting image
            // matches the prize.
            rot = board.transform.localEulerAngles;
            rot.z = (float)eulerZ;
            board.transform.localEulerAngles = rot;
            if (catIconSprite != null)
            {
                catIconSprite.ChangeMotion(CatManager.MotionType.Sleep);
            }
            
            // Only the daily wheel (r_id 1) can offer a doubling video. Random.Range on ints
            // returns 0–99, so a value of 30 gives a 30% chance.
            if(categoryList[targetNo].r_id == 1 && DiamondShop.RouletteVideoPercentage > UnityEngine.Random.Range(0, 100))
            {
                BuyDiamondWindow.SetSpriteName(getItemSpritefirst, categoryList[targetNo].category, categoryList[targetNo].itemId);
                if(categoryList[targetNo].r_id == 1)
                {
                    countUpLabel.targetNum = categoryList[targetNo].itemNum;
                }
                else
                {
                    countUpLabel.targetNum = coinNum + categoryList[targetNo].itemNum;
                }
                // Remembers the base amount; TwitterSuccsess later sets the count-up target to
                // double it.
                coinNum = categoryList[targetNo].itemNum;
                getItemWindowfirst.text = MainManager.Japanese() ? "動画を再生すると\n獲得したコインが二倍になるよ！" : "When you play a video, the get coin will be doubled!";
                getItemWindowfirst.Open();
            }
            else
            {
                EnterItem();
            }
        }
        else if (catIconSprite != null && catIconSprite.motionType == CatManager.MotionType.Run && rotSpeed <= rotSpeedBuff / 3f)
        {
            catIconSprite.ChangeMotion(CatManager.MotionType.Walk);
            catIconSprite.SetDirection(1f);
        }

        // Each time the pointer enters a new segment, the finger is flicked by an amount and for a
        // time that shrink with speed. Both are clamped, so at speed 20 the values 1.25° and 0.01
        // s become 10° and 0.05 s. ReturnFinger then brings it back.
        if (targetNo != oldTargetNo)
        {
            float speed = rotSpeed < 1f ? 1f : rotSpeed;
            float moveZ = fingerMove / speed;
            float time = fingerTime / speed;
            if (time < timeMin)
            {
                time = timeMin;
            }
            if (moveZ < moveMin)
            {
                moveZ = moveMin;
            }

            iTween.RotateTo(finger.gameObject, iTween.Hash("z", fingerRotZ + moveZ, "islocal", true, "time", time, "easetype", iTween.EaseType.easeOutBack, "oncompletetarget", gameObject, "oncomplete", "ReturnFinger"));
        }
    }

    /// <summary>
    /// Width of one equal segment in the units of defaultValue (1 for a fraction, 100 for percent),
    /// or defaultValue itself when equal display is off or the list is empty.
    /// </summary>
    private float GetEqualPercentage(float defaultValue)
    {
        float equalPercentage = defaultValue;
        if (DispPercentageEqualFlag)
        {
            if (categoryList != null && categoryList.Count > 0)
            {
                equalPercentage = equalPercentage / categoryList.Count;
            }
        }
        return equalPercentage;
    }

    /// <summary>
    /// Rotates the finger back to its rest angle, recorded in CreateTarget, using the same
    /// speed-scaled and clamped time.
    /// </summary>
    void ReturnFinger()
    {
        float speed = rotSpeed < 1f ? 1f : rotSpeed;
        float time = fingerTime / speed;
        if (time < timeMin)
        {
            time = timeMin;
        }
        iTween.RotateTo(finger.gameObject, iTween.Hash("z", fingerRotZ, "islocal", true, "time", time, "easetype", iTween.EaseType.easeOutBack));
    }

    /// <summary>
    /// In the editor, re-assigning the flag while spinning runs the setter again, so the decrement
    /// is recomputed from the edited speed and rotFrame.
    /// </summary>
    void OnValidate () {
	    if(rouletteFlag && rotSpeed > 0)
        {
            rouletteFlag = true;
        }
    }

	/// <summary>
	/// Called from two paths; the category check lets each item through only on its matching path.
	/// Categories 31–69 are granted after the close animation, and all others are granted from
	/// EnterItem.
	/// </summary>
	void GetItem(bool sceneLoadFlag){
        
		bool addMedalFlag = ((int)categoryList[targetNo].category >= 31 && (int)categoryList[targetNo].category <= 69);
		if (sceneLoadFlag != addMedalFlag) return;

        // A successful share sets rewardFlag, and the granted amount is then doubled.
        int totalNum = rewardFlag ? BuyDiamondWindow.GetItem(categoryList[targetNo].category, categoryList[targetNo].itemId, categoryList[targetNo].itemNum * 2) : BuyDiamondWindow.GetItem(categoryList[targetNo].category, categoryList[targetNo].itemId, categoryList[targetNo].itemNum);

        // Ticket spins record a user action carrying the item count; daily spins report through
        // SendUserItemsData instead.
        if (ticketFlag)
        {
            string[] param = {
            "device_id",
            Global.deviceId,
            "action_category",
            "504",
            "action_state01",
            "3",
            "action_state02",
            categoryList[targetNo].itemNum.ToString()
            };
            var req = ObveZa.MonoBehaviour.WWW.Json.JsonManager.
                Create("https://api.example/history/insertUserAction_2", param);
            req.Start();
        }
        else
        {
            BuyDiamondWindow.SendUserItemsData((int)categoryList[targetNo].category, 13, categoryList[targetNo].itemId, categoryList[targetNo].itemNum, totalNum - categoryList[targetNo].itemNum, totalNum, categoryList[targetNo].id, (int)categoryList[targetNo].percentage, SaveData.instance.data.diamondPoint);
        }
        
	}

    /// <summary>
    /// Truncates toward zero to iDigits decimals: 123.456 with 1 gives floor(1234.56) / 10 = 123.4,
    /// and -1.25 gives ceil(-12.5) / 10 = -1.2.
    /// </summary>
    public static double ToRoundDown(double dValue, int iDigits)
    {
        double dCoef = System.Math.Pow(10, iDigits);

        return dValue > 0 ? System.Math.Floor(dValue * dCoef) / dCoef :
                            System.Math.Ceiling(dValue * dCoef) / dCoef;
    }

    /// <summary>
    /// Squashes the panel to zero height, then EndFinish hides it and grants any medal-range prize.
    /// </summary>
    void EndAnime()
    {
        iTween.ScaleTo(activeFalseObject, iTween.Hash("y", 0, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInBack, "oncompletetarget", gameObject, "oncomplete", "EndFinish"));
    }

    void EndFinish()
    {
        activeFalseObject.SetActive(false);
        fillterPanelObject.SetActive(false);
		TouchMove.rouletOpen = false;
        GetItem(true);
    }

    /// <summary>
    /// Builds the wheel only once until createFlag is cleared, as TwitterSuccsess does; the drop
    /// animation below replays on every call. rouletteNum selects the table rows by r_id, for
    /// example 1 for the daily wheel and 10 for the ticket wheel.
    /// </summary>
    public void CreateTarget(int rouletteNum)
    {
        if (!createFlag)
        {
            createFlag = true;
            RouletteTarget newTarget = null;
            targetBase.gameObject.SetActive(true);
            fallCount = 0;
			// The current finger angle becomes the rest angle that the finger tweens return to.
			fingerRotZ = finger.transform.localEulerAngles.z;
            for (int i = 0; i < targetList.Count; i++) {
                Destroy(targetList[i].gameObject);
            }
            targetList.Clear();
            if (roulette_list != null && roulette_list.Count > 0)
            {
                categoryList.Clear();
                Category categoryData = null;
                for(int i = 0, imax = roulette_list.Count; i < imax;++i)
                {
                    if (roulette_list[i] == null) continue;
                    if (rouletteNum != roulette_list[i].r_id) continue;
                    categoryData = new Category();
                    categoryData.id = roulette_list[i].id;
                    categoryData.r_id = roulette_list[i].r_id;
                    categoryData.category = (BuyDiamondWindow.Category)roulette_list[i].e_cat;
                    categoryData.itemId = roulette_list[i].e_id;
                    categoryData.itemNum = roulette_list[i].e_vol;
                    categoryData.percentage = roulette_list[i].weight;
                    categoryList.Add(categoryData);
                }
            }

            // Each clone's frame is a filled sprite whose fill ends at its cumulative boundary.
            // Depth drops with index, so earlier, smaller fills draw over later ones and each
            // shows only its own slice.
            float oldPercentageStart = 0;
            float percentageStart = 0;
            float equalPercentage = GetEqualPercentage(1f);

            //categoryListにある個数だけオブジェクトを生成する。
            double eulerZ = 0;
            for (int i = 0, imax = categoryList.Count; i < imax; i++)
            {
                if (categoryList[i] == null) continue;
                newTarget = Instantiate(targetBase) as RouletteTarget;
                //行儀悪いけど親の指定
                newTarget.transform.parent = targetBase.transform.parent;
                //位置・回転を初期化
                newTarget.transform.localPosition = targetBase.transform.localPosition;
                newTarget.transform.localScale = targetBase.transform.localScale;
                newTarget.transform.localEulerAngles = targetBase.transform.localEulerAngles;

                oldPercentageStart = percentageStart;
                if (DispPercentageEqualFlag)
                {
                    percentageStart += equalPercentage;
                }
                else
                {
                    percentageStart += categoryList[i].percentage / 100f;
                }
                if (i == imax - 1) percentageStart = 1f;
                //画像を設定
                BuyDiamondWindow.SetSpriteName(newTarget.itemSprite, categoryList[i].category, categoryList[i].itemId);

                newTarget.frameSprite.depth = targetBase.frameSprite.depth - i - 1;
                newTarget.frameSprite.fillAmount = percentageStart;
                if (i % 2 == 1) newTarget.frameSprite.color = new Color(127/255f, 228/255f, 250/255f);


                //個数を設定
                newTarget.itemNum.text = "x" + categoryList[i].itemNum;

                //配置する角度（ラジアン）を求める
                eulerZ = (System.Math.PI * (360 * (oldPercentageStart + (percentageStart - oldPercentageStart) / 2f) + 90f)) / 180;
                pos.x = (float)System.Math.Cos(eulerZ) * distance;
                pos.y = (float)System.Math.Sin(eulerZ) * distance;
                pos.z = 0f;

                //いろいろきまったら
                newTarget.itemObject.gameObject.transform.localPosition = pos;

                newTarget.gameObject.SetActive(true);
                targetList.Add(newTarget);
                
            }
            targetBase.gameObject.SetActive(false);
        }

        // Every drop tween raises fallCount, so the wheel becomes tappable only after the last
        // staggered piece lands.
        for (int i = 0, imax = targetList.Count; i < imax; i++) {
            if(targetList[i] == null)
            {
                continue;
            }
            FallTween(targetList[i].itemSprite.gameObject, (i + 1) * FallDelay, iTween.EaseType.easeOutBounce);
            FallTween(targetList[i].itemNum.gameObject, (i + 1) * FallDelay, iTween.EaseType.easeOutBounce);
        }

        FallTween(board.gameObject, 0, iTween.EaseType.easeOutBack);
        FallTween(finger.gameObject, 0, iTween.EaseType.easeOutBack);
        if (catIconSprite != null)
        {
            FallTween(catIconSprite.transform.parent.gameObject, 0, iTween.EaseType.easeOutBack);

            catIconSprite.ChangeCatCage();
            catIconSprite.SetDefaultScale();
            catIconSprite.ChangeMotion(CatManager.MotionType.Sleep);
        }
        for (int i = 0, imax = targetList.Count; i < imax; i++)
        {
            if (targetList[i] == null)
            {
                continue;
            }
            targetList[i].itemObject.transform.localScale = targetBase.itemObject.transform.localScale;
        }

    }

    /// <summary>
    /// Moves the target to the top height first, then tweens it back to the y it had on entry; the
    /// shared pos field is overwritten as scratch space.
    /// </summary>
    void FallTween(GameObject target, float delay, iTween.EaseType easeType)
    {
        fallCount++;
        var posY = target.transform.localPosition.y;
        pos = target.transform.localPosition;
        pos.y = FallTop;
        target.transform.localPosition = pos;
        iTween.MoveTo(target, iTween.Hash("y", posY, "islocal", true, "time", FallTime, "delay", delay, "easetype", easeType, "oncompletetarget", gameObject, "oncomplete", "FallTweenEnd"));
    }

    public GameObject activeFalseObject;
    public GameObject fillterPanelObject;
    public GameObject rouletteButtonObject;
    public UILabel rouletteButtonLabel;
    public MessageWindow loginWindow;

    /// <summary>
    /// Finish callback for each drop tween; it decrements the running count and enables the wheel
    /// once none remain.
    /// </summary>
    void FallTweenEnd()
    {
        fallCount--;
        if (fallCount <= 0)
        {
            rouletteOkFlag = true;
        }
    }

    /// <summary>
    /// Start-button handler: it begins the spin at speed 20 and consumes the ticket or the daily
    /// chance.
    /// </summary>
    void CatStart()
    {
        if (catIconSprite != null)
        {
            catIconSprite.ChangeMotion(CatManager.MotionType.Run);
            catIconSprite.SetDirection(1);
        }
        rotSpeed = 20f;
        rouletteFlag = true;
        if (ticketFlag)
        {
            NewPartyBattleInfoManager.ticketRouletFlag = 0;
        }
        else
        {
            RouletteBonusFlag = false;
        }
        randomPercentage = Random.value * 100f;
        float percentageStart = 0f;

        float equalPercentage = GetEqualPercentage(100f);
        // Weighted draw: the first cumulative weight above the random value wins, and the last
        // bound is forced to 100. For example, weights 50/30/20 with a roll of 65 pick index 1.
        for (int i = 0, imax = categoryList.Count; i < imax; i++)
        {
            if (categoryList[i] == null) continue;
            percentageStart += categoryList[i].percentage;
            if (i == imax - 1) percentageStart = 100f;

            if (randomPercentage < percentageStart)
            {
                if (DispPercentageEqualFlag)
                {
                    // In equal display, the stop angle is a random point inside segment i. Percent
                    // is converted to degrees by 3.6, so a 25% segment spans 90°.
                    rotPrizeZ = (i * equalPercentage + Random.value * equalPercentage) * 3.6f;
                }else
                {
                    rotPrizeZ = (randomPercentage) * 3.6f;
                }
                prizeNo = i;
                break;
            }
        }
        // Adds 230° of run-up plus the current angle, so slowing begins a consistent distance past
        // the drawn target from wherever the board rests.
        rotPrizeZ += 230 + board.transform.localEulerAngles.z;
        rotTotal = 0f;
        minusStart = false;
        rewardFlag = false;
    }

	/// <summary>
	/// Toggles between the tilted and flat wheel layouts, moving the finger, balloon and cat to
	/// match.
	/// </summary>
	void Change3D()
	{	
		board3DFlag = !board3DFlag;
		if (board3DFlag) {
			board.transform.eulerAngles = board3DRot;
			finger.transform.localPosition = finger3DPos;
			baloon.transform.localPosition = baloon3DPos;
            if (catIconSprite != null)
                catIconSprite.transform.parent.transform.localPosition = cat3DPos;
		} else {
			board.transform.eulerAngles = Vector3.zero;
			finger.transform.localPosition = finger2DPos;
			baloon.transform.localPosition = baloon2DPos;
            if (catIconSprite != null)
                catIconSprite.transform.parent.transform.localPosition = cat2DPos;
		}
	}
	

	/// <summary>
	/// Opens the panel and resets the board angle before building, so CreateTarget's segment angles
	/// start from zero.
	/// </summary>
	void TouchStart()
	{

		TouchMove.rouletOpen = true;
        activeFalseObject.SetActive(true);
        activeFalseObject.transform.localScale = Vector3.one;
        fillterPanelObject.SetActive(true);
        board.transform.eulerAngles = Vector3.zero;
        if (roulette_list == null || roulette_list.Count <= 0)
        {
            roulette_list = LoginBonus.DeserializeRouletteList<List<RouletteList>>();
        }
        if (ticketFlag)
        {
            CreateTarget(10);
        }
        else
        {
            CreateTarget(1);
        }
    }

    /// <summary>
    /// Share callback: it reopens the panel, allows a rebuild on the next CreateTarget, and sets
    /// rewardFlag so EnterItem and GetItem double the amount.
    /// </summary>
    public void TwitterSuccsess()
    {
        activeFalseObject.SetActive(true);
        fillterPanelObject.SetActive(true);
        createFlag = false;
        video_Button.SetActive(false);
        close_Button.transform.localPosition = new Vector3(0,-87,-50);
        countUpLabel.targetNum = categoryList[targetNo].itemNum * 2;
        rewardFlag = true;
    }
    bool rewardFlag = false;
    /// <summary>
    /// Shows the won item, doubled if the share reward is active, and grants it through GetItem
    /// when it is not a medal-range category.
    /// </summary>
    void EnterItem()
    {
        BuyDiamondWindow.SetSpriteName(getItemSprite, categoryList[targetNo].category, categoryList[targetNo].itemId);
        if (rewardFlag)
        {
            getItemNumLabel.text = "x" + categoryList[targetNo].itemNum * 2;
        }
        else
        {
            getItemNumLabel.text = "x" + categoryList[targetNo].itemNum;
        }
        getItemWindow.openFlag = true;
        GetItem(false);
    }
}
