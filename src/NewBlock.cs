/*
 * A single bingo-card cell. A click punches a hole when the cell's number is among the called
 * numbers, and gimmick types can block, delay or change that result. Update redraws the cell every
 * frame: the one-time hole visuals, the skill markers, the digit sprites, and timer-driven gimmick
 * animations that pause while the game mode is Stop. OnClick checks the game state and the gimmick
 * rules, then scans blockmanager.ary2 for a match and either punches the cell and calls
 * CheckBingo, or reports Miss. MoveBlock and MoveAllBlock tween this cell and a random partner to
 * each other's places and exchange their grid slots and indices. turnNum and openflagturn are
 * static, so every cell shares them.
 */
using UnityEngine;
using System.Collections;

public class NewBlock : MonoBehaviour {
	/// <summary>
	/// cardNum selects the card in blockmanager.blocksList, and the grid is indexed [indexY,
	/// indexX]. MoveBlock rewrites both indices when cells trade places, so they always match the
	/// grid slot.
	/// </summary>
	public int cardNum, indexX, indexY; //カード番号, 座標

	/// <summary>
	/// OnClick compares BlockNum against the called numbers, and Update draws it as two digit
	/// sprites.
	/// </summary>
	public int BlockNum; //1枚目
	/// <summary>
	/// Only Double cells use BlockNum2. It is drawn bottom-right and matched separately from
	/// BlockNum.
	/// </summary>
	public int BlockNum2; //ギミック用 2枚目

	/// <summary>
	/// Once hole is set, OnClick ignores the cell and Update applies the punched look.
	/// </summary>
	public bool hole; //パネルを消したかどうか 
	public bool free; //フリー
	public bool clearBlock; //最後に押したとこ 
	public bool bingoflag; //ビンゴになったパネル
	/// <summary>
	/// Update flips this to true after applying the hole visuals, so that block and its particle
	/// run only once per hole.
	/// </summary>
	public bool effect;
	public GameObject doubleobj;
	/// <summary>
	/// Set to 1 when BlockNum was punched and 2 when BlockNum2 was punched. A later match on the
	/// other number completes the hole.
	/// </summary>
	public int doubleholenum; //ダブルギミックの抜けた場所
	public UISprite gimmickSprite;
	public UISprite num1, num10;
	public UISprite num1_1, num10_1;
	public UISprite num1_2, num10_2;
	public UISprite skillsprite;
	public UISprite turnSprite;
	public UISprite sprite;
	public UISprite platesprite;
	public GameObject ballTarget;
	public ParticleSystem ballParticle;
	public NewBlockManager blockmanager;
	public BlockType type; //パネルの状態

	public ParticleSystem glassParticle;


	/// <summary>
	/// glassLife counts the clicks a Glass cell absorbs before it turns Normal. moveCount is the
	/// frame suffix of the Move countdown sprite; MoveCountDown decrements it and MoveBlock resets
	/// it to 5.
	/// </summary>
	public int glassLife = 5,
			   moveCount = 5;

	/// <summary>
	/// closeTimer grows only while the mode is not Stop. Close, Memory, Bee and TimeShutter each
	/// use it to time their phases, and closeflag records which phase is current.
	/// </summary>
	float closeTimer; //時間差氷とか
	bool closeflag; //時間差氷とか

	/// <summary>
	/// animeNum steps through 0–5 for the Bee frames and 0–4 for the TimeShutter frames. animeflag
	/// stays true while the bee is flying toward ballTarget.
	/// </summary>
	float animeTimer;
	int animeNum;
	bool animeflag;

	/// <summary>
	/// turnNum is shared by every TurnShutter cell. TurnMoveOn moves it back and forth between -1
	/// and 5.
	/// </summary>
	static int turnNum;
	/// <summary>
	/// Makes sure each clear cell adds to clearMath at most once.
	/// </summary>
	bool clearMathAddFlag;
	public GameObject verticalObj;

	public enum BlockType {
		Free = -1,
			
		Normal = 0,
		Double,  //ダブルギミック
		Skill,
		Move, //空いている場所に移動するナニカ

		Glass,
		Close, //時間経過でパネル消える 
		Vertical,
		Unbreakable, //穴が空かない
		Roll,
		Turn,
		Bomb,
		Revers,

		Bee,
		Memory,
		Worm,
		AllShuffle,

		TimeShutter,
		TurnShutter,
	}
		


