/*
 * Sets up a stage-select map scene. On Start it points the background loader at the current mode's
 * map, numbers the stage icons for the current world, centers the view on the current stage, can
 * play an unlock animation for a newly opened stage, and places a wandering cat icon near that
 * stage. Start runs these steps in a fixed order because later steps read what earlier ones set:
 * icon stage indices feed the camera target search, and the target icon found there anchors the
 * cat. A static flag lets other code request the unlock animation before Start runs, and rival
 * data from the save is drawn onto icons of stages not yet cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageMapManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it is only valid once a map scene has started.
	/// </summary>
	public static StageMapManager instance;
	public static StageSelectManager stageSelectManager;
	public TouchMove touchMove;
	public UIPanel oldDraggablePanel;
	public GameObject oldDragUpper;
	public BackgroundLoader backgroundLoader;
	public StageIconManager stageIconManager;
	public ParticleSystem stageParticle;
	public ParticleSystem lastStageParticle;
	public TouchMessage battleButon;
	public CatManager catIcon;
	public int mapNo;
	public UISprite finger;
	[SerializeField] bool difficult=false;
	/// <summary>
	/// Scratch vector shared by InitTouchMovePos and InitCatIcon, which each overwrite it.
	/// </summary>
	Vector3 pos;

	List<StageIcon> oldStageIconList = new List<StageIcon>();
	public static bool autoNextStageOpen = false;
	public static bool checkRivalClear = false;
	public List<LoginBonus.LoginBonusFlag.RivalUser> rivalList;
	/// <summary>
	/// Vertical gap between each extra row of cloned icons in the older panel layout.
	/// </summary>
	const float CopyOffsetY = 560f;
	const float UpperOffsetY = 200f;
	/// <summary>
	/// Cat sprite width in map space, set by InitCatIcon and used by MoveCatIconPoint; it stays 0
	/// if InitCatIcon returns early.
	/// </summary>
	float catScale;

	/// <summary>
	/// Per-mode map settings: stageMax is stages per world, imageMax and frameMax drive the icon
	/// image phase, and bgName is the background sprite prefix.
	/// </summary>
	public class StageMap
	{
		public Mode mode;
		public string bgName;

		public int mapMax = 1;
		public int frameMax = 1;
		public int stageMax = 50;
		public int imageMax = 50;

		public StageMap(Mode mode, string bgName, int mapMax, int frameMax, int stageMax, int imageMax)
		{
			this.mode = mode;
			this.bgName = bgName;
			this.mapMax = mapMax;
			this.frameMax = frameMax;
			this.stageMax = stageMax;
			this.imageMax = imageMax;
		}
	}
	public enum Mode
	{
		Normal,
		Difficult
	}
	/// <summary>
	/// Indexed by the integer value of Mode, so entry order must match the enum order.
	/// </summary>
	public static readonly List<StageMap> StageMapList = new List<StageMap>
	{
		new StageMap(Mode.Normal, "bg_s_", 4, 8, 50, 50),
		new StageMap(Mode.Difficult, "bg_d_", 4, 8, 50, 50),
	};
	public static Mode CurrentMode = Mode.Normal;

	public static StageMap CurrentStageMap
	{
		get
		{
			// Returns null instead of throwing when the list has no entry for the current mode;
			// Start and the init methods dereference the result without a check.
			if (StageMapList == null || StageMapList.Count <= 0 || StageMapList.Count <= (int)CurrentMode)
			{
				return null;
			}
			return StageMapList[(int)CurrentMode];
		}
	}

    void Start()
    {
		instance = this;
		mapNo = 1;

		if (backgroundLoader != null)
		{
			// The map number is fixed at 1 here, so the background always loads its first image
			// for the current prefix.
			backgroundLoader.bgNo = mapNo;
            backgroundLoader.bgName = CurrentStageMap.bgName;
			backgroundLoader.Set();
		}

		InitStageIcon();
		InitTouchMovePos();
		InitNextStageMotion();
        InitCatIcon();
    }

    void InitStageIcon()
    {
        if (touchMove != null)
        {
            // Stages in earlier worlds; with stageMax 50 and world number 2 this gives 100, so the
            // first icon becomes stage 101.
            int prevStageTotal = CurrentStageMap.stageMax * WorldManager.GetWorldNumber();

            // Image phase cycles through frameMax looks: 100 / 50 = 2, 2 % 8 = 2, plus 1 gives
            // phase 3.
            int imagePhase = prevStageTotal / CurrentStageMap.imageMax % CurrentStageMap.frameMax + 1;

            // ライバルリストの読み込み
            if (SaveData.instance.data.rivalChallengeTimer > 0)
            {
                // Refreshes the rival list only while the rival challenge timer runs; otherwise
                // the list kept from before is used.
                rivalList = LoginBonus.DeserializeRivalList<List<LoginBonus.LoginBonusFlag.RivalUser>>();
            }

            for (int i = 0, max = stageIconManager.stageIconList.Count; i < max; i++)
            {
                // Icons in the scene are reused for every world, with each icon's stage number
                // offset by the world's start.
                stageIconManager.stageIconList[i].stageIndex = i + 1 + prevStageTotal;
                stageIconManager.stageIconList[i].imageIndex = imagePhase;
                stageIconManager.stageIconList[i].stageSelectManager = stageSelectManager;

                stageIconManager.stageIconList[i].Init();

                // Marks the highest stage, but only when it is unlocked, by moving the last-stage
                // particle onto it and making its sprite pulse.
                if (lastStageParticle != null && stageIconManager.stageIconList[i].stageIndex == StageData.stageTotal
                    && stageIconManager.stageIconList[i].unlockFlag)
                {
                    lastStageParticle.gameObject.transform.localPosition = stageIconManager.stageIconList[i].transform.localPosition;
                    lastStageParticle.gameObject.SetActive(true);
					BreathMove scaleUpDown1 = stageIconManager.stageIconList[i].sprite.gameObject.AddComponent<BreathMove>();
					scaleUpDown1.sclMoveRadius = new Vector3(0.08f, 0.2f, 0f);
					scaleUpDown1.sclMoveSpeed = new Vector3(3f, 4f, 0f);
					scaleUpDown1.sclDef = stageIconManager.stageIconList[i].sprite.transform.localScale;
                }

                // ライバルアイコンの初期化
                stageIconManager.stageIconList[i].rivalObj.SetActive(false );
                // Stops at the first rival on this stage. Rivals appear only on stages above the
                // cleared count (the number of star entries in the save).
                for (int j = 0; j < rivalList.Count; j++ )
                {
                    if (rivalList[j].current_stage == stageIconManager.stageIconList[i].stageIndex && 
                        rivalList[j].current_stage > SaveData.instance.data.stageStars.Count )
                    {
                        string avatar = "Avatar_1";
                        if (!string.IsNullOrEmpty(rivalList[j].profile))
                        {
                            // Only the second underscore-separated field is used, so a profile
                            // like "x_3_y" gives "Avatar_3"; a profile with no underscore keeps
                            // "Avatar_1".
                            string[] profile = rivalList[j].profile.Split('_');
                            for (int k = 0, max1 = profile.Length; k < max1; k++)
                            {
                                if (k != 1)
                                {
                                    continue;
                                }
                                avatar = "Avatar_" + profile[k];
                            }
                        }
                        stageIconManager.stageIconList[i].avatarIcon.spriteName = avatar;
                        // Falls back to the default avatar when the derived sprite name is not in
                        // the atlas.
                        if (!MainManager.IsValidSpriteName(stageIconManager.stageIconList[i].avatarIcon))
                        {
                            stageIconManager.stageIconList[i].avatarIcon.spriteName = "Avatar_1";
                        }

                        stageIconManager.stageIconList[i].user_id = rivalList[j].user_id;
                        stageIconManager.stageIconList[i].user_name = rivalList[j].user_name;
                        stageIconManager.stageIconList[i].rivalObj.SetActive(true);
                        break;
                    }
                }

                // ライバル初回報酬アイコンの初期化
                for (int j = 0; j < stageSelectManager.firstRivalList.Count; j++)
                {
                    if (stageSelectManager.firstRivalList[j].stageNo == stageIconManager.stageIconList[i].stageIndex &&
                        stageSelectManager.firstRivalList[j].stageNo > SaveData.instance.data.stageStars.Count)
                    {
                        string firstRivalUserAvatar = "Avatar_" + stageSelectManager.firstRivalList[j].iconNo;
                        stageIconManager.stageIconList[i].avatarIcon.spriteName = firstRivalUserAvatar;
                        stageIconManager.stageIconList[i].user_name = stageSelectManager.firstRivalList[j].username;
                        stageIconManager.stageIconList[i].rivalObj.SetActive(true);
                        // Stored as j + 1, so any match gives a value of at least 1.
                        stageIconManager.stageIconList[i].firstRiwardFlag = j+1;
                    }
                }
            }
        }
        else
        {
            OldInitStageIcon();
        }

        //最初のステージの指
        if (finger!=null && SaveData.instance.data.stageStars.Count == 0)
        {
            finger.gameObject.SetActive(true);
        }
        //追加1-2の指
        else if (finger!=null && SaveData.instance.data.stageStars.Count==1 && DiamondShop.TitletoTutorial==1)
        {
            // Second tutorial hint: the pointer moves to a fixed position when one stage is
            // cleared and the tutorial flag is 1.
            finger.transform.localPosition = new Vector3(-567f,-339f,0f);
            finger.gameObject.SetActive(true);
		}
	}

	// 古いリスト生成処理
    void OldInitStageIcon()
    {
        int prevStageTotal = CurrentStageMap.stageMax * WorldManager.GetWorldNumber();

        int imagePhase = prevStageTotal / CurrentStageMap.imageMax % CurrentStageMap.frameMax + 1;

        StageIcon t = null;

        oldStageIconList.Clear();

        int stageTotal = WorldManager.GetStageTotal();
        // Caps the world's stage count at stageMax; with 30 stages and 10 templates, (30 - 1) / 10
        // + 1 gives 3 rows.
        int maxKishuPhase = stageTotal > CurrentStageMap.stageMax ? CurrentStageMap.stageMax : stageTotal;
        int currentStageIndex = 0;
        for (int j = 0, phaseMax = (maxKishuPhase - 1) / stageIconManager.stageIconList.Count + 1; j < phaseMax; j++)
        {
            for (int i = 0, max = stageIconManager.stageIconList.Count; i < max; i++)
            {
                if (stageIconManager.stageIconList[i] == null)
                {
                    continue;
                }

                currentStageIndex = i + 1 + prevStageTotal + (j * stageIconManager.stageIconList.Count);

                // Skips stages past the total, so the top row can be partial.
                if (currentStageIndex > stageTotal)
                {
                    continue;
                }

                t = Instantiate(stageIconManager.stageIconList[i]) as StageIcon;
                t.transform.parent = stageIconManager.stageIconList[i].transform.parent;
                t.transform.localScale = stageIconManager.stageIconList[i].transform.localScale;
                // Each row j sits j × 560 units above the templates.
                t.transform.localPosition = stageIconManager.stageIconList[i].transform.localPosition + Vector3.up * j * CopyOffsetY;
                t.stageIndex = currentStageIndex;
                t.name = t.stageIndex.ToString();
                t.imageIndex = imagePhase;
                t.stageSelectManager = stageSelectManager;
                t.Init();

                oldStageIconList.Add(t);
            }
        }

        // Moves the upper drag limit 200 units above the last clone; this needs at least one clone
        // to exist.
        oldDragUpper.transform.localPosition = new Vector3(0f, oldStageIconList[oldStageIconList.Count - 1].transform.localPosition.y + UpperOffsetY, 0f);

        for (int i = 0, max = stageIconManager.stageIconList.Count; i < max; i++)
        {
            if (stageIconManager.stageIconList[i] == null)
            {
                continue;
            }
            stageIconManager.stageIconList[i].gameObject.SetActive(false);
        }
        // After this the icon list holds only the clones, so later lookups by stageIndex find
        // them.
        stageIconManager.stageIconList.Clear();
        stageIconManager.stageIconList.AddRange(oldStageIconList);
    }

	/// <summary>
	/// Picks the icon for the current stage and scrolls the view so it is centered; the chosen icon
	/// is stored on the select manager for later use.
	/// </summary>
	void InitTouchMovePos()
	{
        stageSelectManager.targetStageIcon = null;

        int stageIndex = WorldManager.GetStageNumber();
        // When every stage is cleared and the stage number is past the last one in the final
        // world, the last stage is targeted instead, e.g. total 120, stars 120, stage 121 and
        // world (120 - 1) / 50 = 2 target stage 120.
        if (WorldManager.GetStageTotal() == WorldManager.GetStageStarsCount() && WorldManager.GetStageTotal() < stageIndex &&
            WorldManager.GetWorldNumber() == (WorldManager.GetStageTotal() - 1) / CurrentStageMap.stageMax)
        {
            stageIndex--;
        }

		for (int i = 0, max = stageIconManager.stageIconList.Count; i < max; i++)
		{
			if (stageIconManager.stageIconList[i].stageIndex == stageIndex)
			{
				stageSelectManager.targetStageIcon = stageIconManager.stageIconList[i];
				break;
			}
		}

        if (stageSelectManager.targetStageIcon == null)
        {
            // Falls back to the first icon when the stage is not in this world; this needs a
            // non-empty list.
            stageSelectManager.targetStageIcon = stageIconManager.stageIconList[0];
        }

        pos = stageSelectManager.targetStageIcon.transform.localPosition;
        pos.x = -pos.x;
        pos.y = -pos.y;
        // Flips the icon position and scales it by the map's x scale to get the view offset.
        pos *= stageIconManager.transform.localScale.x;

        if (touchMove != null)
        {
            // The camera is moved to the scaled icon position.
            touchMove.camera.transform.localPosition = -pos;
        }
        else if (oldDraggablePanel != null)
        {
            // The old panel scrolls only vertically and never below its start position; the clip
            // region is shifted the opposite way so it stays over the same screen area.
            pos.x = 0f;
            if (pos.y > 0f)
            {
                pos.y = 0f;
            }

            oldDraggablePanel.gameObject.transform.localPosition = pos;
            Vector4 v = oldDraggablePanel.baseClipRegion;
            v.y = -pos.y;
            oldDraggablePanel.baseClipRegion = v;
        }
	}

	void InitNextStageMotion()
	{
		// Consumes the request flag so the animation runs once per request, and marks that rival
		// clears should be checked.
		if (!autoNextStageOpen)
		{
			return;
		}
		checkRivalClear = true;
		autoNextStageOpen = false;

		int stageIndex = WorldManager.GetStageNumber();
		if (WorldManager.worldMode == WorldManager.Mode.Normal && DiamondShop.TitletoTutorial == 1 && stageIndex == 2)
		{
			return;
		}

		// Wraps the global stage number into this world's icons: stage 53 with stageMax 50 uses
		// index 2.
		StageIcon icon1 = stageIconManager.stageIconList[(stageIndex - 1) % CurrentStageMap.stageMax];
		// 矢印を遅れて表示
		if (!icon1.lockIcon.gameObject.activeSelf)
		{
			icon1.lockIcon.gameObject.SetActive(true);
		}
		if (icon1.sprite.gameObject.activeSelf)
		{
			icon1.sprite.gameObject.SetActive(false);
		}
		// The lock spins two turns and shrinks to nothing after a 0.5 s delay; when the spin ends
		// iTween calls PlayStageParticle on this object by name.
		iTween.RotateTo(icon1.lockIcon.gameObject, iTween.Hash("z", 720, "time", 1f, "delay", 0.5f,
			"oncomplete", "PlayStageParticle", "oncompletetarget", gameObject));
		iTween.ScaleTo(icon1.lockIcon.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 1.5f, "delay", 0.5f));
	}

	/// <summary>
	/// Second half of the unlock animation: plays the burst and sound at the icon, then bounces its
	/// sprite from zero back to its original scale, and when done calls SetNextStageReadyWindow on
	/// the select manager.
	/// </summary>
	void PlayStageParticle()
	{
		int stageIndex = WorldManager.GetStageNumber();

		StageIcon icon1 = stageIconManager.stageIconList[(stageIndex - 1) % CurrentStageMap.stageMax];
		Vector3 v = icon1.transform.localPosition;
		v.x *= stageIconManager.transform.localScale.x;
		v.y *= stageIconManager.transform.localScale.y;
		// Scales the position into map space and pulls it forward so the particles draw in front
		// of the icons.
		v.z = -100f;
		stageParticle.transform.localPosition = v;
		stageParticle.Play();
		MainManager.instance.PlaySound(MainManager.SoundType.StageOpen);

		// 大きくなって表示
		if (!icon1.sprite.gameObject.activeSelf)
		{
			icon1.sprite.gameObject.SetActive(true);
		}
		// The scale is saved before zeroing so the tween can restore it.
		Vector3 oldScale1 = icon1.sprite.transform.localScale;
		icon1.sprite.transform.localScale = Vector3.zero;
		stageSelectManager.stageIcon = stageIconManager.stageIconList[(stageIndex - 1) % CurrentStageMap.stageMax];
		iTween.ScaleTo(icon1.sprite.gameObject, iTween.Hash("x", oldScale1.x, "y", oldScale1.y, "z", oldScale1.z, "time", 1.5f,
			"oncomplete", "SetNextStageReadyWindow", "oncompletetarget", stageSelectManager.gameObject, "easetype", iTween.EaseType.easeOutBounce));
	}
	/// <summary>
	/// Sets the request that InitNextStageMotion consumes when the next map starts.
	/// </summary>
	public static void SetNextStageMotion()
	{
		autoNextStageOpen = true;
	}

    /// <summary>
    /// Hides the cat until a stage has been cleared; otherwise sets its cage look and places it
    /// near the target icon, so it must run after InitTouchMovePos.
    /// </summary>
    void InitCatIcon()
    {
        if (catIcon == null)
        {
            return;
        }

		if (SaveData.instance.data.stageStars.Count <= 0)
		{
			catIcon.gameObject.SetActive(false);
			return;
		}
        catIcon.ChangeCatCage();

        catScale = catIcon.catSprite.width * stageIconManager.transform.localScale.x;
        // Random offset in [-w, -w/2] on each axis: with width 100 and scale 0.5, w is 150 and the
        // cat lands 75 to 150 units down and left of the icon.
        float w = catScale * 3;

        pos = stageSelectManager.targetStageIcon.transform.localPosition;
        pos.x += (w * 0.5f * Random.value) - w;
        pos.y += (w * 0.5f * Random.value) - w;
        pos.z = catIcon.transform.localPosition.z;
        catIcon.transform.localPosition = pos;
		
        Vector3 bgScale = backgroundLoader.transform.localScale;
        // Walls are half the background size converted into map space, keeping the cat inside the
        // background.
        catIcon.InitWall(bgScale.x * 0.5f / stageIconManager.transform.localScale.x, bgScale.y * 0.5f / stageIconManager.transform.localScale.y, 0, 0);
        catIcon.CheckCollisionWall();
    }

    public void MoveCatIconPoint(Vector3 pos)
    {
        if (catIcon == null)
        {
            return;
        }

        // Stops the cat one cat width short of the touched point on the side it comes from.
        if (pos.x > catIcon.transform.localPosition.x)
        {
            pos.x -= catScale;
        }
        else
        {
            pos.x += catScale;
        }

        catIcon.SetTouchVelocity(pos, false);
    }

    public void OpenBattle()
    {
        stageSelectManager.battleWindow.Open();
    }

    // ステージのライバルリストの再セット
    public void SetRivalList()
    {
        if (SaveData.instance.data.rivalChallengeTimer > 0)
        {
            rivalList = LoginBonus.DeserializeRivalList<List<LoginBonus.LoginBonusFlag.RivalUser>>();
        }

        for (int i = 0, max = stageIconManager.stageIconList.Count; i < max; i++)
        {
            stageIconManager.stageIconList[i].rivalObj.SetActive(false);
            for (int j = 0; j < rivalList.Count; j++)
            {
                if (rivalList[j].current_stage == stageIconManager.stageIconList[i].stageIndex &&
                    rivalList[j].current_stage > SaveData.instance.data.stageStars.Count)
                {
                    string avatar = "Avatar_1";
                    if (!string.IsNullOrEmpty(rivalList[j].profile))
                    {
                        string[] profile = rivalList[j].profile.Split('_');
                        for (int k = 0, max1 = profile.Length; k < max1; k++)
                        {
                            if (k != 1)
                            {
                                continue;
                            }
                            avatar = "Avatar_" + profile[k];
                        }
                    }
                    stageIconManager.stageIconList[i].avatarIcon.spriteName = avatar;
                    if (!MainManager.IsValidSpriteName(stageIconManager.stageIconList[i].avatarIcon))
                    {
                        stageIconManager.stageIconList[i].avatarIcon.spriteName = "Avatar_1";
                    }

                    stageIconManager.stageIconList[i].user_id = rivalList[j].user_id;
                    stageIconManager.stageIconList[i].user_name = rivalList[j].user_name;
                    stageIconManager.stageIconList[i].rivalObj.SetActive(true);
                    break;
                }
            }
        }
    }

}
