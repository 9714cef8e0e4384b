using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The cards and the balls of a stage: deals the 5x5 cards from the stage's row (StageData /
/// DifficultStageData through WorldManager), calls the balls in the order ary2 and counts the
/// bingo lines.
/// </summary>
public class NewBlockManager : MonoBehaviour {

	public NewStageModeManager stageModeManager;
	public NewBallManager ballManager1;
	public AudioSource hole;
	public TimeGauge timeGauge;

	// カード（25マスずつ、行順に並んだ子）
	public List<GameObject> cardList = new List<GameObject>();

	// 1枚目のカード [縦, 横]（配るときに作る）
	[System.NonSerialized]
	public NewBlock[,] blocks;
	[System.NonSerialized]
	public List<NewBlock[,]> blocksList = new List<NewBlock[,]>();

	// ボールの出る順番と出た数
	public int[] ary2 = new int[0];
	public int pushNum;

	// クリアマスの数
	public int clearMathMax;

	// 1球の持ち時間（秒）
	public float pushTime = 5f;
	private float pushTimer;

	// スキルゲージの1マス分
	public float skillAdd = 0.1f;

	// 盤のない行で使う盤
	public string defaultBlocks = "000000000000f000000000000";


	public bool TutorialFlg {
		get { return WorldManager.worldMode == WorldManager.Mode.Tutorial; }
	}

	void Awake() {
		int cardNum = NewStageModeManager.DoubleSheat ? 2 : 1;
		for (int i = 0; i < cardList.Count; i++) {
			cardList[i].SetActive(i < cardNum);
		}
		InitStage(Mathf.Min(cardNum, cardList.Count));
	}

	void Update() {
		if (NewStageModeManager.gameMode != NewStageModeManager.GameMode.Ready || pushNum == 0) {
			return;
		}
		// The time skill slows the clock to half speed for the ball on show.
		pushTimer += stageModeManager.timeSkillFlag ? Time.deltaTime / 2 : Time.deltaTime;
		if (timeGauge != null && timeGauge.gauge != null) {
			timeGauge.gauge.fillAmount = 1f - Mathf.Clamp01(pushTimer / pushTime);
		}
		if (pushTimer >= pushTime) {
			Push();
		}
	}

	string GetData(int stageIndex, StageData.DataOffset offset) {
		return WorldManager.GetStageData(stageIndex, offset);
	}

	/// <summary>
	/// A row without a 25-letter board (an older row) keeps the scene's ball count and goals and
	/// plays defaultBlocks.
	/// </summary>
	void InitStage(int cardNum) {
		int stageIndex = WorldManager.GetStageNumber() - 1;
		string board = GetData(stageIndex, StageData.DataOffset.Blocks);
		if (board.Length == 25) {
			stageModeManager.maxball = int.Parse(GetData(stageIndex, StageData.DataOffset.TouchTotal));
			SetTarget(1, GetData(stageIndex, StageData.DataOffset.Star1Type), GetData(stageIndex, StageData.DataOffset.Star1Value));
			SetTarget(2, GetData(stageIndex, StageData.DataOffset.Star2Type), GetData(stageIndex, StageData.DataOffset.Star2Value));
			SetTarget(3, GetData(stageIndex, StageData.DataOffset.Star3Type), GetData(stageIndex, StageData.DataOffset.Star3Value));
		} else {
			board = defaultBlocks;
		}
		stageModeManager.zanki = stageModeManager.maxball;
		stageModeManager.maxNum10.spriteName = "n_num_" + stageModeManager.maxball / 10;
		stageModeManager.maxNum1.spriteName = "n_num_" + stageModeManager.maxball % 10;

		for (int c = 0; c < cardNum; c++) {
			NewBlock[,] card = new NewBlock[5, 5];
			Transform cardTransform = cardList[c].transform;
			for (int y = 0; y < 5; y++) {
				for (int x = 0; x < 5; x++) {
					NewBlock block = cardTransform.GetChild(y * 5 + x).GetComponent<NewBlock>();
					block.blockmanager = this;
					block.cardNum = c;
					block.indexY = y;
					block.indexX = x;
					card[y, x] = block;
				}
			}
			DealCard(card, board);
			blocksList.Add(card);
		}
		blocks = blocksList[0];
		ary2 = BingoNumbers.CallOrder();
		stageModeManager.InitClearLabel(clearMathMax);
	}