	#region Block座標
	private Vector3 blockPosValue = Vector3.zero;
	/// <summary>
	/// Setting blockPos moves the sprite locally and also writes the static pos, 2 units nearer on
	/// z. Because pos is shared, the last cell assigned wins.
	/// </summary>
	public Vector3  blockPos {
		get{
			return blockPosValue; 
		}
		set{
			blockPosValue = value;
			sprite.transform.localPosition = blockPosValue; 

			pos = blockPos;
			pos.z -= 2;
		}
	}
	/// <summary>
	/// Each single-axis setter goes back through blockPos, so the sprite and pos stay in step.
	/// </summary>
	public float  blockPosX {
		get{
			return blockPosValue.x; 
		}
		set{
			blockPosValue.x = value;
			blockPos = blockPosValue;
		}
	}
	public float  blockPosY {
		get{
			return blockPosValue.y; 
		}
		set{
			blockPosValue.y = value;
			blockPos = blockPosValue;
		}
	}
	public float  blockPosZ {
		get{
			return blockPosValue.z; 
		}
		set{
			blockPosValue.z = value;
			blockPos = blockPosValue;
		}
	}
	#endregion

	public enum Status{
		Wait,
		Swap,
		Fall,
	}

	[HideInInspector]
	public Status status;

	[HideInInspector]
	public bool swapSuccess;
	[HideInInspector]
	public float swapTimer;
	[HideInInspector]
	public Block swapBlock;

	/// <summary>
	/// These tables are filled once by InitMove and InitRelease. Hashtable.Add throws on a
	/// duplicate key, so those methods must run only once per instance.
	/// </summary>
	private Hashtable tweenSwapTable = new Hashtable();
	private Hashtable tweenScaletable = new Hashtable();//Scale用 HashTable
	private Hashtable tweenRotatetable= new Hashtable();//Rotate用 HashTable

	/// <summary>
	/// Every Start resets the shared turn cycle. Close, Memory and Bee cells start with their cover
	/// fully transparent so that Update can fade it in later.
	/// </summary>
	void Start(){
		turnNum = 0;
		openflagturn = true;
		InitMove();
		InitRelease();
		if(type == BlockType.Close){
			gimmickSprite.spriteName = "n_gimmick_6";
			gimmickSprite.alpha = 0;
		}else if(type == BlockType.Memory){
			gimmickSprite.spriteName = "n_gimmick_12";
			gimmickSprite.alpha = 0;
		}else if(type == BlockType.Bee){
			gimmickSprite.alpha = 0;
		}
	}

	/// <summary>
	/// Sets up a local-space tween to (0,0) that calls SwapFinish on this object when done. No
	/// duration is set here.
	/// </summary>
	void InitMove(){
		tweenSwapTable.Add ("x", 0);
		tweenSwapTable.Add ("y", 0);
		tweenSwapTable.Add ("islocal", true);
		tweenSwapTable.Add ("easetype", iTween.EaseType.easeInOutCubic);
		tweenSwapTable.Add ("oncomplete", "SwapFinish");
		tweenSwapTable.Add ("oncompletetarget", this.gameObject);

	}

	[HideInInspector]
	public bool releaseFlag;

	//時間ゲージ表示用
	public TimeGauge timeGauge;

	/// <summary>
	/// Sets up a release tween that shrinks the sprite to half scale and turns it to a random z
	/// angle. The integer Random.Range gives values from -180 to 179.
	/// </summary>
	void InitRelease(){
		tweenScaletable.Add ("x", 0.5f);
		tweenScaletable.Add ("y", 0.5f);
		tweenScaletable.Add ("islocal", true);
		tweenScaletable.Add ("easetype", iTween.EaseType.easeInOutCubic);
		tweenScaletable.Add ("oncomplete", "ReleaseTweenEnd");
		tweenScaletable.Add ("oncompletetarget", this.gameObject);//this
		tweenRotatetable.Add("z", Random.Range(-180,180));
		tweenRotatetable.Add("easetype", iTween.EaseType.easeInOutCubic);
		tweenRotatetable.Add("islocal", true);

	}

	[HideInInspector]
	public bool xReleaseFlag;


	/// <summary>
	/// releaseFlag makes the release happen at most once. The z key is removed before adding a
	/// fresh random angle, because Add would throw on the existing key.
	/// </summary>
	public void ReleaseTweenStart(){
		if (releaseFlag)
			return;
		releaseFlag = true;
		tweenScaletable.Remove ("time");
		iTween.ScaleTo (sprite.gameObject, tweenScaletable);
		tweenRotatetable.Remove("z");
		tweenRotatetable.Remove("time");
		tweenRotatetable.Add("z", Random.Range(-180,180));
		iTween.RotateTo(sprite.gameObject, tweenRotatetable);
	}

