/*
 * Drives one cell of a bingo-style card. Unity calls Update every frame to redraw the cell's
 * number sprites, its punched state and the animation of its gimmick type. OnClick decides whether
 * a tap punches the cell against the numbers already called in blockmanager.ary2, or counts as a
 * miss. The gimmick types share a few timers and flags (closeTimer, closeflag, animeTimer,
 * animeNum), and each type reads them differently; turnNum and openflagturn are static, so every
 * block shares them. Move-type blocks swap grid slots with a random other block through iTween,
 * which updates both blockmanager.blocks and each block's indices. Start builds the reusable tween
 * hashtables that ReleaseTweenStart relies on, and it resets the shared turn counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One card cell. blockmanager owns the grid of cells, and its stageModeManager holds the round
/// counters and skill flags that this class reads and changes.
/// </summary>
public class ChallengeBlock : MonoBehaviour
{
    /// <summary>
    /// Gimmick kinds. Update and OnClick branch on these values, and a Glass block turns into
    /// Normal when its life runs out.
    /// </summary>
    public enum BlockType
    {
        Normal = 0, Double, Skill, Move, Glass, Close, Vertical, Unbreakable, Roll, Turn, Bomb, Revers, Bee, Memory, Worm, AllShuffle, TimeShutter, TurnShutter
    }

    /// <summary>
    /// Column of this block's slot in blockmanager.blocks, which is indexed as blocks[indexY,
    /// indexX]; MoveBlock swaps it with the other block's value.
    /// </summary>
    public int indexX;
    public int indexY;
    public int BlockNum;
    /// <summary>
    /// Second number, used only by Double blocks, which need both BlockNum and BlockNum2 punched
    /// before hole is set.
    /// </summary>
    public int BlockNum2;
    /// <summary>
    /// Set once the cell is punched; Update then runs its hole branch a single time, guarded by
    /// effect.
    /// </summary>
    public bool hole;
    public bool free;
    public bool clearBlock;
    public bool bingoflag;
    /// <summary>
    /// Set after the hole visuals are applied, so they are not redone every frame; Init clears it.
    /// </summary>
    public bool effect;
    /// <summary>
    /// Static, so it holds the position last set through blockPos by any block, moved 2 units back
    /// in z.
    /// </summary>
    private static Vector3 pos;
    public GameObject doubleobj;
    /// <summary>
    /// Records which number of a Double block is punched: 0 for neither, 1 for BlockNum, 2 for
    /// BlockNum2. The second punch sets hole.
    /// </summary>
    public int doubleholenum;
    public UISprite gimmickSprite;
    public UISprite num1;
    public UISprite num10;
    public UISprite num1_1;
    public UISprite num10_1;
    public UISprite num1_2;
    public UISprite num10_2;
    public UISprite skillsprite;
    public UISprite turnSprite;
    public GameObject ballTarget;
    public ParticleSystem ballParticle;
    public ChallengeBlockManager blockmanager;
    public BlockType type = BlockType.Normal;
    /// <summary>
    /// Taps left before a Glass block breaks. Each tap lowers it by one, and at zero the block
    /// becomes Normal.
    /// </summary>
    public int glassLife = 5;
    public ParticleSystem glassParticle;
    /// <summary>
    /// Seconds counted toward the next phase change of Close, Memory, Bee and TimeShutter blocks.
    /// It only advances while the game mode is not Stop.
    /// </summary>
    private float closeTimer;
    /// <summary>
    /// Phase flag shared by the timed gimmicks; what it means for each type is laid out in the
    /// Update branches.
    /// </summary>
    private bool closeflag;
    public GameObject verticalObj;
    private float animeTimer;
    /// <summary>
    /// Bee animation frame index from 0 to 5, or TimeShutter step from 0 to 4.
    /// </summary>
    private int animeNum;
    /// <summary>
    /// True while a Bee sprite is flying toward ballTarget; it keeps the sprite visible and opaque
    /// even after the cell is punched.
    /// </summary>
    private bool animeflag;
    /// <summary>
    /// Static direction of the shared turn counter: true while turnNum counts up.
    /// </summary>
    private static bool openflagturn = true;
    /// <summary>
    /// Static TurnShutter stage shared by all blocks; each block's Start resets it to 0.
    /// </summary>
    private static int turnNum;
    /// <summary>
    /// When true, the search skill still marks this block but does not spend searchSkilCount.
    /// </summary>
    public bool subCardFlag;
    /// <summary>
    /// Makes sure this block adds to clearMath only once.
    /// </summary>
    private bool clearMathAddFlag;
    public ParticleSystem particle;
    public ParticleSystem bonusParticle;

    /// <summary>
    /// Resets the shared turn state and builds the tween tables. Close, Memory and Bee gimmick
    /// sprites start fully transparent, so their fade cycles begin hidden.
    /// </summary>
    void Start()
    {
        turnNum = 0;
        openflagturn = true;
        InitMove();
        InitRelease();
        if (type == BlockType.Close)
        {
            gimmickSprite.spriteName = "n_gimmick_6";
            gimmickSprite.alpha = 0;
        }
        else if (type == BlockType.Memory)
        {
            gimmickSprite.spriteName = "n_gimmick_12";
            gimmickSprite.alpha = 0;
        }
        else if (type == BlockType.Bee)
        {
            gimmickSprite.alpha = 0;
        }
    }

    void Update()
    {
        // The hole visuals are applied on the first frame after hole is set. Flipping effect at
        // the end stops them from repeating, and clearMathAddFlag keeps clearMath from being
        // counted twice.
        if (hole)
        {
            if (!effect)
            {
                doubleobj.SetActive(false);
                platesprite.color = new Color(1, 1, 1, 0);
                if (clearBlock)
                {
                    if (!clearMathAddFlag)
                    {
                        blockmanager.stageModeManager.clearMath++;
                        clearMathAddFlag = true;
                    }
                    sprite.spriteName = bingoflag ? "n_bingo_color_clear" : "n_hole_clear";
                    // When the stage manager reports the clear goal met, the game mode moves to
                    // Next.
                    if (blockmanager.stageModeManager.CheckClear())
                    {
                        ChallengeModeManager.gameMode = ChallengeModeManager.GameMode.Next;
                    }
                }
                else if (free)
                {
                    sprite.spriteName = "n_bingo_free";
                }
                else
                {
                    sprite.spriteName = bingoflag ? "n_bingo_color" : "n_hole";
                }
                num1.color = new Color(1, 1, 1, 0);
                num10.color = new Color(1, 1, 1, 0);
                effect = !effect;
                particle.Play();
            }
        }
        else
        {
            // Close and Memory fade their numbers through alpha, so only the color is reset and
            // the current alpha is kept. Every other type gets opaque black digits.
            bool keepAlpha = type == BlockType.Close || type == BlockType.Memory;
            num1.color = keepAlpha ? new Color(0, 0, 0, num1.alpha) : Color.black;
            num10.color = keepAlpha ? new Color(0, 0, 0, num10.alpha) : Color.black;
            sprite.spriteName = "n_bingo_card";
        }
        // Skill markers work as follows. The free skill shows a target on every unpunched cell.
        // The search skill marks unpunched non-Skill cells whose number equals the current ball.
        // With neither skill active, the marker is hidden.
        if (skillsprite != null)
        {
            if (blockmanager.stageModeManager.freeSkillFlag)
            {
                if (!skillsprite.gameObject.activeSelf && !hole)
                {
                    skillsprite.gameObject.SetActive(true);
                    skillsprite.spriteName = "skill_target";
                }
            }
            else if (blockmanager.stageModeManager.searchSkillFlag)
            {
                if (!skillsprite.gameObject.activeSelf && BlockNum == blockmanager.ballManager1.num && !hole && type != BlockType.Skill)
                {
                    skillsprite.gameObject.SetActive(true);
                    skillsprite.spriteName = "skill_search";
                    // The activeSelf check makes the count drop once per marker shown, not once
                    // per frame.
                    if (!subCardFlag)
                    {
                        blockmanager.stageModeManager.searchSkilCount--;
                    }
                }
            }
            else
            {
                skillsprite.gameObject.SetActive(false);
            }
        }
        // && binds tighter than ||, so a Move block's gimmick sprite is always active. Other types
        // not in the list show it only while unpunched, or while a Bee is flying (animeflag).
        gimmickSprite.gameObject.SetActive(type != BlockType.Normal
            && type != BlockType.Vertical
            && type != BlockType.Turn
            && type != BlockType.Bomb
            && type != BlockType.Revers
            && type != BlockType.AllShuffle
            && type != BlockType.Worm
            && (!hole || animeflag)
            || type == BlockType.Move);
        // Double blocks hide the single-number sprites and draw two numbers from their tens and
        // units digits. For BlockNum 23, num10_1 gets n_num_2 and num1_1 gets n_num_3.
        if (type == BlockType.Double)
        {
            num1.gameObject.SetActive(false);
            num10.gameObject.SetActive(false);
            doubleobj.SetActive(type == BlockType.Double && !hole);
            num1_1.spriteName = "n_num_" + BlockNum % 10;
            num10_1.spriteName = "n_num_" + BlockNum / 10;
            num1_2.spriteName = "n_num_" + BlockNum2 % 10;
            num10_2.spriteName = "n_num_" + BlockNum2 / 10;
            // With two digits, the units sprite shifts right and the tens sprite is shown; with
            // one digit, the units sprite is centred and the tens sprite is hidden.
            if (BlockNum >= 10)
            {
                num1_1.transform.localPosition = new Vector3(-3, 10, -18);
                num10_1.transform.localPosition = new Vector3(-15, 10, -18);
                num10_1.enabled = true;
            }
            else
            {
                num1_1.transform.localPosition = new Vector3(-9, 10, -18);
                num10_1.enabled = false;
            }
            if (BlockNum2 >= 10)
            {
                num1_2.transform.localPosition = new Vector3(15, -12, -18);
                num10_2.transform.localPosition = new Vector3(3, -12, -18);
                num10_2.enabled = true;
            }
            else
            {
                num1_2.transform.localPosition = new Vector3(9, -12, -18);
                num10_2.enabled = false;
            }
            // While the game mode is Stop, the numbers and the cell sprite are hidden and the
            // plate is shown opaque. Otherwise they come back, with the plate made clear on
            // punched cells.
            if (ChallengeModeManager.gameMode == ChallengeModeManager.GameMode.Stop)
            {
                num1_1.gameObject.SetActive(false);
                num10_1.gameObject.SetActive(false);
                num1_2.gameObject.SetActive(false);
                num10_2.gameObject.SetActive(false);
                sprite.gameObject.SetActive(false);
                platesprite.alpha = 1;
                skillsprite.alpha = 0;
            }
            else
            {
                num1_1.gameObject.SetActive(true);
                num10_1.gameObject.SetActive(true);
                num1_2.gameObject.SetActive(true);
                num10_2.gameObject.SetActive(true);
                sprite.gameObject.SetActive(true);
                if (hole)
                {
                    platesprite.alpha = 0;
                }
                skillsprite.alpha = 1;
            }

        }
        else if (type == BlockType.Skill)
        {
            gimmickSprite.spriteName = "n_gimmick_2_1";
        }
        else if (type == BlockType.Unbreakable)
        {
            gimmickSprite.spriteName = "n_gimmick_4";
        }
        else if (type == BlockType.Glass)
        {
            // Crack stages: life of 5 or more shows stage 1, 4 shows stage 2, 3 shows stage 3, and
            // 1 or 2 shows stage 4. At 0, OnClick has already turned the block into Normal.
            if (glassLife >= 5)
            {
                gimmickSprite.spriteName = "n_gimmick_7_1";
            }
            else if (glassLife >= 4)
            {
                gimmickSprite.spriteName = "n_gimmick_7_2";
            }
            else if (glassLife >= 3)
            {
                gimmickSprite.spriteName = "n_gimmick_7_3";
            }
            else if (glassLife >= 1)
            {
                gimmickSprite.spriteName = "n_gimmick_7_4";
            }
        }
        else
        {
            // A single number built from tens and units digits. 7 shows only n_num_7 centred; 15
            // shows n_num_1 on the left and n_num_5 on the right.
            num10.spriteName = "n_num_" + BlockNum / 10;
            num1.spriteName = "n_num_" + BlockNum % 10;
            if (BlockNum >= 10)
            {
                num1.transform.localPosition = new Vector3(9, 0, -18);
                num10.transform.localPosition = new Vector3(-9, 0, -18);
                num10.enabled = true;
            }
            else
            {
                num1.transform.localPosition = new Vector3(0, 0, -18);
                num10.enabled = false;
            }
            if (type == BlockType.Move)
            {
                // An unpunched Move block's sprite shows the remaining moveCount.
                if (!hole)
                {
                    gimmickSprite.spriteName = "n_gimmick_3_3_" + moveCount;
                }
                else
                {
                    gimmickSprite.spriteName = "n_gimmick_3_2";
                }
            }
            else if (type == BlockType.Close)
            {
                // Close cycle. With closeflag true, the timer waits 3.5 s, then the cover fades in
                // over about a second while the numbers fade out, and the flag clears. With
                // closeflag false, the reverse happens. The cover starts at alpha 0, so the first
                // false phase ends at once after 3.5 s, and the first cover appears after about 7
                // s.
                if (!hole)
                {
                    gimmickSprite.spriteName = "n_gimmick_12";
                    if (closeflag)
                    {
                        if (ChallengeModeManager.gameMode != ChallengeModeManager.GameMode.Stop)
                        {
                            closeTimer += Time.deltaTime;
                        }
                        if (closeTimer > 3.5f)
                        {
                            gimmickSprite.alpha += Time.deltaTime;
                            num1.alpha -= Time.deltaTime;
                            num10.alpha -= Time.deltaTime;
                            if (gimmickSprite.alpha >= 1)
                            {
                                closeflag = !closeflag;
                                closeTimer = 0;
                            }
                        }
                    }
                    else
                    {
                        if (ChallengeModeManager.gameMode != ChallengeModeManager.GameMode.Stop)
                        {
                            closeTimer += Time.deltaTime;
                        }
                        if (closeTimer > 3.5f)
                        {
                            gimmickSprite.alpha -= Time.deltaTime;
                            num1.alpha += Time.deltaTime;
                            num10.alpha += Time.deltaTime;
                            if (gimmickSprite.alpha <= 0)
                            {
                                closeflag = !closeflag;
                                closeTimer = 0;
                            }
                        }
                    }
                }
            }
            else if (type == BlockType.Turn)
            {
                // Turn blocks rotate verticalObj by one degree about z every frame, so the spin
                // speed follows the frame rate.
                verticalObj.transform.eulerAngles += Vector3.back;
            }
            else if (type == BlockType.Memory)
            {
                // Memory covers its numbers once, 10 s after the start. This branch runs only
                // while closeflag is false, so after the fade-in completes, the cover stays.
                if (!closeflag)
                {
                    if (ChallengeModeManager.gameMode != ChallengeModeManager.GameMode.Stop)
                    {
                        closeTimer += Time.deltaTime;
                    }
                    if (closeTimer > 10f)
                    {
                        gimmickSprite.alpha += Time.deltaTime;
                        num1.alpha -= Time.deltaTime;
                        num10.alpha -= Time.deltaTime;
                        if (gimmickSprite.alpha >= 1)
                        {
                            closeflag = !closeflag;
                            closeTimer = 0;
                        }
                    }
                }
            }
            else if (type == BlockType.Bee)
            {
                // Bee cycle uses the same timing as Close. While closeflag is false, the sprite
                // cycles through six frames every 0.2 s and fades out after 3.5 s. While it is
                // true, the sprite waits 3.5 s and fades back in. OnClick launches the bee only in
                // the false phase.
                if (!hole)
                {
                    if (closeflag)
                    {
                        if (ChallengeModeManager.gameMode != ChallengeModeManager.GameMode.Stop)
                        {
                            closeTimer += Time.deltaTime;
                        }
                        if (closeTimer > 3.5f)
                        {
                            gimmickSprite.alpha += Time.deltaTime;
                            if (gimmickSprite.alpha >= 1)
                            {
                                closeflag = !closeflag;
                                closeTimer = 0;
                            }
                        }
                    }
                    else
                    {
                        if (ChallengeModeManager.gameMode != ChallengeModeManager.GameMode.Stop)
                        {
                            closeTimer += Time.deltaTime;
                            animeTimer += Time.deltaTime;
                        }
                        if (animeTimer >= 0.2f)
                        {
                            animeTimer = 0;
                            animeNum++;
                            if (animeNum >= 6)
                            {
                                animeNum = 0;
                            }
                            // animeNum runs from 0 to 5, giving frame names that end in 1 to 6.
                            gimmickSprite.spriteName = "n_gimmick_11_anime_" + (animeNum + 1);
                        }
                        if (closeTimer > 3.5f)
                        {
                            gimmickSprite.alpha -= Time.deltaTime;
                            if (gimmickSprite.alpha <= 0)
                            {
                                closeflag = !closeflag;
                                closeTimer = 0;
                            }
                        }
                    }
                }
                // During the flight, the sprite is forced opaque and keeps animating, even on a
                // punched cell.
                if (animeflag)
                {
                    animeTimer += Time.deltaTime;
                    gimmickSprite.alpha = 1;
                    if (animeTimer >= 0.2f)
                    {
                        animeTimer = 0;
                        animeNum++;
                        if (animeNum >= 6)
                        {
                            animeNum = 0;
                        }
                        gimmickSprite.spriteName = "n_gimmick_11_anime_" + (animeNum + 1);
                    }
                }
            }
            else if (type == BlockType.Worm)
            {
                // Worm blocks use a separate digit sprite set, which overrides the names assigned
                // above.
                num10.spriteName = "w_num_" + BlockNum / 10;
                num1.spriteName = "w_num_" + BlockNum % 10;
            }
            else if (type == BlockType.TimeShutter)
            {
                // TimeShutter cycle. The shutter stays open (closeflag false) for 5 s, then
                // animeNum steps up every 0.08 s from 0 to 4, and the shutter counts as closed.
                // After another 5 s it steps back down to 0 and reopens. OnClick ignores taps
                // while it is closed.
                if (!hole)
                {
                    if (closeflag)
                    {
                        if (ChallengeModeManager.gameMode != ChallengeModeManager.GameMode.Stop)
                        {
                            closeTimer += Time.deltaTime;
                        }
                        if (closeTimer > 5f)
                        {
                            animeTimer += Time.deltaTime;
                            if (animeTimer >= 0.08f)
                            {
                                animeNum--;
                                animeTimer = 0f;
                                if (animeNum <= 0)
                                {
                                    closeTimer = 0;
                                    closeflag = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (ChallengeModeManager.gameMode != ChallengeModeManager.GameMode.Stop)
                        {
                            closeTimer += Time.deltaTime;
                        }
                        if (closeTimer > 5f)
                        {
                            animeTimer += Time.deltaTime;
                            if (animeTimer >= 0.08f)
                            {
                                animeNum++;
                                animeTimer = 0f;
                                if (animeNum >= 4)
                                {
                                    closeTimer = 0;
                                    closeflag = true;
                                }
                            }
                        }
                    }
                    gimmickSprite.spriteName = "n_gimmick_14_" + animeNum;
                }
            }
            else if (type == BlockType.TurnShutter)
            {
                // The TurnShutter frame follows the shared turnNum, clamped to frames 0 to 4:
                // turnNum 5 shows frame 4, and -1 shows frame 0.
                if (!hole)
                {
                    if (turnNum > 4)
                    {
                        gimmickSprite.enabled = true;
                        gimmickSprite.spriteName = "n_gimmick_15_4";
                    }
                    else
                    {
                        gimmickSprite.enabled = true;
                        if (turnNum < 0)
                        {
                            gimmickSprite.spriteName = "n_gimmick_15_0";
                        }
                        else
                        {
                            gimmickSprite.spriteName = "n_gimmick_15_" + turnNum;
                        }
                    }
                }
            }
            // Same Stop handling as for Double blocks, except the gimmick sprite is also hidden;
            // the activity rule above turns it back on once the mode leaves Stop.
            if (ChallengeModeManager.gameMode == ChallengeModeManager.GameMode.Stop)
            {
                num1.gameObject.SetActive(false);
                num10.gameObject.SetActive(false);
                sprite.gameObject.SetActive(false);
                gimmickSprite.gameObject.SetActive(false);
                platesprite.alpha = 1;
                skillsprite.alpha = 0;
            }
            else
            {
                num1.gameObject.SetActive(true);
                num10.gameObject.SetActive(true);
                sprite.gameObject.SetActive(true);
                if (hole)
                {
                    platesprite.alpha = 0;
                }
                skillsprite.alpha = 1;
            }
        }
    }

    public void OnClick()
    {
        // Taps count only on unpunched cells in Ready mode. Unbreakable cells, a TurnShutter at
        // stage 4 or 5, and a closed TimeShutter ignore a tap without counting a miss.
        if (hole)
        {
            return;
        }
        if (ChallengeModeManager.gameMode != ChallengeModeManager.GameMode.Ready)
        {
            return;
        }
        if (type == BlockType.Unbreakable)
        {
            return;
        }
        if (type == BlockType.TurnShutter && turnNum >= 4)
        {
            return;
        }
        if (type == BlockType.TimeShutter && closeflag)
        {
            return;
        }
        // The free skill punches this cell whatever its number, spends the skill and checks bingo
        // at this cell. It runs before the Bomb and Glass handling, so it punches those cells too.
        if (blockmanager.stageModeManager.freeSkillFlag)
        {
            hole = true;
            if (!SaveData.instance.data.muteFlag)
            {
                blockmanager.hole.Play();
            }
            skillsprite.gameObject.SetActive(false);
            blockmanager.Push();
            blockmanager.stageModeManager.freeSkillFlag = false;
            blockmanager.CheckBingo(indexY, indexX);
            if (blockmanager.stageModeManager.searchSkilCount <= 0)
            {
                blockmanager.stageModeManager.searchSkillFlag = false;
            }
            return;
        }
        // Bomb and Glass taps end here, without matching numbers or counting a miss.
        if (type == BlockType.Bomb)
        {
            blockmanager.BombAnimation();
            return;
        }
        if (type == BlockType.Glass)
        {
            // The sound follows the remaining life: 4, then 3, then 2 and 1. At 0 or below the
            // glass shatters and the block becomes Normal, so the next tap is matched as a plain
            // number.
            glassLife--;
            if (glassLife == 4)
            {
                MainManager.instance.PlaySound(MainManager.SoundType.Glass1);
            }
            else if (glassLife == 3)
            {
                MainManager.instance.PlaySound(MainManager.SoundType.Glass2);
            }
            else if (glassLife == 2 || glassLife == 1)
            {
                MainManager.instance.PlaySound(MainManager.SoundType.Glass3);
            }
            else if (glassLife <= 0)
            {
                MainManager.instance.PlaySound(MainManager.SoundType.Glass4);
                glassParticle.Play();
                type = BlockType.Normal;
            }
            return;
        }
        // A Bee tap in the open phase sends the sprite to ballTarget, and Stay and MinusBall
        // follow as tween callbacks. The tap still falls through to the number check below, as an
        // AllShuffle tap does.
        if (type == BlockType.Bee)
        {
            if (!closeflag && !animeflag)
            {
                animeflag = true;
                gimmickSprite.depth = 10;
                iTween.MoveTo(gimmickSprite.gameObject, iTween.Hash("x", ballTarget.transform.position.x, "y", ballTarget.transform.position.y, "time", 1.0f,
                    "easeType", iTween.EaseType.linear,
                    "oncomplete", "Stay", "oncompletetarget", gameObject));
            }
        }
        else if (type == BlockType.AllShuffle)
        {
            blockmanager.AllShuffle();
        }
        // Compares this cell against each of the first pushNum called numbers in ary2. The first
        // match punches the cell and returns; no match at all ends in Miss.
        for (int i = 0; i < blockmanager.pushNum; i++)
        {
            // Double cells take two taps, and each number can be punched once. Tracing 12/34 with
            // both called: the first tap matches 12, and doubleholenum goes from 0 to 1. The next
            // tap skips 12 because doubleholenum is 1, matches 34 and sets hole.
            if (type == BlockType.Double)
            {
                if (blockmanager.ary2[i] == this.BlockNum && doubleholenum != 1)
                {
                    if (!SaveData.instance.data.muteFlag)
                    {
                        blockmanager.hole.Play();
                    }
                    skillsprite.gameObject.SetActive(false);
                    // Push is called only when the punched number equals the current ball's
                    // number.
                    if (BlockNum == blockmanager.ballManager1.num)
                    {
                        blockmanager.Push();
                    }
                    if (blockmanager.stageModeManager.searchSkilCount <= 0)
                    {
                        blockmanager.stageModeManager.searchSkillFlag = false;
                    }
                    if (doubleholenum == 2)
                    {
                        hole = true;
                    }
                    blockmanager.CheckBingo(indexY, indexX);
                    // doubleholenum is written after CheckBingo, so CheckBingo sees the value from
                    // before this tap.
                    doubleholenum = 1;
                    gimmickSprite.spriteName = "n_gimmick_1_2";
                    return;
                }
                else if (blockmanager.ary2[i] == this.BlockNum2 && doubleholenum != 2)
                {
                    if (!SaveData.instance.data.muteFlag)
                    {
                        blockmanager.hole.Play();
                    }
                    skillsprite.gameObject.SetActive(false);
                    if (BlockNum2 == blockmanager.ballManager1.num)
                    {
                        blockmanager.Push();
                    }
                    if (blockmanager.stageModeManager.searchSkilCount <= 0)
                    {
                        blockmanager.stageModeManager.searchSkillFlag = false;
                    }
                    if (doubleholenum == 1)
                    {
                        hole = true;
                    }
                    blockmanager.CheckBingo(indexY, indexX);
                    doubleholenum = 2;
                    gimmickSprite.spriteName = "n_gimmick_1_3";
                    return;
                }
            }
            else if (type != BlockType.Skill && blockmanager.ary2[i] == this.BlockNum)
            {
                // Skill cells are excluded by the condition above, so tapping one without the free
                // skill ends in Miss.
                hole = true;
                if (!SaveData.instance.data.muteFlag)
                {
                    blockmanager.hole.Play();
                }
                skillsprite.gameObject.SetActive(false);
                if (BlockNum == blockmanager.ballManager1.num)
                {
                    blockmanager.Push();
                }
                blockmanager.CheckBingo(indexY, indexX);
                if (blockmanager.stageModeManager.searchSkilCount <= 0)
                {
                    blockmanager.stageModeManager.searchSkillFlag = false;
                }
                return;
            }
        }
        // Reached when no called number matched, including Bee and AllShuffle taps whose number
        // was not called.
        blockmanager.stageModeManager.Miss();
    }

    /// <summary>
    /// Second leg of the Bee flight: another one-second tween to ballTarget's position at this
    /// moment, followed by MinusBall.
    /// </summary>
    public void Stay()
    {
        iTween.MoveTo(gimmickSprite.gameObject, iTween.Hash("x", ballTarget.transform.position.x, "y", ballTarget.transform.position.y, "time", 1.0f,
            "easeType", iTween.EaseType.linear,
            "oncomplete", "MinusBall", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// End of the Bee flight. Decrements stageModeManager.zanki, plays the ball effect and snaps
    /// the sprite back onto the cell. Clearing animeflag lets Update hide the sprite again on a
    /// punched cell.
    /// </summary>
    public void MinusBall()
    {
        animeflag = false;
        ballParticle.Play();
        blockmanager.stageModeManager.zanki--;
        gimmickSprite.transform.localPosition = Vector3.zero;
    }

    private Vector3 blockPosValue = Vector3.zero;
    /// <summary>
    /// Setting the position moves only the sprite child, not this GameObject. It also records the
    /// value in the shared static pos, 2 units back in z.
    /// </summary>
    public Vector3 blockPos
    {
        get { return blockPosValue; }
        set
        {
            blockPosValue = value;
            sprite.transform.localPosition = blockPosValue;
            pos = blockPos;
            pos.z -= 2;
        }
    }
    /// <summary>
    /// Each axis setter writes one component and goes through blockPos, so the sprite stays in
    /// sync.
    /// </summary>
    public float blockPosX
    {
        get { return blockPosValue.x; }
        set
        {
            blockPosValue.x = value;
            blockPos = blockPosValue;
        }
    }
    public float blockPosY
    {
        get { return blockPosValue.y; }
        set
        {
            blockPosValue.y = value;
            blockPos = blockPosValue;
        }
    }
    public float blockPosZ
    {
        get { return blockPosValue.z; }
        set
        {
            blockPosValue.z = value;
            blockPos = blockPosValue;
        }
    }

    public enum Status
    {
        Wait = 0, Swap, Fall
    }
    [HideInInspector]
    public Status status;
    [HideInInspector]
    public bool swapSuccess;
    [HideInInspector]
    public float swapTimer = 0f;
    [HideInInspector]
    public Block swapBlock;
    private Hashtable tweenSwapTable = new Hashtable();

    private float posMoveY = 0;

    [HideInInspector]
    public bool releaseFlag = false;
    private Hashtable tweenScaletable = new Hashtable();
    private Hashtable tweenRotatetable = new Hashtable();
    public TimeGauge timeGauge;
    [HideInInspector]
    public bool xReleaseFlag = false;
    public static bool muteFlag;


    void InitMove()
    {
        // Hashtable.Add throws on a key that already exists, so InitMove and InitRelease must run
        // only once per instance, as Start does.
        tweenSwapTable.Add("x", 0);
        tweenSwapTable.Add("y", 0);
        tweenSwapTable.Add("islocal", true);
        tweenSwapTable.Add("easetype", iTween.EaseType.easeInOutCubic);
        tweenSwapTable.Add("oncomplete", "SwapFinish");
        tweenSwapTable.Add("oncompletetarget", gameObject);
    }

    void InitRelease()
    {
        tweenScaletable.Add("x", 0.5f);
        tweenScaletable.Add("y", 0.5f);
        tweenScaletable.Add("islocal", true);
        tweenScaletable.Add("easetype", iTween.EaseType.easeInOutCubic);
        tweenScaletable.Add("oncomplete", "ReleaseTweenEnd");
        tweenScaletable.Add("oncompletetarget", gameObject);
        // The rotation angle drawn here is replaced on every ReleaseTweenStart call.
        tweenRotatetable.Add("z", UnityEngine.Random.Range(-180, 180));
        tweenRotatetable.Add("easetype", iTween.EaseType.easeInOutCubic);
        tweenRotatetable.Add("islocal", true);
    }
    public void ReleaseTweenStart()
    {
        // One-shot through releaseFlag. Shrinks the sprite to half scale and turns it to a new
        // random z angle from -180 to 179. iTween calls ReleaseTweenEnd on this object when the
        // scale tween ends.
        if (releaseFlag)
        {
            return;
        }
        releaseFlag = true;
        // Hashtable.Remove does nothing for an absent key, so the tables can be reused without
        // tracking which keys were added.
        tweenScaletable.Remove("time");
        iTween.ScaleTo(sprite.gameObject, tweenScaletable);
        tweenRotatetable.Remove("z");
        tweenRotatetable.Remove("time");
        tweenRotatetable.Add("z", UnityEngine.Random.Range(-180, 180));
        iTween.RotateTo(sprite.gameObject, tweenRotatetable);
    }

    public void ClearBlockTweenStart()
    {
        // Runs a 0.6 s linear scale tween on the sprite, then a 1 s easeInBack move to local
        // (-300, 300, -100); iTween calls ClearBlockTweenEnd on this object when the move is done.
        Hashtable hash = new Hashtable();
        hash.Add("time", 0.6f);
        hash.Add("islocal", true);
        hash.Add("easetype", iTween.EaseType.linear);
        hash.Add("oncompletetarget", gameObject);
        iTween.ScaleTo(sprite.gameObject, hash);
        hash = new Hashtable();
        hash.Add("x", -300);
        hash.Add("y", 300);
        hash.Add("z", -100);
        hash.Add("time", 1f);
        hash.Add("islocal", true);
        hash.Add("easetype", iTween.EaseType.easeInBack);
        hash.Add("oncomplete", "ClearBlockTweenEnd");
        hash.Add("oncompletetarget", gameObject);
        iTween.MoveTo(sprite.gameObject, hash);
    }
    public UISprite sprite;
    [HideInInspector]
    public int blockColor;
    public UISprite platesprite;
    public GameObject background;


    public void ChangeBlockColor(int color)
    {
        // Stores the color index only; the sprite is not changed here.
        blockColor = color;
    }
    /// <summary>
    /// Moves left before a Move block relocates. MoveCountDown lowers it, and MoveBlock resets it
    /// to 5.
    /// </summary>
    public int moveCount = 5;
    public void MoveBlock()
    {
        // Draws random slots on the 5 by 5 grid, up to 10000 times, and takes the first draw that
        // passes the condition. The condition also excludes bingo cells, cells already moving and
        // other Move blocks.
        int iii = 0;
        while (true)
        {
            iii++;
            int rY = UnityEngine.Random.Range(0, 5);
            int rX = UnityEngine.Random.Range(0, 5);
            if (indexX != rX + 1
                && indexY != rY + 1
                && !blockmanager.blocks[rY, rX].bingoflag
                && !blockmanager.blocks[rY, rX].moveflag
                && blockmanager.blocks[rY, rX].type != BlockType.Move)
            {
                // Both blocks tween to each other's local position over 1.2 s. MoveEnd clears each
                // moveflag when its tween ends, so neither block can be picked again until then.
                iTween.MoveTo(blockmanager.blocks[indexY, indexX].gameObject, iTween.Hash("y", blockmanager.blocks[rY, rX].transform.localPosition.y, "x", blockmanager.blocks[rY, rX].transform.localPosition.x,
                    "islocal", true, "time", 1.2f,
                    "oncompletetarget", blockmanager.blocks[indexY, indexX].gameObject, "oncomplete", "MoveEnd"));
                iTween.MoveTo(blockmanager.blocks[rY, rX].gameObject, iTween.Hash("y", blockmanager.blocks[indexY, indexX].transform.localPosition.y, "x", blockmanager.blocks[indexY, indexX].transform.localPosition.x,
                    "islocal", true, "time", 1.2f,
                    "oncompletetarget", blockmanager.blocks[rY, rX].gameObject, "oncomplete", "MoveEnd"));
                moveflag = true;
                blockmanager.blocks[rY, rX].moveflag = true;
                // Swaps the array slots and the index fields together. If each block's indices
                // named its own slot before the swap, they still do after it.
                ChallengeBlock temp = blockmanager.blocks[rY, rX];
                int tempindex_x = temp.indexX;
                int tempindex_y = temp.indexY;
                blockmanager.blocks[rY, rX].indexX = indexX;
                blockmanager.blocks[rY, rX].indexY = indexY;
                blockmanager.blocks[rY, rX] = blockmanager.blocks[indexY, indexX];
                blockmanager.blocks[indexY, indexX] = temp;
                indexY = tempindex_y;
                indexX = tempindex_x;
                // moveCount is reset to 5 whether or not a partner was found within the tries.
                moveCount = 5;
                return;
            }
            else
            {
                if (iii > 10000)
                {
                    moveCount = 5;
                    return;
                }
            }
        }
    }

    public void MoveAllBlock()
    {
        // Same random swap as MoveBlock, but the draw also requires this block not to be moving. A
        // block already in the middle of a swap therefore uses up all 10000 tries and returns.
        // moveCount is left unchanged.
        int iii = 0;
        while (true)
        {
            iii++;
            int rY = UnityEngine.Random.Range(0, 5);
            int rX = UnityEngine.Random.Range(0, 5);
            if (indexX != rX + 1
                && indexY != rY + 1
                && !blockmanager.blocks[rY, rX].bingoflag
                && !blockmanager.blocks[rY, rX].moveflag
                && blockmanager.blocks[rY, rX].type != BlockType.Move
                && !moveflag)
            {
                iTween.MoveTo(blockmanager.blocks[indexY, indexX].gameObject, iTween.Hash("y", blockmanager.blocks[rY, rX].transform.localPosition.y, "x", blockmanager.blocks[rY, rX].transform.localPosition.x,
                    "islocal", true, "time", 1.2f,
                    "oncompletetarget", blockmanager.blocks[indexY, indexX].gameObject, "oncomplete", "MoveEnd"));
                iTween.MoveTo(blockmanager.blocks[rY, rX].gameObject, iTween.Hash("y", blockmanager.blocks[indexY, indexX].transform.localPosition.y, "x", blockmanager.blocks[indexY, indexX].transform.localPosition.x,
                    "islocal", true, "time", 1.2f,
                    "oncompletetarget", blockmanager.blocks[rY, rX].gameObject, "oncomplete", "MoveEnd"));
                moveflag = true;
                blockmanager.blocks[rY, rX].moveflag = true;
                ChallengeBlock temp = blockmanager.blocks[rY, rX];
                int tempindex_x = temp.indexX;
                int tempindex_y = temp.indexY;
                blockmanager.blocks[rY, rX].indexX = indexX;
                blockmanager.blocks[rY, rX].indexY = indexY;
                blockmanager.blocks[rY, rX] = blockmanager.blocks[indexY, indexX];
                blockmanager.blocks[indexY, indexX] = temp;
                indexY = tempindex_y;
                indexX = tempindex_x;
                return;
            }
            else
            {
                if (iii > 10000)
                {
                    return;
                }
            }
        }
    }
    private bool moveflag;
    /// <summary>
    /// Named as the oncomplete callback of both swap tweens; iTween invokes it by name on each
    /// moved object.
    /// </summary>
    private void MoveEnd()
    {
        moveflag = false;
    }

    public static void TurnMoveOn()
    {
        // Advances the shared turnNum back and forth between -1 and 5. From 0 it runs up to 5,
        // then down through 4 to -1, then up again. OnClick ignores TurnShutter taps at 4 and 5.
        if (openflagturn)
        {
            turnNum++;
            if (turnNum >= 5)
            {
                openflagturn = false;
            }
        }
        else
        {
            turnNum--;
            if (turnNum <= -1)
            {
                openflagturn = true;
            }
        }
    }

    public void MoveCountDown()
    {
        // Counts down only unpunched Move blocks, and shows the new count at once.
        if (type != BlockType.Move || hole)
        {
            return;
        }
        moveCount--;
        gimmickSprite.spriteName = "n_gimmick_3_3_" + moveCount;
    }

    public void Init()
    {
        // Resets the cell to an unpunched card: hole, bingo and effect cleared, digits black,
        // transforms and plate restored, markers and the Double overlay hidden. doubleholenum goes
        // back to 0, so both Double numbers can be punched again. Type, glassLife and the gimmick
        // timers keep their values.
        hole = false;
        bingoflag = false;
        effect = false;
        num1.color = Color.black;
        num10.color = Color.black;
        sprite.spriteName = "n_bingo_card";
        transform.localScale = Vector3.one;
        transform.eulerAngles = Vector3.zero;
        verticalObj.transform.eulerAngles = Vector3.zero;
        verticalObj.transform.localScale = Vector3.one;
        // Update switches the gimmick sprite back on in the next frame according to its own rule.
        gimmickSprite.gameObject.SetActive(false);
        doubleobj.SetActive(false);
        skillsprite.gameObject.SetActive(false);
        platesprite.spriteName = "n_bingo_card";
        platesprite.alpha = 1f;
        doubleholenum = 0;
    }
}