	// 星の条件: 1 ビンゴ数, 2 クリアマス数（* はすべて）, 3 残りボール数, 4 クリアマスすべて
	void SetTarget(int star, string type, string value) {
		NewStageModeManager.ClearTarget target = (NewStageModeManager.ClearTarget)int.Parse(type);
		int num = 0;
		if (value == "*") {
			target = NewStageModeManager.ClearTarget.ClearALL;
		} else {
			num = int.Parse(value);
		}
		switch (star) {
		case 1:
			stageModeManager.star1Target = target;
			stageModeManager.star1Num = num;
			break;
		case 2:
			stageModeManager.star2Target = target;
			stageModeManager.star2Num = num;
			break;
		case 3:
			stageModeManager.star3Target = target;
			stageModeManager.star3Num = num;
			break;
		}
	}

	/// <summary>
	/// Column x holds numbers from 15x+1 to 15x+15, as on a bingo card. Upper-case letters and '1'
	/// are clear cells; 'f' is the open free cell.
	/// </summary>
	void DealCard(NewBlock[,] card, string board) {
		for (int x = 0; x < 5; x++) {
			List<int> column = BingoNumbers.Shuffle(BingoNumbers.Range(x * 15 + 1, 15));
			for (int y = 0; y < 5; y++) {
				NewBlock block = card[y, x];
				char ch = board[y * 5 + x];
				block.type = GetBlockType(ch);
				block.clearBlock = ch == '1' || char.IsUpper(ch);
				if (block.clearBlock) {
					clearMathMax++;
				}
				if (block.type == NewBlock.BlockType.Free) {
					block.hole = true;
					block.free = true;
					block.gameObject.name = "BlockFree";
					continue;
				}
				block.BlockNum = column[y];
				if (block.type == NewBlock.BlockType.Double) {
					block.BlockNum2 = column[5 + y];
				}
				block.gameObject.name = "Block" + block.BlockNum;
			}
		}
	}

	static NewBlock.BlockType GetBlockType(char ch) {
		switch (char.ToLower(ch)) {
		case 'f': return NewBlock.BlockType.Free;
		case 'd': return NewBlock.BlockType.Double;
		case 's': return NewBlock.BlockType.Skill;
		case 'm': return NewBlock.BlockType.Move;
		case 'b': return ch == 'B' ? NewBlock.BlockType.Bomb : NewBlock.BlockType.Unbreakable;
		case 'r': return NewBlock.BlockType.Roll;
		case 'c': return NewBlock.BlockType.Close;
		case 'g': return NewBlock.BlockType.Glass;
		case 't': return NewBlock.BlockType.Turn;
		case 'l': return NewBlock.BlockType.Vertical;
		case 'i': return NewBlock.BlockType.Bee;
		case 'h': return NewBlock.BlockType.Memory;
		case 'a': return NewBlock.BlockType.AllShuffle;
		case 'o': return ch == 'O' ? NewBlock.BlockType.TurnShutter : NewBlock.BlockType.TimeShutter;
		case 'w': return NewBlock.BlockType.Worm;
		}
		return NewBlock.BlockType.Normal;
	}

	/// <summary>
	/// Calls the next ball. With no ball left the stage goes to End (the continue window).
	/// </summary>
	public void Push() {
		if (stageModeManager.zanki <= 0 || pushNum >= ary2.Length) {
			if (NewStageModeManager.gameMode == NewStageModeManager.GameMode.Ready || NewStageModeManager.gameMode == NewStageModeManager.GameMode.Bingo) {
				NewStageModeManager.gameMode = NewStageModeManager.GameMode.End;
			}
			return;
		}
		ballManager1.num = ary2[pushNum];
		pushNum++;
		stageModeManager.zanki--;
		ballManager1.ChangeSprite();
		ballManager1.PushAnimation();
		pushTimer = 0f;
		stageModeManager.timeSkillFlag = false;

		NewBlock.TurnMoveOn();
		for (int c = 0; c < blocksList.Count; c++) {
			foreach (NewBlock block in blocksList[c]) {
				block.MoveCountDown();
			}
			foreach (NewBlock block in (NewBlock[,])blocksList[c].Clone()) {
				if (block.type == NewBlock.BlockType.Move && !block.hole && block.moveCount <= 0) {
					block.MoveBlock();
				}
			}
		}
	}

	public float GetSkill() {
		return skillAdd;
	}