	/// <summary>
	/// The scale tween lasts 0.6 s. The sprite then flies to local (-300, 300, -100) over 1 s with
	/// easeInBack, and ClearBlockTweenEnd is called on this object.
	/// </summary>
	public void ClearBlockTweenStart(){
		Hashtable hash = new Hashtable();
		hash.Add("time", 0.6f);
		hash.Add("islocal", true);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("oncompletetarget", this.gameObject);

		iTween.ScaleTo(sprite.gameObject, hash);

		hash = new Hashtable();
		hash.Add("x", -300);
		hash.Add("y", 300);
		hash.Add("z", -100);
		hash.Add("time", 1f);
		hash.Add("islocal", true);
		hash.Add("easetype", iTween.EaseType.easeInBack);
		hash.Add("oncomplete", "ClearBlockTweenEnd");
		hash.Add("oncompletetarget", this.gameObject);
		iTween.MoveTo(this.sprite.gameObject, hash);
	}

	// Update
	private static Vector3 pos;

	public static bool muteFlag = false;
		


	void Update(){

		// Runs once per hole. It hides the Double overlay, makes the plate transparent, picks the
		// hole sprite, hides the single digits and plays the particle.
		if (hole && !effect) {
			doubleobj.SetActive (false);
			platesprite.color = new Color(1, 1, 1, 0);
			// Only for a clear cell: it counts toward clearMath once, and if CheckClear then
			// succeeds the global mode switches to Result.
			if (clearBlock) {
				if(!clearMathAddFlag){
					blockmanager.stageModeManager.clearMath++;
					clearMathAddFlag = true;
				}
				sprite.spriteName = bingoflag ? "n_bingo_color_clear" : "n_hole_clear";

				if(blockmanager.stageModeManager.CheckClear()){
					NewStageModeManager.gameMode = NewStageModeManager.GameMode.Result;
				}
			} else if (free) {
				sprite.spriteName = "n_bingo_free";
			} else {
				sprite.spriteName = bingoflag ? "n_bingo_color" : "n_hole";
			}

			num1.color = new Color(1, 1, 1, 0);
			num10.color = new Color(1, 1, 1, 0);

			effect = !effect;
			particle.Play();
		}

		// During a free skill, every unpunched cell shows a target marker. During a search skill,
		// unpunched non-Skill cells whose number equals ballManager1.num show a search marker, and
		// each newly shown marker takes one from searchSkilCount. With neither skill active, the
		// marker is hidden.
		if(skillsprite!=null){
			if(blockmanager.stageModeManager.freeSkillFlag){ 
				if(!skillsprite.gameObject.activeSelf && !hole){ 
					skillsprite.gameObject.SetActive(true);
					skillsprite.spriteName = "skill_target";
				}
			}else if(blockmanager.stageModeManager.searchSkillFlag){
				if(!skillsprite.gameObject.activeSelf && BlockNum == blockmanager.ballManager1.num && !hole && type != NewBlock.BlockType.Skill){
					skillsprite.gameObject.SetActive(true);
					skillsprite.spriteName = "skill_search";
					blockmanager.stageModeManager.searchSkilCount--;
				}
			}else{
				skillsprite.gameObject.SetActive(false);
			}
		}

		// The gimmick overlay shows for the gimmick types not listed here while the cell is
		// unpunched, or while the bee is flying. A Move cell keeps its overlay even after it is
		// punched.
		gimmickSprite.gameObject.SetActive ((type != BlockType.Normal && type != BlockType.Vertical && type != BlockType.Turn && type != BlockType.Bomb && type != BlockType.Revers && type != BlockType.AllShuffle && type != BlockType.Worm && (!hole || animeflag)) || type == BlockType.Move);

		// A Double cell hides the single digits and draws its two numbers on the top-left and
		// bottom-right overlay. That overlay is shown only while the cell is unpunched.
		if(type == BlockType.Double){
			num1.gameObject.SetActive(false);
			num10.gameObject.SetActive(false);

			doubleobj.SetActive(type == BlockType.Double && !hole);

			num1_1.spriteName = "n_num_"+ (BlockNum % 10);
			num10_1.spriteName = "n_num_" + (BlockNum /10);
			num1_2.spriteName = "n_num_"+(BlockNum2 % 10);
			num10_2.spriteName = "n_num_" + (BlockNum2 /10);

			//左用で最上位が0だったら非表示に
			if (BlockNum >= 10) {
				num1_1.transform.localPosition = new Vector3(-3, 10, -18);
				num10_1.transform.localPosition = new Vector3(-15, 10, -18);
				num10_1.enabled = true;
			} else {
				num1_1.transform.localPosition = new Vector3(-9, 10, -18);
				num10_1.enabled = false;
			}

			//右下
			if(BlockNum2 >= 10){
				num1_2.transform.localPosition = new Vector3(15, -12, -18);
				num10_2.transform.localPosition = new Vector3(3, -12, -18);
				num10_2.enabled = true;
			}else{
				num1_2.transform.localPosition = new Vector3(9, -12, -18);
				num10_2.enabled = false;
			}
			// In Stop mode the numbers and the face are hidden, and the plate is shown fully
			// opaque. Otherwise they come back, with the plate staying transparent on a punched
			// cell.
			if(NewStageModeManager.gameMode==NewStageModeManager.GameMode.Stop){
				num1_1.gameObject.SetActive(false);
				num10_1.gameObject.SetActive(false);
				num1_2.gameObject.SetActive(false);
				num10_2.gameObject.SetActive(false);
				sprite.gameObject.SetActive(false);
				platesprite.alpha=1;
				skillsprite.alpha=0;
			}else{
				num1_1.gameObject.SetActive(true);
				num10_1.gameObject.SetActive(true);
				num1_2.gameObject.SetActive(true);
				num10_2.gameObject.SetActive(true);
				sprite.gameObject.SetActive(true);
				if(hole){
					platesprite.alpha=0;
				}
				skillsprite.alpha=1;
			}


		}else if(type == BlockType.Skill){
			gimmickSprite.spriteName = "n_gimmick_2_1";

		}else if(type == BlockType.Unbreakable){
			gimmickSprite.spriteName = "n_gimmick_4";

		}else if(type == BlockType.Glass){
			// Picks the crack frame from the remaining clicks: 5 or more gives frame 1, 4 gives 2,
			// 3 gives 3, and 2 or 1 gives 4. At 0 no frame is chosen.
			if(glassLife >= 5){
				gimmickSprite.spriteName = "n_gimmick_7_1";
			}else if(glassLife >= 4){
				gimmickSprite.spriteName = "n_gimmick_7_2";
			}else if(glassLife >= 3){
				gimmickSprite.spriteName = "n_gimmick_7_3";
			}else if(glassLife >= 1){
				gimmickSprite.spriteName = "n_gimmick_7_4";
			}
		}else{
			// Single-number layout. For example, 42 puts "n_num_4" at x -9 and "n_num_2" at x 9,
			// while 5 centres "n_num_5" at x 0 and hides the tens digit.
			num10.spriteName="n_num_"+ (BlockNum/10);
			num1.spriteName="n_num_" + (BlockNum % 10);

			if (BlockNum >= 10) {
				num1.transform.localPosition = new Vector3(9, 0, -18);
				num10.transform.localPosition = new Vector3(-9, 0, -18);
				num10.enabled = true;
			} else {
				num1.transform.localPosition = new Vector3(0, 0, -18);
				num10.enabled = false;
			}


			if (type == BlockType.Move) {


				if (!hole) {
					gimmickSprite.spriteName = "n_gimmick_3_3_"+moveCount;
				} else {
					gimmickSprite.spriteName = "n_gimmick_3_2";
				}

			}else if(type == BlockType.Close){

				// Close cycles forever while unpunched. After 3.5 s the cover fades in and the
				// digits fade out until the cover is opaque. After another 3.5 s it fades back,
				// and so on.
				if (!hole) {
					if (closeflag) {

						if(NewStageModeManager.gameMode!=NewStageModeManager.GameMode.Stop){closeTimer += Time.deltaTime;}
						if (closeTimer > 3.5f) {

							gimmickSprite.alpha += Time.deltaTime;
							num1.alpha -= Time.deltaTime;
							num10.alpha -= Time.deltaTime;


							if (gimmickSprite.alpha >= 1) {
								closeflag = !closeflag;
								closeTimer = 0;
							}
						}
					} else {
						if(NewStageModeManager.gameMode!=NewStageModeManager.GameMode.Stop){closeTimer += Time.deltaTime;}
						if (closeTimer > 3.5f) {
							gimmickSprite.alpha -= Time.deltaTime;
							num1.alpha += Time.deltaTime;
							num10.alpha += Time.deltaTime;


							if (gimmickSprite.alpha <= 0) {
								closeflag = !closeflag;
								closeTimer = 0;
							}
						}
					}
				}
				
			}else if (type == BlockType.Turn) {

				// Adds Vector3.back each frame, so the object turns -1 degree on z per frame. The
				// speed therefore depends on the frame rate.
				verticalObj.transform.eulerAngles = verticalObj.transform.eulerAngles + Vector3.back;

			}else if(type == BlockType.Memory){

				// Memory runs only once. After 10 s the cover fades in and the digits fade out,
				// and then closeflag stays true.
				if (!closeflag) {
						if(NewStageModeManager.gameMode!=NewStageModeManager.GameMode.Stop){closeTimer += Time.deltaTime;}
						if (closeTimer > 10f) {

							gimmickSprite.alpha += Time.deltaTime;
							num1.alpha -= Time.deltaTime;
							num10.alpha -= Time.deltaTime;


							if (gimmickSprite.alpha >= 1) {
								closeflag = !closeflag;
								closeTimer = 0;
								
							}
						}
				}
			}else if(type == BlockType.Bee){
				
				// Bee alternates 3.5 s phases. When closeflag is false, the frames animate and the
				// cover fades out until transparent, which sets closeflag. When it is true, the
				// cover fades in to opaque and closeflag clears.
				if (!hole) {
					if (closeflag) {

						if(NewStageModeManager.gameMode!=NewStageModeManager.GameMode.Stop){closeTimer += Time.deltaTime;}

						if (closeTimer > 3.5f) {
							gimmickSprite.alpha += Time.deltaTime;

							if (gimmickSprite.alpha >= 1) {
								closeflag = !closeflag;
								closeTimer = 0;
							}
						}
					} else {
						if(NewStageModeManager.gameMode!=NewStageModeManager.GameMode.Stop){closeTimer += Time.deltaTime;
							animeTimer += Time.deltaTime;}
						// A new frame every 0.2 s. animeNum wraps from 5 back to 0, so the sprite
						// suffix runs 1 to 6.
						if (animeTimer >= 0.2f) {

							//0ー5
							animeTimer = 0;
							animeNum++;
							if (animeNum >= 6)
								animeNum = 0;
							gimmickSprite.spriteName = "n_gimmick_11_anime_" + (animeNum + 1);
						}
						if (closeTimer > 3.5f) {

							gimmickSprite.alpha -= Time.deltaTime;

							if (gimmickSprite.alpha <= 0) {
								closeflag = !closeflag;
								closeTimer = 0;
							}
						}
					}
				}
				// While the bee flies, it stays opaque and keeps animating, even on a punched
				// cell.
				if(animeflag){
					animeTimer += Time.deltaTime;
					gimmickSprite.alpha = 1;
					if (animeTimer >= 0.2f) {
						
						//0ー5
						animeTimer = 0;
						animeNum++;
						if (animeNum >= 6)
							animeNum = 0;
						gimmickSprite.spriteName = "n_gimmick_11_anime_" + (animeNum + 1);
					}
				}
					
			}else if(type == BlockType.Worm){
				// Worm uses the "w_num_" digit set. The positions computed above still apply.
				num10.spriteName="w_num_"+ BlockNum/10;
				num1.spriteName="w_num_" + BlockNum %10;

			}else if(type == BlockType.TimeShutter){

					// TimeShutter, while unpunched: after 5 s open, animeNum steps up every 0.08 s
					// until it reaches 4, and closeflag is set so clicks are refused. After
					// another 5 s it steps back down to 0 and reopens.
					if(!hole){
						if(closeflag){	
							if(NewStageModeManager.gameMode!=NewStageModeManager.GameMode.Stop){closeTimer += Time.deltaTime;}
							if(closeTimer > 5f){
								animeTimer+= Time.deltaTime;
								if(animeTimer >= 0.08f){
									animeNum--;
									animeTimer = 0f;
									if(animeNum <= 0){
										closeTimer = 0;
										closeflag = false;
									}
								}
							}
						}else{
							if(NewStageModeManager.gameMode!=NewStageModeManager.GameMode.Stop){closeTimer += Time.deltaTime;}
							if(closeTimer > 5f){
								animeTimer+= Time.deltaTime;
								if(animeTimer >= 0.08f){
									animeNum++;
									animeTimer = 0f;
									if(animeNum >= 4){
										closeTimer = 0;
										closeflag = true;
									}
								}
							}
						}
						gimmickSprite.spriteName = "n_gimmick_14_" + animeNum;
					}

			}else if(type == BlockType.TurnShutter){

					if(!hole){
						// The frame is clamped to turnNum's range: -1 shows frame 0 and 5 shows
						// frame 4.
						if(turnNum > 4){
							gimmickSprite.enabled = true;
							gimmickSprite.spriteName = "n_gimmick_15_4";
							
						}else{
							gimmickSprite.enabled = true;
							if(turnNum < 0){
								gimmickSprite.spriteName = "n_gimmick_15_0";
							}else{
								gimmickSprite.spriteName = "n_gimmick_15_"+ turnNum;
							}
						}
					}

			}
				
			// Same as the Double case, except that the gimmick overlay is hidden too.
			if(NewStageModeManager.gameMode == NewStageModeManager.GameMode.Stop){
				num1.gameObject.SetActive(false);
				num10.gameObject.SetActive(false);
				sprite.gameObject.SetActive(false);
				gimmickSprite.gameObject.SetActive(false);
				platesprite.alpha=1;
				skillsprite.alpha=0;
			}else{
				num1.gameObject.SetActive(true);
				num10.gameObject.SetActive(true);
				sprite.gameObject.SetActive(true);
				if(hole){
					platesprite.alpha=0;
				}
				skillsprite.alpha=1;
			}
		
		}

	}



