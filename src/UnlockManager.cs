/*
 * Fills and opens a shared unlock popup for three cases: battle mode unlocked after stage 2 in
 * world mode, a newly unlocked dog, and a cleared achievement. Each case picks Japanese or English
 * text through MainManager and sets the item sprite, either directly or through
 * BuyDiamondWindow.SetSpriteName. It then calls OpenUnlockWindow, which writes the labels and
 * reopens the window.
 */
using UnityEngine;

public class UnlockManager : MonoBehaviour {
	Vector3 vecTemp;

	public MessageWindow unlockWindow;
	public UISprite unlockTitleSprite;
	public UISprite unlockItemSprite;
	public UILabel unlockItemName;
	public UILabel unlockPowerText;
	public GameObject okButton;		// ホームへ
	public GameObject strokeButton;	// 撫でる


	void Awake()
	{
	}

	void Start () {
	}
	
	void Update () {
	}

	/// <summary>
	/// The title text goes to the item-name label and the main text to the power label. An empty
	/// sprite name keeps whatever sprite is already set, which UnlockCat relies on after setting
	/// the sprite itself.
	/// </summary>
	public void OpenUnlockWindow(string unlockItemSpriteName,string unlockItemItemName,string unlockPowerText,int maxLine)
	{
		if(unlockItemSpriteName != string.Empty)
		{
			this.unlockItemSprite.spriteName = unlockItemSpriteName;
		}
		this.unlockItemName.text = unlockItemItemName;

		this.unlockPowerText.text = unlockPowerText ;
		this.unlockPowerText.maxLineCount = maxLine;
		this.unlockPowerText.width = 395;
		// A window that is already open is deactivated first, so Open runs on it again with the
		// new contents.
		if(this.unlockWindow.openFlag)
		{
			this.unlockWindow.gameObject.SetActive(false);
		}
		this.unlockWindow.Open();
	}

	// アトラスを置き換える
	private void ChangeUnlockItemSpriteAtlas(int catNo)
	{
		// スプライト名
		BuyDiamondWindow.SetSpriteName(this.unlockItemSprite, BuyDiamondWindow.Category.Cat, catNo);

		// Zをもとに戻す
		this.vecTemp = this.unlockItemSprite.transform.localPosition;
		// Only z is changed; x and y are kept from the current position.
		this.vecTemp.z = -500f;
		this.unlockItemSprite.transform.localPosition = this.vecTemp;
	}



	// ----------------------------------------------------------------------------
	// アンロックアイテムの統合確認.
	public void CheckUnlockItem()
	{
		// ワールドモードでなければ以下処理は飛ばす.
		if( WorldManager.worldMode != WorldManager.WorldMode.WORLD_MODE )
			return;

		// Only stage 2 triggers a popup here, showing the battle sprite and saving afterwards.
		int stageNo = WorldManager.GetStageNumber ();
		string mainText		= "";
		string titleText	= "";

		// ステージ番号ごとにif処理
		if (stageNo == 2) {
			if( MainManager.instance.GetLanguageIsJapanese(false) )
			{
				// キャプション
				titleText	= "バトルモードが開放されました！";
				mainText	= "さぁ戦いましょう！";
			}
			else
			{
				// キャプション
				titleText	= "Battle mode has been open!";
				mainText	= "Let's fight Now!";
			}

			OpenUnlockWindow ("battle", titleText, mainText, 1);
			SaveData.instance.Save ();
		}
	}

	public void CheckUnlockCat()
	{
		// ワールドモードでなければ以下処理は飛ばす.
		if( WorldManager.worldMode != WorldManager.WorldMode.WORLD_MODE )
			return;

		int stageNo = WorldManager.GetStageNumber ();


		Mst_Cat cat = null;
		if(cat != null)
		{
			// 解放した猫がいるかどうか確認（念のため）
			Tbl_User_Item item = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, cat.image_id, 0);
			if(item != null)
			{
				// 猫の解放アニメーション
				UnlockCat(cat.image_id);
			}
		}
	}

	// 猫の解放アニメーション
	public void UnlockCat(int catNo)
	{
		strokeButton.SetActive(true);
		// The shift is added to the current position, so the OK button moves another 100 units
		// left on every call.
		this.okButton.transform.localPosition += Vector3.left * 100;

		string mainText	= "";
		string titleText	= "";

		if(MainManager.instance.GetLanguageIsJapanese(false))
		{
			titleText	= "新種類解放！";
			mainText	= "新しいわんこを\nなでなでしよう！";
		}
		else
		{
			titleText	= "Get new Dog!";
			mainText	= "Let's pat a new dog!";
		}


		// ネコのアイコンを差し替える
		ChangeUnlockItemSpriteAtlas(catNo);

		// The sprite name is empty so that the sprite set just above is kept.
		OpenUnlockWindow (string.Empty, titleText, mainText, 2);
	}


	public void UnlockAchieve(BuyDiamondWindow.Category category, int itemId, int itemNum)
	{
		string mainText		= "";
		string titleText	= "";
		string atlasName	= "";

		// スプライト名
		atlasName = BuyDiamondWindow.SetSpriteName(this.unlockItemSprite, category, itemId);

		// テキストアトラスの切り替え
		if (this.unlockTitleSprite != null)
		{
			// Only the achievement case swaps the title sprite, and only when one is assigned.
			this.unlockTitleSprite.spriteName = MainManager.instance.GetLanguageIsJapanese(false) ? "tx_achieve_jp" : "tx_achieve" ;
		}

		if( MainManager.instance.GetLanguageIsJapanese(false) )
		{
			titleText	= "達成！";
			mainText	= "報酬を受け取ろう！";
		}
		else
		{
			titleText	= "Clear!";
			mainText	= "Get the item!";
		}


		// The name returned by SetSpriteName is applied again as the sprite name by
		// OpenUnlockWindow.
		OpenUnlockWindow (atlasName, titleText, mainText, 1);
	}


	void GoCage()
	{
		// The static flag is set before the Cage scene is loaded.
		CatSelectWindow.CatSelectOpenFlag=true;
		SceneManager2.instance.Load("Cage");
	}
}