	static bool IsOpen(NewBlock block) {
		return block.hole || block.type == NewBlock.BlockType.Unbreakable || block.type == NewBlock.BlockType.Skill;
	}

	/// <summary>
	/// Checks the row, the column and the diagonals through the opened cell. Each new line adds one
	/// bingo; a skill cell in it opens and fills the skill gauge.
	/// </summary>
	public void CheckBingo(int y, int x, int cardNum) {
		int lines = CheckLine(cardNum, y, 0, 0, 1) + CheckLine(cardNum, 0, x, 1, 0);
		if (x == y) {
			lines += CheckLine(cardNum, 0, 0, 1, 1);
		}
		if (x + y == 4) {
			lines += CheckLine(cardNum, 0, 4, 1, -1);
		}
		if (lines == 0) {
			return;
		}
		stageModeManager.score.currentValue += lines;
		if (!Block.muteFlag) {
			stageModeManager.Bingo.Play();
		}
		if (stageModeManager.CheckClear()) {
			NewStageModeManager.gameMode = NewStageModeManager.GameMode.Result;
		} else if (NewStageModeManager.gameMode == NewStageModeManager.GameMode.Ready || NewStageModeManager.gameMode == NewStageModeManager.GameMode.End) {
			NewStageModeManager.gameMode = NewStageModeManager.GameMode.Bingo;
		}
	}

	int CheckLine(int cardNum, int y, int x, int dy, int dx) {
		NewBlock[,] card = blocksList[cardNum];
		for (int i = 0; i < 5; i++) {
			if (!IsOpen(card[y + dy * i, x + dx * i])) {
				return 0;
			}
		}
		if (!countedLines.Add(cardNum * 1000 + y * 100 + x * 10 + (dy + 1) * 3 + (dx + 1))) {
			return 0;
		}
		for (int i = 0; i < 5; i++) {
			NewBlock block = card[y + dy * i, x + dx * i];
			block.bingoflag = true;
			if (block.type == NewBlock.BlockType.Skill && !block.hole) {
				block.hole = true;
				stageModeManager.SkillGaugeAdd(1f);
			}
			// Painted again in the bingo colour on its next Update.
			block.effect = false;
		}
		return 1;
	}

	// 数えたビンゴの列
	private HashSet<int> countedLines = new HashSet<int>();

	/// <summary>
	/// Every bomb not yet open goes off: it and the cells around it open (walls stay).
	/// </summary>
	public void BombAnimation() {
		for (int c = 0; c < blocksList.Count; c++) {
			NewBlock[,] card = blocksList[c];
			List<NewBlock> bombs = new List<NewBlock>();
			foreach (NewBlock block in card) {
				if (block.type == NewBlock.BlockType.Bomb && !block.hole) {
					bombs.Add(block);
				}
			}
			foreach (NewBlock bomb in bombs) {
				for (int y = bomb.indexY - 1; y <= bomb.indexY + 1; y++) {
					for (int x = bomb.indexX - 1; x <= bomb.indexX + 1; x++) {
						if (y < 0 || y > 4 || x < 0 || x > 4) {
							continue;
						}
						NewBlock block = card[y, x];
						if (block.hole || block.type == NewBlock.BlockType.Unbreakable) {
							continue;
						}
						block.hole = true;
						CheckBingo(y, x, c);
					}
				}
			}
		}
		if (!SaveData.instance.data.muteFlag) {
			hole.Play();
		}
	}

	/// <summary>
	/// The numbers of the cells not yet open change places on each card.
	/// </summary>
	public void AllShuffle() {
		for (int c = 0; c < blocksList.Count; c++) {
			List<NewBlock> closed = new List<NewBlock>();
			List<int> numbers = new List<int>();
			foreach (NewBlock block in blocksList[c]) {
				if (!block.hole && block.type != NewBlock.BlockType.Double && block.type != NewBlock.BlockType.AllShuffle && block.BlockNum > 0) {
					closed.Add(block);
					numbers.Add(block.BlockNum);
				}
			}
			BingoNumbers.Shuffle(numbers);
			for (int i = 0; i < closed.Count; i++) {
				closed[i].BlockNum = numbers[i];
				closed[i].gameObject.name = "Block" + numbers[i];
			}
		}
	}

	// No screen of this game enters Mode.Tutorial, so the tutorial has no steps to advance.
	public void TutorialNext() {
	}
}