	// Mouse
	public GameObject background;
	/// <summary>
	/// Played once by Update when a hole is first drawn.
	/// </summary>
	public ParticleSystem particle;
	public ParticleSystem bonusParticle;
	 
	/// <summary>
	/// The guards run in this order: already punched, mode not Ready, Unbreakable, TurnShutter at 4
	/// or more, and closed TimeShutter. Any of these returns without calling Miss.
	/// </summary>
	public void OnClick() {
		if (hole)
			return;

		if (NewStageModeManager.gameMode != NewStageModeManager.GameMode.Ready)
			return;

		if (type == BlockType.Unbreakable) {
			return;
		}

		if (type == BlockType.TurnShutter && turnNum >= 4) {
			return;
		}
		if (type == BlockType.TimeShutter && closeflag) {
			return;
		}
		
		// A free skill punches this cell whatever its number or gimmick, adds to the skill gauge,
		// uses up the skill and checks for bingo.
		if (blockmanager.stageModeManager.freeSkillFlag) {
			hole = true;
			if (!SaveData.instance.data.muteFlag)
				blockmanager.hole.Play ();

			skillsprite.gameObject.SetActive (false);
			blockmanager.stageModeManager.SkillGaugeAdd (blockmanager.GetSkill ());
			blockmanager.stageModeManager.freeSkillFlag = false;
			blockmanager.CheckBingo(indexY, indexX, cardNum);

			if(blockmanager.stageModeManager.searchSkilCount <= 0){
				blockmanager.stageModeManager.searchSkillFlag = false;
			}

			// チュートリアル用の処理
			if (blockmanager.TutorialFlg) {
				blockmanager.TutorialNext ();
			}
			return;

		} else if (type == BlockType.Bomb) {
			// Bomb, and Glass below, return early. A click on them never punches the cell and
			// never counts as a miss.
			blockmanager.BombAnimation ();
			return;

		} else if (type == BlockType.Glass) {
			// Each click removes one life and plays the sound for the lives left. From 5 the
			// sequence is Glass1, Glass2, Glass3, Glass3, then Glass4 with the particle, and the
			// cell becomes Normal.
			glassLife--;
			if (glassLife == 4) {
				MainManager.instance.PlaySound (MainManager.SoundType.Glass1);
			} else if (glassLife == 3) {
				MainManager.instance.PlaySound (MainManager.SoundType.Glass2);
			} else if (glassLife == 2 || glassLife == 1) {
				MainManager.instance.PlaySound (MainManager.SoundType.Glass3);
			} else if (glassLife <= 0) {
				MainManager.instance.PlaySound (MainManager.SoundType.Glass4);
				glassParticle.Play ();
				type = BlockType.Normal;
			}
			return;

		} else if (type == BlockType.Bee) {
			// The bee launches only in its visible phase and only if it is not already flying.
			// Stay and then MinusBall continue the chain. Unlike Bomb, the click then goes on to
			// the number check.
			if (!closeflag && !animeflag) {
				animeflag = true;
				
				gimmickSprite.depth = 10;
				iTween.MoveTo (gimmickSprite.gameObject, iTween.Hash (
					"x", ballTarget.transform.position.x, 
					"y", ballTarget.transform.position.y, 
					"time", 1f, 
					"easeType", iTween.EaseType.linear,
					"oncomplete", "Stay",
					"oncompletetarget", this.gameObject));
			}
		} else if (type == BlockType.AllShuffle) {
			blockmanager.AllShuffle ();
		}
		
		// Scans the first pushNum called numbers. The first match decides the result and returns.
		for (int i = 0; i < blockmanager.pushNum; i++) {
			if (type == BlockType.Double) {
				
				// A Double cell's number can match only once. The cell is punched only when the
				// other number was already taken. For example, BlockNum matching with
				// doubleholenum 0 leaves the cell open and sets 1; a later BlockNum2 match sees 1,
				// sets hole and then 2.
				if (blockmanager.ary2[i] == BlockNum && doubleholenum != 1) {
					if (!SaveData.instance.data.muteFlag)
						blockmanager.hole.Play ();
					skillsprite.gameObject.SetActive (false);
					// Matching the current ball's number fills the skill gauge, and it also calls
					// Push unless NewStageModeManager.DoubleSheat is set.
					if (BlockNum == blockmanager.ballManager1.num) {
						blockmanager.stageModeManager.SkillGaugeAdd (blockmanager.GetSkill ());
						if (!NewStageModeManager.DoubleSheat) {
							blockmanager.Push ();
						}
					}

					if(blockmanager.stageModeManager.searchSkilCount <= 0){
						blockmanager.stageModeManager.searchSkillFlag = false;
					}
					if (doubleholenum == 2) {
						hole = true;
					}
					blockmanager.CheckBingo (indexY, indexX, cardNum);
					doubleholenum = 1;
					gimmickSprite.spriteName = "n_gimmick_1_2";
					return;
				} else if (blockmanager.ary2[i] == BlockNum2 && doubleholenum != 2) {
					if (!SaveData.instance.data.muteFlag)
						blockmanager.hole.Play ();
					skillsprite.gameObject.SetActive (false);
					if (BlockNum2 == blockmanager.ballManager1.num) {
						blockmanager.stageModeManager.SkillGaugeAdd (blockmanager.GetSkill ());
						if (!NewStageModeManager.DoubleSheat) {
							blockmanager.Push ();
						}
					}
					if(blockmanager.stageModeManager.searchSkilCount <= 0){
						blockmanager.stageModeManager.searchSkillFlag = false;
					}

					if (doubleholenum == 1) {
						hole = true;
					}
					blockmanager.CheckBingo (indexY, indexX, cardNum);
					doubleholenum = 2;
					gimmickSprite.spriteName = "n_gimmick_1_3";
					return;
				}
			} else if (type != BlockType.Skill && blockmanager.ary2[i] == BlockNum) {
				hole = true;
				if (!SaveData.instance.data.muteFlag)
					blockmanager.hole.Play ();
				skillsprite.gameObject.SetActive (false);
				if (BlockNum == blockmanager.ballManager1.num) {
					blockmanager.stageModeManager.SkillGaugeAdd (blockmanager.GetSkill ());
					if (!NewStageModeManager.DoubleSheat) {
						blockmanager.Push ();
					}
				}

				blockmanager.CheckBingo (indexY, indexX, cardNum);

				if(blockmanager.stageModeManager.searchSkilCount <= 0){
					blockmanager.stageModeManager.searchSkillFlag = false;
				}

				return;
			}

		}
		// Reached when no called number matches, including after a bee launch or a shuffle.
		blockmanager.stageModeManager.Miss ();
	}

