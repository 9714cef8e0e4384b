/*
 * Drives one numbered cell of a bingo-style battle board. Each frame, Update redraws the cell from
 * its flags (hole, check, free, clearBlock, bingoflag), its BlockType and the global
 * NewPartyBattleModeManager.gameMode, while OnClick changes those flags. A click opens the cell as
 * a hole when its BlockNum is among the first blockmanager.pushNum entries of blockmanager.ary2;
 * otherwise it toggles a manual check mark. The effect flag links the two: OnClick clears it when
 * it changes a flag, and the next Update applies the one-time visuals, particles and score, then
 * sets it again. Start must run before the tween methods, because it fills the iTween hashtables
 * they reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 各ブロッククラス
/// </summary>
public class NewPartyBattleBlock : MonoBehaviour
{
    /// <summary> 行数 実際に設定した行数より[0]行多い </summary>
    [HideInInspector]
    public int indexX;
    /// <summary> 列数 実際に設定した列数より[0]行多い </summary>
    [HideInInspector]
    public int indexY;
    /// <summary>
    /// The value shown on the cell, compared against the drawn numbers in blockmanager.ary2 by
    /// OnClick.
    /// </summary>
    public int BlockNum;
    /// <summary>
    /// Second value, drawn only for Double blocks, as the lower-right number.
    /// </summary>
    public int BlockNum2;
    /// <summary>
    /// Set by OnClick when BlockNum matches a drawn number; once true, OnClick ignores every
    /// further click on this block.
    /// </summary>
    public bool hole;
    /// <summary>
    /// Manual mark toggled by OnClick for numbers that are not drawn; it is drawn with the same
    /// transparent plate as a hole, but with no particles or score.
    /// </summary>
    public bool check;
    /// <summary>
    /// Selects the "n_bingo_free" sprite, unless clearBlock is set.
    /// </summary>
    public bool free;
    public bool clearBlock; //クリアブロックでンショング
    public bool bingoflag;
    /// <summary>
    /// True once Update has applied the visuals for the current hole/check state; resetting it to
    /// false makes the next Update apply them once more, and this also gates the particle and point
    /// award.
    /// </summary>
    public bool effect; //サウンド用
    /// <summary>
    /// Static, so every block shares one value; the blockPos setter overwrites it with the latest
    /// block's position.
    /// </summary>
    static Vector3 pos;
    public static bool muteFlag = false;

    public GameObject doubleobj;

    int doubleholenum;


  

    /// <summary> ギミック画像 </summary>
    public UISprite gimmickSprite;
    /// <summary> 数値1 </summary>
    public UISprite num1;
    /// <summary> 数値10 </summary>
    public UISprite num10;

    /// <summary> 数値_1_1 </summary>
    public UISprite num1_1;
    /// <summary> 数値_1_10 </summary>
    public UISprite num10_1;
    /// <summary> 数値_2_1 </summary>
    public UISprite num1_2;
    /// <summary> 数値_2_10 </summary>
    public UISprite num10_2;

    //スキル数値

    public UISprite skillsprite;

    /// <summary>
    /// Supplies the drawn numbers (ary2, pushNum), the hole sound, the selected card, the timing
    /// lists and the stageModeManager point counter used by OnClick and Update.
    /// </summary>
    public NewPartyBattleBlockManager blockmanager;

    /// <summary> ブロックタイプ </summary>
    public BlockType type = new BlockType ();

    /// <summary> ブロックタイプ </summary>
    public enum BlockType
    {
        Normal, //通常
        Double, //範囲
        Skill,
        Move  //移動
    }

    public GameObject plusScore;
    public Animator plusScoreAnimation;
    bool clearMathAddFlag;

    /// <summary>
    /// ブロック属性
    /// </summary>
    [System.SerializableAttribute]
    public class Attribute
    {
        /// <summary> ブロック属性上書きマテリアル </summary>
        public Material explosionMaterial;
        /// <summary> スワップ可能か </summary>
        public bool swapPossible = true;
        /// <summary> リリース可能か </summary>
        public bool releasePossible = true;
        /// <summary> 列・3同色か </summary>
        public bool sameCheckFlag = true;
        /// <summary> クリアブロックかとうか </summary>
        public bool clearBlockFlag;
        /// <summary> 空フラグ </summary>
        public bool emptyFlag;
        /// <summary> 特殊生成で十字を出すかどうか </summary>
        public bool specialCreateCross;
        /// <summary> 特殊生成・同じ方向 </summary>
        public int specialCreateSameX = 100;
        /// <summary> 特殊生成・同じ方向 </summary>
        public int specialCreateSameY = 100;
        /// <summary> 自動変更確率 </summary>
        public int autoCreateProbability;
        /// <summary> 自動リリースフラグ </summary>
        public bool autoRelease;

        /// <summary> 項目名 </summary>
        public List<string> spriteNames = new List<string>();
        /// <summary> 囲みリリースフラグ </summary>
        public bool sideReleaseFlag;
        /// <summary> 直線Xリリースフラグ </summary>
        public bool lineXReleaseFlag;
        /// <summary> 直線Yリリースフラグ </summary>
        public bool lineYReleaseFlag;
        /// <summary> 変化タイプ </summary>
        public int releaseChangeType = -1;
        /// <summary> 3つ繋がりリリースフラグ </summary>
        public bool sameColorReleaseFlag;
        /// <summary> 9マスリリースフラグ </summary>
        public bool nineReleaseFlag;
        /// <summary> 落下フラグ </summary>
        public bool fallFlag = true;
        /// <summary> デバッグ用オンスプライト名 </summary>
        public string onSpriteName;
        /// <summary> 消えないスルーフラグ </summary>
        public bool throughFlag;

        /// <summary> スワップ可能タイプ一覧 </summary>
        public List<int> swapPossibleTypeList = new List<int>();
        /// <summary> スワップリリースタイプ一覧: 十字クロスタイプ </summary>
        public List<int> swapReleaseTypeCrossReleaseList = new List<int>();
        /// <summary> スワップリリースタイプ一覧: 9マスクロスタイプ </summary>
        public List<int> swapReleaseTypeNineCrossReleaseList = new List<int>();
        /// <summary> スワップリリースタイプ一覧: 9マス爆弾タイプ </summary>
        public List<int> swapReleaseTypeNineBombList = new List<int>();
        /// <summary> スワップリリースタイプ一覧: 同時変化タイプ </summary>
        public List<int> swapReleaseTypeSameColorList = new List<int>();
        /// <summary> スワップリリースタイプ一覧: 同時変化と直線タイプ </summary>
        public List<int> swapReleaseTypeSameColorLineReleaseList = new List<int>();
        /// <summary> スワップリリースタイプ一覧: ぴったり同色タイプ </summary>
        public List<int> swapReleaseTypeDoubleSameColorReleaseList = new List<int>();
        /// <summary> スワップリリースタイプ一覧: 全消しタイプ </summary>
        public List<int> swapReleaseTypeAllReleaseList = new List<int>();

        /// <summary> パーティクルのマテリアルリスト </summary>
        public List<Material> particleMaterialList = new List<Material>();
        /// <summary> ボーナスパーティクルのマテリアルリスト </summary>
        public List<Material> bonusParticleMaterialList = new List<Material>();

        /// <summary> リリース演出時のコールバックメソッド </summary>
        public List<CallMethod> releaseTweenStartMethodList = new List<CallMethod>();
        /// <summary> リリース演出終了時(演出待ちなし)のコールバックメソッド </summary>
        public List<CallMethod> releaseFinishMethodList = new List<CallMethod>();
    }

    /// <summary> ステータス </summary>
    public enum Status
    {
        /// <summary> 通常待機 </summary>
        Wait,
        /// <summary> 入れ替え中 </summary>
        Swap,
        /// <summary> 落下中 </summary>
        Fall
    }

    #region パブリック 変数

    /// <summary> スワップ成功フラグ </summary>
    [HideInInspector]
    public bool swapSuccess;

    /// <summary> スワップタイマー </summary>
    [HideInInspector]
    public float swapTimer;

    /// <summary> スワップ時のターゲットブロック </summary>
    [HideInInspector]
    public Block swapBlock;

    /// <summary> 孵化演出予定フラグ </summary>
    float posMoveY;

    /// <summary> リリースフラグ </summary>
    [HideInInspector]
    public bool releaseFlag;

    //タイム

    public TimeGauge timeGauge;



    /// <summary> 横一列火力アップフラグ </summary>
    [HideInInspector]
    public bool xReleaseFlag;
    /// <summary> ステータス </summary>
    [HideInInspector]
    public Status status = new Status();


    /// <summary> ブロック本体のスプライト </summary>
    public UISprite sprite;
    /// <summary> プレートのスプライト </summary>
    public UISprite platesprite;
    /// <summary> ブロックの色を変更する玉座に使う予定 </summary>
    [HideInInspector]
    public int blockColor;
    /// <summary> 「Background」ゲームオブジェクト </summary>
    public GameObject background;
    /// <summary> 「Particle」ゲームオブジェクト </summary>
    public ParticleSystem particle;
    /// <summary> 「Particle」ゲームオブジェクト </summary>
    public ParticleSystem bonusParticle;

    #endregion

    #region プライベート/プロテクト 変数

    /// <summary> ブロックの座標を格納する変数 </summary>
    Vector3 blockPosValue = Vector3.zero;

    /// <summary> スワップ演出用ハッシュテーブル </summary>
    Hashtable tweenSwapTable = new Hashtable ();
    /// <summary> リリース演出用ハッシュテーブル </summary>
    Hashtable tweenScaletable = new Hashtable ();
    /// <summary> リリース演出用ハッシュテーブル2 </summary>
    Hashtable tweenRotatetable = new Hashtable ();

    #endregion

    #region プライベート/プロテクト メソッド

    /// <summary>
    /// 初期化
    /// </summary>
    void Start ()
    {
        InitMove ();
        InitRelease ();
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update ()
    {


        // Hole and checked cells share the transparent-plate look, while the else branch restores
        // an opaque plate for unmarked cells; both branches act only while effect is false.
        if (hole || check == true) {

            if (effect == false) {
                platesprite.color = new Color (1,1,1,0);
                if (clearBlock == true) {

                    if (!clearMathAddFlag) {

                        clearMathAddFlag = true;
                    }


                    // clearBlock takes priority over free, and bingoflag picks the colored
                    // variant; e.g. clearBlock false, free false, bingoflag true gives
                    // "n_bingo_color".
                    sprite.spriteName = bingoflag ? "n_bingo_color_clear" : "n_hole_clear";
                } else {
                    if (free) {
                        sprite.spriteName = "n_bingo_free";
                    } else {
                        sprite.spriteName = bingoflag ? "n_bingo_color" : "n_hole";
                    }
                }
                num1.color = new Color (0, 0, 0, 1);
                num10.color = new Color (0, 0, 0, 1);
                
                // effect is false here, so this sets it true and keeps the block from repeating
                // this work on the next frame.
                effect = !effect;
                // Only a real hole plays the particle and score popup; a checked cell changes its
                // looks only.
                if(hole){
                particle.Play ();
                plusScore.SetActive(true);
                plusScoreAnimation.SetTrigger("Play");
                    if(!bingoflag){
                        // Adds one stage point per applied hole effect, skipped for bingoflag
                        // cells; because effect gates this block, the point is added once for each
                        // reset of effect.
                        blockmanager.stageModeManager.point+=1;
                    }
                       
                }
                
        
                
            }
        }else if (effect == false) {
            // Unmarked or unchecked cell: the plate is fully opaque again, and the same
            // sprite-name rules as above apply.
            platesprite.color = new Color (1,1,1,1);
            if (clearBlock == true) {

                if(!clearMathAddFlag){

                    clearMathAddFlag = true;
                }
                sprite.spriteName = bingoflag ? "n_bingo_color_clear" : "n_hole_clear";
            } else {
                if (free) {
                        sprite.spriteName = "n_bingo_free";
                } else {
                        sprite.spriteName = bingoflag ? "n_bingo_color" : "n_hole";
                }
            }
            num1.color = new Color (0, 0, 0, 1);
            num10.color = new Color (0, 0, 0, 1);

            effect = !effect;
        }
        

        // The gimmick overlay shows for Double, Skill and Move blocks only until the cell becomes
        // a hole.
        gimmickSprite.gameObject.SetActive (type != BlockType.Normal && hole == false);

        //通常、範囲3段階目、範囲4段階目


        //通常/範囲共用
        if (type == BlockType.Double) {
            // Double blocks draw their numbers with the four split sprites, so the single-number
            // pair is hidden.
            num1.gameObject.SetActive (false);
            num10.gameObject.SetActive (false);
            doubleobj.SetActive (type == BlockType.Double && hole == false);

            //跳ね回りコードの修正により2番目の数値を上に変更
            num1_1.spriteName = "n_num_" + BlockNum % 10;
            // Integer division and modulo split the value into digits; e.g. 27 gives tens
            // "n_num_2" and ones "n_num_7". Only 0 through 99 give single-digit sprite names.
            num10_1.spriteName = "n_num_" + BlockNum / 10;
            num1_2.spriteName = "n_num_" + BlockNum2 % 10;
            num10_2.spriteName = "n_num_" + BlockNum2 / 10;

            // With two digits, tens sits left of ones in the upper row (y 10); with one digit,
            // ones moves to x -9 and tens is hidden. BlockNum2 follows the same pattern in the
            // lower-right row (y -12).
            if (BlockNum >= 10) {
                num1_1.transform.localPosition = new Vector3 (-3, 10, -18);
                num10_1.transform.localPosition = new Vector3 (-15, 10, -18);
                num10_1.enabled = true;
            } else {
                num1_1.transform.localPosition = new Vector3 (-9, 10, -18);
                num10_1.enabled = false;
            }
            if (BlockNum2 >= 10) {
                num1_2.transform.localPosition = new Vector3 (15, -12, -18);
                num10_2.transform.localPosition = new Vector3 (3, -12, -18);
                num10_2.enabled = true;
            } else {
                num1_2.transform.localPosition = new Vector3 (9, -12, -18);
                num10_2.enabled = false;
            }

            // Stop mode hides the numbers and block sprite behind a fully opaque plate; since this
            // runs every frame, it overrides the plate alpha set in the effect block above.
            if (NewPartyBattleModeManager.gameMode == NewPartyBattleModeManager.GameMode.Stop) {
                num1_1.gameObject.SetActive (false);
                num10_1.gameObject.SetActive (false);
                num1_2.gameObject.SetActive (false);
                num10_2.gameObject.SetActive (false);
                sprite.gameObject.SetActive (false);
                platesprite.alpha = 1;

                skillsprite.alpha = 0;
            } else {
                num1_1.gameObject.SetActive (true);
                num10_1.gameObject.SetActive (true);
                num1_2.gameObject.SetActive (true);
                num10_2.gameObject.SetActive (true);
                sprite.gameObject.SetActive (true);
                // Outside Stop mode, a hole keeps its plate hidden each frame, while other cells
                // keep whatever plate alpha they already had.
                if (hole) {
                    platesprite.alpha = 0;
                }

                skillsprite.alpha = 1;
            }
        } else if (type == BlockType.Skill) {
            gimmickSprite.spriteName = "n_gimmick_2_1";
        } else {
            // Same digit split as for Double; e.g. BlockNum 8 gives tens "n_num_0" (hidden below)
            // and ones "n_num_8".
            num10.spriteName = "n_num_" + BlockNum / 10;
            num1.spriteName = "n_num_" + BlockNum % 10;

            // Two digits place ones at x 9 and tens at x -9; one digit centers ones at x 0.
            if (BlockNum >= 10) {
                num1.transform.localPosition = new Vector3 (9, 0, -18);
                num10.transform.localPosition = new Vector3 (-9, 0, -18);
                num10.enabled = true;
            } else {
                num1.transform.localPosition = new Vector3 (0, 0, -18);
                num10.enabled = false;
            }



            // Same Stop-mode hiding as the Double branch, applied to the single-number sprites.
            if (NewPartyBattleModeManager.gameMode == NewPartyBattleModeManager.GameMode.Stop) {
                num1.gameObject.SetActive (false);
                num10.gameObject.SetActive (false);
                sprite.gameObject.SetActive (false);
                platesprite.alpha = 1;

                skillsprite.alpha = 0;
            } else {
                num1.gameObject.SetActive (true);
                num10.gameObject.SetActive (true);
                sprite.gameObject.SetActive (true);
                if (hole) {
                    platesprite.alpha = 0;
                }

                skillsprite.alpha = 1;
            }
        }

    }

    public void OnClick ()
    {
        // An opened hole is final, so clicks on it do nothing.
        if (hole) {
            return;
        }

        // A checked cell is unchecked on click even outside Redy mode, because this test runs
        // before the mode check.
        if (check) {

            effect = false;

            check = !check;

            return;
        }


        // New holes or checks can be made only in Redy mode.
        if (NewPartyBattleModeManager.gameMode != NewPartyBattleModeManager.GameMode.Redy) {
            return;
        }

        // Only the first pushNum entries of ary2 count as drawn; e.g. with pushNum 3 and ary2
        // starting {5, 12, 40}, BlockNum 12 becomes a hole, while 41 falls through and is checked.
        for (int i = 0; i < blockmanager.pushNum; i++) {
            if (blockmanager.ary2 [i] == BlockNum) {
                hole = true;

                if (!SaveData.instance.data.muteFlag) {
                    blockmanager.hole.Play ();

                }
                skillsprite.gameObject.SetActive (false);

                // Statistics are saved only when card 1 is selected. Each countNumList entry equal
                // to BlockNum adds the countTimerList value at the same index, so the two lists
                // must be index-aligned and countTimerList at least as long.
                if (blockmanager.selectBingoCardNum == 1) {
                    SaveData.instance.data.my_BattleOpenCountNum++;


                    //N秒以下で開けてたらカウント
                    for (int c = 0; c < blockmanager.countNumList.Count; c++) {
                        if (blockmanager.countNumList [c] == BlockNum) {
                            SaveData.instance.data.my_BattleCountTime += blockmanager.countTimerList [c];
                        }
                    }


                }

                // Reset so the next Update draws the hole and plays its particle and score.
                effect = false;
                return;
            }
        }


        // check is false here, since the true case returned above, so this toggle always marks the
        // cell as checked.
        effect = false;
        check = !check;


    }





    /// <summary> ブロックの座標 </summary>
    public Vector3 blockPos {
        get { return blockPosValue; }
        // Moves only the sprite's local position, not this GameObject's transform.
        set {
            //座標が変わったら
            blockPosValue = value;

            //座標変更
            sprite.transform.localPosition = blockPosValue;

            // Reads back through the getter, so the shared pos becomes the new position with z
            // lowered by 2; e.g. (10, 20, 0) gives (10, 20, -2).
            pos = blockPos;
            pos.z = pos.z - 2;
        }
    }

    /// <summary> ブロックの横座標 </summary>
    public float blockPosX {
        get { return blockPosValue.x; }
        set {
            //座標が変わったら
            blockPosValue.x = value;

            // Routes through blockPos so the sprite moves too; changing blockPosValue.x alone
            // would leave the sprite in place.
            blockPos = blockPosValue;
        }
    }

    /// <summary> ブロックの縦座標 </summary>
    public float blockPosY {
        get { return blockPosValue.y; }
        set {
            //座標が変わったら
            blockPosValue.y = value;

            // Same routing as blockPosX, for the vertical component.
            blockPos = blockPosValue;
        }
    }

    /// <summary> ブロックの高さ </summary>
    public float blockPosZ {
        get { return blockPosValue.z; }
        set {
            //座標が変わったら
            blockPosValue.z = value;

            // Same routing as blockPosX, for depth.
            blockPos = blockPosValue;
        }
    }

    /// <summary>
    /// 移動の初期化
    /// </summary>
    void InitMove ()
    {
        //初めだけ
        tweenSwapTable.Add ("x", 0);
        // Hashtable.Add throws on an existing key, so InitMove and InitRelease must run only once,
        // as they do from Start.
        tweenSwapTable.Add ("y", 0);
        tweenSwapTable.Add ("islocal", true);
        tweenSwapTable.Add ("easetype", iTween.EaseType.easeInOutCubic);
        // When the tween ends, iTween sends SwapFinish to this GameObject.
        tweenSwapTable.Add ("oncomplete", "SwapFinish");
        tweenSwapTable.Add ("oncompletetarget", gameObject);
    }

    /// <summary>
    /// リリース演出の初期化
    /// </summary>
    void InitRelease ()
    {
        // The release tween shrinks the sprite to half scale, then sends ReleaseTweenEnd to this
        // GameObject.
        tweenScaletable.Add ("x", 0.5f);
        tweenScaletable.Add ("y", 0.5f);
        tweenScaletable.Add ("islocal", true);
        tweenScaletable.Add ("easetype", iTween.EaseType.easeInOutCubic);
        tweenScaletable.Add ("oncomplete", "ReleaseTweenEnd");
        tweenScaletable.Add ("oncompletetarget", gameObject);

        // Unity's integer Random.Range excludes its maximum, so the angle falls between -180 and
        // 179.
        tweenRotatetable.Add ("z", Random.Range (-180, 180));
        tweenRotatetable.Add ("easetype", iTween.EaseType.easeInOutCubic);
        tweenRotatetable.Add ("islocal", true);
    }

    /// <summary>
    /// スワップ演出処理
    /// </summary>
    public void ReleaseTweenStart ()
    {
        // releaseFlag lets the release animation start only once per block; later calls return
        // here.
        if (releaseFlag == true) {
            return;
        }
        releaseFlag = true;
        

        // Removing a missing key is a no-op for Hashtable; with no "time" key, iTween uses its
        // default duration.
        tweenScaletable.Remove ("time");

        iTween.ScaleTo (sprite.gameObject, tweenScaletable);
        // "z" must be removed before Add, which throws on an existing key; this gives each call a
        // fresh random angle.
        tweenRotatetable.Remove ("z");
        tweenRotatetable.Remove ("time");

        tweenRotatetable.Add ("z", Random.Range (-180, 180));
        iTween.RotateTo (sprite.gameObject, tweenRotatetable);
    }

    public void ClearBlockTweenStart(){
        // Linear 0.6-second scale tween on the sprite, with no completion callback.
        Hashtable otsu = new Hashtable();
        otsu.Add("time", 0.6f);
        otsu.Add("islocal", true);
        otsu.Add("easetype", iTween.EaseType.linear);
        otsu.Add("oncompletetarget", gameObject);
        iTween.ScaleTo (sprite.gameObject, otsu);

        otsu = new Hashtable ();
        // Moves the sprite to local (-300, 300, -100) over one second; easeInBack pulls it back
        // briefly before it accelerates away.
        otsu.Add("x", -300);
        otsu.Add("y", 300);
        otsu.Add("z", -100);
        otsu.Add("time", 1f);
        otsu.Add("islocal", true);
        otsu.Add("easetype", iTween.EaseType.easeInBack);
        // When the move finishes, ClearBlockTweenEnd is sent to this GameObject.
        otsu.Add("oncomplete","ClearBlockTweenEnd");

        otsu.Add("oncompletetarget", gameObject);
        iTween.MoveTo (sprite.gameObject, otsu);
    }

    /// <summary>
    /// ブロック色を変更
    /// </summary>
    /// <param name="color">変更後の色</param>
    public void ChangeBlockColor (int color)
    {
        // Only stores the color index; Update does not read blockColor.
        blockColor = color;
    }
    #endregion
}
