/*
 * Drives one cell of the bingo battle card. The cell holds BlockNum, plus BlockNum2 for Double
 * cells, and its state lives in the hole, check, free, clearBlock and bingoflag flags. Update
 * redraws every frame from those flags, the shared BattleModeManager.gameMode and the skill flags
 * on blockmanager.stageModeManager. OnClick changes the flags: a tap opens the cell as a hole when
 * its number is among the called numbers or a free skill is armed, and otherwise toggles a check
 * mark. Start must build the reusable tween tables before ReleaseTweenStart is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleBlock : MonoBehaviour
{
    /// <summary>
    /// Settings group that can be edited in the Inspector; its list fields start as empty lists
    /// rather than null.
    /// </summary>
    [Serializable]
    public class Attribute
    {
        public bool swapPossible = true;

        public bool releasePossible = true;

        public bool sameCheckFlag = true;

        public int specialCreateSameX = 100;

        public int specialCreateSameY = 100;

        public int releaseChangeType = -1;

        public List<string> spriteNames = new List<string>();

        public bool fallFlag = true;

        public Material explosionMaterial;

        public bool clearBlockFlag;

        public bool emptyFlag;

        public bool sideReleaseFlag;

        public bool lineXReleaseFlag;

        public bool lineYReleaseFlag;

        public bool sameColorReleaseFlag;

        public bool nineReleaseFlag;

        public bool specialCreateCross;

        public int autoCreateProbability;

        public string onSpriteName;

        public bool throughFlag;

        public bool autoRelease;

        public List<int> swapPossibleTypeList = new List<int>();

        public List<int> swapReleaseTypeCrossReleaseList = new List<int>();

        public List<int> swapReleaseTypeNineCrossReleaseList = new List<int>();

        public List<int> swapReleaseTypeNineBombList = new List<int>();

        public List<int> swapReleaseTypeSameColorList = new List<int>();

        public List<int> swapReleaseTypeSameColorLineReleaseList = new List<int>();

        public List<int> swapReleaseTypeDoubleSameColorReleaseList = new List<int>();

        public List<int> swapReleaseTypeAllReleaseList = new List<int>();

        public List<Material> particleMaterialList = new List<Material>();

        public List<Material> bonusParticleMaterialList = new List<Material>();

        public List<CallMethod> releaseTweenStartMethodList = new List<CallMethod>();

        public List<CallMethod> releaseFinishMethodList = new List<CallMethod>();
    }

    public enum Status
    {
        Wait,
        Swap,
        Fall
    }

    /// <summary>
    /// Move has no branch of its own in Update and is drawn like Normal.
    /// </summary>
    public enum BlockType
    {
        Normal,
        Double,
        Skill,
        Move
    }

    public static bool muteFlag = false;

    [HideInInspector]
    public int indexX;

    [HideInInspector]
    public int indexY;

    public int BlockNum;

    public int BlockNum2;

    public bool hole;

    public bool check;

    public bool free;

    public bool clearBlock;

    public bool bingoflag;

    public bool effect;

    /// <summary>
    /// Static, so every block writes the same copy; it holds the position last set on any block,
    /// with z lowered by 2.
    /// </summary>
    private static Vector3 pos;

    private Vector3 blockPosValue = new Vector3(0f, 0f, 0f);

    private Hashtable tweenSwapTable = new Hashtable();

    private Hashtable tweenScaletable = new Hashtable();

    private Hashtable tweenRotatetable = new Hashtable();

    public GameObject doubleobj;

    private int doubleholenum;

    public UISprite gimmickSprite;

    public UISprite num1;

    public UISprite num10;

    public UISprite num1_1;

    public UISprite num10_1;

    public UISprite num1_2;

    public UISprite num10_2;

    public UISprite skillsprite;

    public BattleBlockManager blockmanager;

    public BattleBlock.BlockType type;

    private bool clearMathAddFlag;

    [HideInInspector]
    public BattleBlock.Status status;

    [HideInInspector]
    public bool swapSuccess;

    [HideInInspector]
    public float swapTimer;

    [HideInInspector]
    public Block swapBlock;

    private float posMoveY;

    [HideInInspector]
    public bool releaseFlag;

    public TimeGauge timeGauge;

    [HideInInspector]
    public bool xReleaseFlag;

    public UISprite sprite;

    public UISprite platesprite;

    [HideInInspector]
    public int blockColor;

    public GameObject background;

    public ParticleSystem particle;

    public ParticleSystem bonusParticle;

    /// <summary>
    /// Setting the position moves the block's sprite, not the block's own transform.
    /// </summary>
    public Vector3 blockPos
    {
        get
        {
            return this.blockPosValue;
        }
        set
        {
            this.blockPosValue = value;
            this.sprite.transform.localPosition = this.blockPosValue;
            pos = this.blockPos;
            pos.z -= 2f;
        }
    }

    public float blockPosX
    {
        get
        {
            return this.blockPosValue.x;
        }
        set
        {
            this.blockPosValue.x = value;
            // Assigning through blockPos is what moves the sprite; writing the field alone would
            // not.
            this.blockPos = this.blockPosValue;
        }
    }

    public float blockPosY
    {
        get
        {
            return this.blockPosValue.y;
        }
        set
        {
            this.blockPosValue.y = value;
            this.blockPos = this.blockPosValue;
        }
    }

    public float blockPosZ
    {
        get
        {
            return this.blockPosValue.z;
        }
        set
        {
            this.blockPosValue.z = value;
            this.blockPos = this.blockPosValue;
        }
    }

    private void Start()
    {
        this.InitMove();
        this.InitRelease();
    }

    /// <summary>
    /// effect latches the refresh: the sprite, plate and digit colour are redrawn once and effect
    /// turns true. A later change of hole or check is drawn only after something sets effect back
    /// to false, as the check toggle in OnClick does.
    /// </summary>
    public void Update()
    {
        // Hole and checked cells share one look, a transparent plate and a particle burst; open
        // cells get an opaque plate and no particle.
        if (this.hole || this.check)
        {
            if (!this.effect)
            {
                this.platesprite.color = new Color(1f, 1f, 1f, 0f);
                // Sprite priority is clearBlock, then free, then plain; bingoflag picks the
                // coloured variant of the clear or plain sprite.
                if (this.clearBlock)
                {
                    if (!this.clearMathAddFlag)
                    {
                        this.clearMathAddFlag = true;
                    }
                    this.sprite.spriteName = (this.bingoflag ? "n_bingo_color_clear" : "n_hole_clear");
                }
                else if (this.free)
                {
                    this.sprite.spriteName = "n_bingo_free";
                }
                else
                {
                    this.sprite.spriteName = (this.bingoflag ? "n_bingo_color" : "n_hole");
                }
                this.num1.color = new Color(0f, 0f, 0f, 1f);
                this.num10.color = new Color(0f, 0f, 0f, 1f);
                this.effect = !this.effect;
                this.particle.Play();
            }
        }
        else if (!this.effect)
        {
            this.platesprite.color = new Color(1f, 1f, 1f, 1f);
            if (this.clearBlock)
            {
                if (!this.clearMathAddFlag)
                {
                    this.clearMathAddFlag = true;
                }
                this.sprite.spriteName = (this.bingoflag ? "n_bingo_color_clear" : "n_hole_clear");
            }
            else if (this.free)
            {
                this.sprite.spriteName = "n_bingo_free";
            }
            else
            {
                this.sprite.spriteName = (this.bingoflag ? "n_bingo_color" : "n_hole");
            }
            this.num1.color = new Color(0f, 0f, 0f, 1f);
            this.num10.color = new Color(0f, 0f, 0f, 1f);
            this.effect = !this.effect;
        }
        // Skill overlay: the free skill marks every cell that is not a hole; the search skill
        // marks cells whose number equals ballManager1.num, skipping holes and Skill cells.
        if (this.skillsprite != null)
        {
            if (this.blockmanager.stageModeManager.freeSkillFlag)
            {
                if (!this.skillsprite.gameObject.activeSelf && !this.hole)
                {
                    this.skillsprite.gameObject.SetActive(true);
                    this.skillsprite.spriteName = "skill_target";
                }
            }
            else if (this.blockmanager.stageModeManager.searchSkillFlag)
            {
                // The activeSelf test marks each cell once while the overlay stays shown, so
                // searchSkilCount drops by one for each newly marked cell.
                if (!this.skillsprite.gameObject.activeSelf && this.BlockNum == this.blockmanager.ballManager1.num && !this.hole && this.type != BattleBlock.BlockType.Skill)
                {
                    this.skillsprite.gameObject.SetActive(true);
                    this.skillsprite.spriteName = "skill_search";
                    this.blockmanager.stageModeManager.searchSkilCount--;
                }
            }
            else
            {
                // With neither skill armed, the overlay is hidden every frame.
                this.skillsprite.gameObject.SetActive(false);
            }
        }
        // The gimmick frame is shown for any type other than Normal unless the cell is a hole.
        this.gimmickSprite.gameObject.SetActive(this.type != BattleBlock.BlockType.Normal && !this.hole);
        // Double cells hide the single number and draw two: BlockNum at upper left and BlockNum2
        // at lower right.
        if (this.type == BattleBlock.BlockType.Double)
        {
            this.num1.gameObject.SetActive(false);
            this.num10.gameObject.SetActive(false);
            this.doubleobj.SetActive(this.type == BattleBlock.BlockType.Double && !this.hole);
            this.num1_1.spriteName = "n_num_" + this.BlockNum % 10;
            this.num10_1.spriteName = "n_num_" + this.BlockNum / 10;
            this.num1_2.spriteName = "n_num_" + this.BlockNum2 % 10;
            this.num10_2.spriteName = "n_num_" + this.BlockNum2 / 10;
            // Example: BlockNum 5 puts one digit at x -9; BlockNum2 12 puts 1 at x 3 and 2 at x
            // 15, both at y -12.
            if (this.BlockNum >= 10)
            {
                this.num1_1.transform.localPosition = new Vector3(-3f, 10f, -18f);
                this.num10_1.transform.localPosition = new Vector3(-15f, 10f, -18f);
                this.num10_1.enabled = true;
            }
            else
            {
                this.num1_1.transform.localPosition = new Vector3(-9f, 10f, -18f);
                this.num10_1.enabled = false;
            }
            if (this.BlockNum2 >= 10)
            {
                this.num1_2.transform.localPosition = new Vector3(15f, -12f, -18f);
                this.num10_2.transform.localPosition = new Vector3(3f, -12f, -18f);
                this.num10_2.enabled = true;
            }
            else
            {
                this.num1_2.transform.localPosition = new Vector3(9f, -12f, -18f);
                this.num10_2.enabled = false;
            }
            // In Stop mode the numbers and the cell sprite are hidden, the plate is fully opaque
            // and the skill overlay is transparent; otherwise they return, and a hole keeps its
            // plate transparent.
            if (BattleModeManager.gameMode == BattleModeManager.GameMode.Stop)
            {
                this.num1_1.gameObject.SetActive(false);
                this.num10_1.gameObject.SetActive(false);
                this.num1_2.gameObject.SetActive(false);
                this.num10_2.gameObject.SetActive(false);
                this.sprite.gameObject.SetActive(false);
                this.platesprite.alpha = 1f;
                this.skillsprite.alpha = 0f;
            }
            else
            {
                this.num1_1.gameObject.SetActive(true);
                this.num10_1.gameObject.SetActive(true);
                this.num1_2.gameObject.SetActive(true);
                this.num10_2.gameObject.SetActive(true);
                this.sprite.gameObject.SetActive(true);
                if (this.hole)
                {
                    this.platesprite.alpha = 0f;
                }
                this.skillsprite.alpha = 1f;
            }
        }
        else if (this.type == BattleBlock.BlockType.Skill)
        {
            // Skill cells only set the gimmick sprite; their numbers are not redrawn here.
            this.gimmickSprite.spriteName = "n_gimmick_2_1";
        }
        else
        {
            this.num10.spriteName = "n_num_" + this.BlockNum / 10;
            this.num1.spriteName = "n_num_" + this.BlockNum % 10;
            // One digit is centred with the tens sprite disabled; two digits sit at x -9 and 9, so
            // 23 shows 2 to the left of 3.
            if (this.BlockNum >= 10)
            {
                this.num1.transform.localPosition = new Vector3(9f, 0f, -18f);
                this.num10.transform.localPosition = new Vector3(-9f, 0f, -18f);
                this.num10.enabled = true;
            }
            else
            {
                this.num1.transform.localPosition = new Vector3(0f, 0f, -18f);
                this.num10.enabled = false;
            }
            if (BattleModeManager.gameMode == BattleModeManager.GameMode.Stop)
            {
                this.num1.gameObject.SetActive(false);
                this.num10.gameObject.SetActive(false);
                this.sprite.gameObject.SetActive(false);
                this.platesprite.alpha = 1f;
                this.skillsprite.alpha = 0f;
            }
            else
            {
                this.num1.gameObject.SetActive(true);
                this.num10.gameObject.SetActive(true);
                this.sprite.gameObject.SetActive(true);
                if (this.hole)
                {
                    this.platesprite.alpha = 0f;
                }
                this.skillsprite.alpha = 1f;
            }
        }
    }

    public void OnClick()
    {
        // Order matters: holes ignore taps, and a checked cell is unchecked before the game-mode
        // test, so checks can be cleared outside Redy mode.
        if (this.hole)
        {
            return;
        }
        if (this.check)
        {
            this.effect = false;
            this.check = !this.check;
            return;
        }
        if (BattleModeManager.gameMode != BattleModeManager.GameMode.Redy)
        {
            return;
        }
        // An armed free skill opens any cell, whatever its number. It then adds GetSkill's amount
        // to the gauge, calls Push and disarms itself; no point is added on this path.
        if (this.blockmanager.stageModeManager.freeSkillFlag)
        {
            this.hole = true;
            if (!SaveData.instance.data.muteFlag)
            {
                this.blockmanager.hole.Play();
            }
            this.skillsprite.gameObject.SetActive(false);
            this.blockmanager.stageModeManager.SkillGaugeAdd(this.blockmanager.GetSkill());
            this.blockmanager.Push();
            this.blockmanager.stageModeManager.freeSkillFlag = false;
            // The search skill is switched off once searchSkilCount has reached zero or below.
            if (this.blockmanager.stageModeManager.searchSkilCount <= 0)
            {
                this.blockmanager.stageModeManager.searchSkillFlag = false;
            }
            return;
        }
        // Compares only BlockNum with the first pushNum entries of ary2; the BlockNum2 of a Double
        // cell is not checked.
        for (int i = 0; i < this.blockmanager.pushNum; i++)
        {
            if (this.blockmanager.ary2[i] == this.BlockNum)
            {
                this.hole = true;
                if (!SaveData.instance.data.muteFlag)
                {
                    this.blockmanager.hole.Play();
                }
                this.skillsprite.gameObject.SetActive(false);
                // A matching tap scores one point and adds 0.1 to the skill gauge.
                this.blockmanager.stageModeManager.point++;
                this.blockmanager.stageModeManager.SkillGaugeAdd(0.1f);
                if (this.blockmanager.stageModeManager.searchSkilCount <= 0)
                {
                    this.blockmanager.stageModeManager.searchSkillFlag = false;
                }
                // Stats are saved only for card 1: one open is counted, plus countTimerList[j] for
                // every j whose countNumList entry equals this number, so a number listed twice
                // adds twice.
                if (this.blockmanager.selectBingoCardNum == 1)
                {
                    SaveData.instance.data.my_BattleOpenCountNum++;
                    for (int j = 0; j < this.blockmanager.countNumList.Count; j++)
                    {
                        if (this.blockmanager.countNumList[j] == this.BlockNum)
                        {
                            SaveData.instance.data.my_BattleCountTime += this.blockmanager.countTimerList[j];
                        }
                    }
                }
                return;
            }
        }
        // No match: check is false at this point, so this marks the cell and clears effect so that
        // Update redraws it.
        this.effect = false;
        this.check = !this.check;
    }

    private void InitMove()
    {
        // Swap tween template; its oncomplete sends SwapFinish to this block's GameObject.
        this.tweenSwapTable.Add("x", 0);
        this.tweenSwapTable.Add("y", 0);
        this.tweenSwapTable.Add("islocal", true);
        this.tweenSwapTable.Add("easetype", iTween.EaseType.easeInOutCubic);
        this.tweenSwapTable.Add("oncomplete", "SwapFinish");
        this.tweenSwapTable.Add("oncompletetarget", base.gameObject);
    }

    private void InitRelease()
    {
        // Release template: shrinks the sprite to half scale, and completion sends ReleaseTweenEnd
        // to this GameObject.
        this.tweenScaletable.Add("x", 0.5f);
        this.tweenScaletable.Add("y", 0.5f);
        this.tweenScaletable.Add("islocal", true);
        this.tweenScaletable.Add("easetype", iTween.EaseType.easeInOutCubic);
        this.tweenScaletable.Add("oncomplete", "ReleaseTweenEnd");
        this.tweenScaletable.Add("oncompletetarget", base.gameObject);
        // Random.Range with ints excludes the maximum, so the angle runs from -180 to 179 degrees.
        this.tweenRotatetable.Add("z", UnityEngine.Random.Range(-180, 180));
        this.tweenRotatetable.Add("easetype", iTween.EaseType.easeInOutCubic);
        this.tweenRotatetable.Add("islocal", true);
    }

    public void ReleaseTweenStart()
    {
        // releaseFlag lets the release animation start only once until the flag is cleared.
        if (this.releaseFlag)
        {
            return;
        }
        this.releaseFlag = true;
        // With no time key, iTween uses its default duration.
        this.tweenScaletable.Remove("time");
        iTween.ScaleTo(this.sprite.gameObject, this.tweenScaletable);
        // Hashtable.Add throws on an existing key, so z is removed before a fresh random angle is
        // added for each release.
        this.tweenRotatetable.Remove("z");
        this.tweenRotatetable.Remove("time");
        this.tweenRotatetable.Add("z", UnityEngine.Random.Range(-180, 180));
        iTween.RotateTo(this.sprite.gameObject, this.tweenRotatetable);
    }

    public void ClearBlockTweenStart()
    {
        // New tables are built on each call; the scale tween runs 0.6 s, while the move sends the
        // sprite to (-300, 300, -100) over 1 s and then calls ClearBlockTweenEnd.
        Hashtable hashtable = new Hashtable();
        hashtable.Add("time", 0.6f);
        hashtable.Add("islocal", true);
        hashtable.Add("easetype", iTween.EaseType.linear);
        hashtable.Add("oncompletetarget", base.gameObject);
        iTween.ScaleTo(this.sprite.gameObject, hashtable);
        hashtable = new Hashtable();
        hashtable.Add("x", -300);
        hashtable.Add("y", 300);
        hashtable.Add("z", -100);
        hashtable.Add("time", 1f);
        hashtable.Add("islocal", true);
        hashtable.Add("easetype", iTween.EaseType.easeInBack);
        hashtable.Add("oncomplete", "ClearBlockTweenEnd");
        hashtable.Add("oncompletetarget", base.gameObject);
        iTween.MoveTo(this.sprite.gameObject, hashtable);
    }

    public void ChangeBlockColor(int color)
    {
        // Only stores the colour index; nothing here redraws the block.
        this.blockColor = color;
    }
}