	/// <summary>
	/// Holds the bee on ballTarget for another 1 s, then calls MinusBall.
	/// </summary>
	public void Stay(){
		iTween.MoveTo (gimmickSprite.gameObject, iTween.Hash (
			"x", ballTarget.transform.position.x, 
			"y", ballTarget.transform.position.y, 
			"time", 1f, 
			"easeType", iTween.EaseType.linear,
			"oncomplete", "MinusBall",
			"oncompletetarget", this.gameObject));
	}

	/// <summary>
	/// Costs one zanki and returns the bee sprite to the centre of the cell.
	/// </summary>
	public void MinusBall(){
		animeflag = false;
		ballParticle.Play ();
		blockmanager.stageModeManager.zanki--;
		gimmickSprite.transform.localPosition = Vector3.zero;
	}


	// TurnMove
	private static bool openflagturn = true;  

	/// <summary>
	/// Trace from the reset state: turnNum goes 1 through 5, the direction flips, it comes back
	/// down to -1, and the cycle restarts.
	/// </summary>
	public static void TurnMoveOn(){

			if(openflagturn){
				turnNum++;
				if(turnNum >= 5){
					openflagturn = false;
				}
			}else{
				turnNum--;
				if(turnNum <= -1){
					openflagturn = true;
				}
			}
	}

	// MoveAnime
	bool moveflag = false;

	/// <summary>
	/// Tries up to 10000 random cells in the 5×5 grid. A candidate is accepted only if it is not
	/// bingo, not moving and not a Move cell, and randX+1 and randY+1 differ from this cell's
	/// indexX and indexY. moveCount returns to 5 whether or not a swap happened.
	/// </summary>
	public void MoveBlock() {
		int clearCount = 0;
		while (true) {
			clearCount++;
			int randY = Random.Range (0, 5);
			int randX = Random.Range (0, 5);
			if (indexX != (randX+1) && indexY != (randY+1) && !blockmanager.blocksList [cardNum] [randY, randX].bingoflag
				&& !blockmanager.blocksList [cardNum] [randY, randX].moveflag && blockmanager.blocksList[cardNum] [randY, randX].type != BlockType.Move) {
				
				// Both cells tween over 1.2 s to each other's local positions. MoveEnd, called on
				// each moved object, clears its moveflag.
				iTween.MoveTo (blockmanager.blocksList[cardNum] [indexY, indexX].gameObject, iTween.Hash (
					"y", blockmanager.blocksList [cardNum] [randY, randX].transform.localPosition.y, 
					"x", blockmanager.blocksList [cardNum] [randY, randX].transform.localPosition.x, 
					"islocal", true,
					"time", 1.2f, "oncompletetarget", blockmanager.blocksList [cardNum] [indexY, indexX].gameObject, "oncomplete", "MoveEnd"));
				iTween.MoveTo (blockmanager.blocksList [cardNum] [randY, randX].gameObject, iTween.Hash (
					"y", blockmanager.blocksList [cardNum] [indexY, indexX].transform.localPosition.y, 
					"x", blockmanager.blocksList [cardNum] [indexY, indexX].transform.localPosition.x, 
					"islocal", true,
					"time", 1.2f, "oncompletetarget", blockmanager.blocksList [cardNum] [randY, randX].gameObject, "oncomplete", "MoveEnd"));
				moveflag = true;
				blockmanager.blocksList [cardNum] [randY, randX].moveflag = true;

				// The partner's indices are saved before they are overwritten. This lets this cell
				// take them after the two grid slots are exchanged.
				NewBlock block = blockmanager.blocksList [cardNum] [randY, randX];
				var beforeIndexX = block.indexX;
				var beforeIndexY = block.indexY;

				blockmanager.blocksList [cardNum] [randY, randX].indexX = indexX;
				blockmanager.blocksList [cardNum] [randY, randX].indexY = indexY;
				blockmanager.blocksList [cardNum] [randY, randX] = blockmanager.blocksList [cardNum] [indexY, indexX];
				blockmanager.blocksList [cardNum] [indexY, indexX] = block;

				indexY = beforeIndexY;
				indexX = beforeIndexX;

				moveCount = 5;
				break;
			}
			if (clearCount > 10000){
				moveCount = 5;
				break;
			}
		}
	}

	/// <summary>
	/// Same swap as MoveBlock, but on blockmanager.blocks, while the candidate checks still read
	/// blocksList[cardNum]. If this cell is already moving, no candidate passes and the loop gives
	/// up after the try limit.
	/// </summary>
	public void MoveAllBlock() {
		int clearCount = 0;
		while (true) {
			clearCount++;
			int randY = Random.Range (0, 5);
			int randX = Random.Range (0, 5);
			if (indexX != (randX+1) && indexY != (randY+1) 
				&& !blockmanager.blocksList [cardNum] [randY, randX].bingoflag
				&& !blockmanager.blocksList [cardNum] [randY, randX].moveflag 
				&& blockmanager.blocksList[cardNum] [randY, randX].type != BlockType.Move && !moveflag) {
				iTween.MoveTo (blockmanager.blocks [indexY, indexX].gameObject, iTween.Hash (
					"y", blockmanager.blocks [randY, randX].transform.localPosition.y, 
					"x", blockmanager.blocks [randY, randX].transform.localPosition.x, 
					"islocal", true,
					"time", 1.2f, "oncompletetarget", blockmanager.blocks [indexY, indexX].gameObject, "oncomplete", "MoveEnd"));
				iTween.MoveTo (blockmanager.blocks [randY, randX].gameObject, iTween.Hash (
					"y", blockmanager.blocks [indexY, indexX].transform.localPosition.y, 
					"x", blockmanager.blocks [indexY, indexX].transform.localPosition.x, 
					"islocal", true,
					"time", 1.2f, "oncompletetarget", blockmanager.blocks [randY, randX].gameObject, "oncomplete", "MoveEnd"));
				moveflag = true;
				blockmanager.blocks [randY, randX].moveflag = true;

				NewBlock block = blockmanager.blocks [randY, randX];
				var beforeIndexX = block.indexX;
				var beforeIndexY = block.indexY;

				blockmanager.blocks [randY, randX].indexX = indexX;
				blockmanager.blocks [randY, randX].indexY = indexY;
				blockmanager.blocks [randY, randX] = blockmanager.blocks [indexY, indexX];
				blockmanager.blocks [indexY, indexX] = block;

				indexY = beforeIndexY;
				indexX = beforeIndexX;
				break;
			}
			if (clearCount > 10000)
				break;
		}
	}

	void MoveEnd() {
		moveflag = false;
	}

	/// <summary>
	/// Counts down only on unpunched Move cells, refreshing the countdown frame to match.
	/// </summary>
	public void MoveCountDown(){
		if(type != BlockType.Move || hole){
			return;
		}
		moveCount--;

		gimmickSprite.spriteName = "n_gimmick_3_3_"+moveCount;
	}



	[HideInInspector]
	public int blockColor;
	private float posMoveY;

	/// <summary>
	/// Only stores the value in blockColor.
	/// </summary>
	public void ChangeBlockColor(int color) {
		blockColor = color;

	}
}
