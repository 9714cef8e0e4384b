using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The cage scene: the dog shown in the cage, the furniture placed in it, and the windows of the
/// dog list.
/// </summary>
public class CageManager : MonoBehaviour
{
	// 持っているわんこの数（ヘッダーに出す）
	public static int catNum;

	// わんこを迎えた後か（ヘッダーの実績ボタン）
	public static bool CatTutorialFlag;

	public CatManager cat;
	public CatSelectWindow catSelectWindow;
	public CatStatusWindow catStatusWindow;

	// わんこの説明と購入の案内
	public MessageWindow catOpenWindow;

	// わんこが歩ける広さ（中心からの半分の幅と高さ）
	public float wallWidth = 250f;
	public float wallHeight = 150f;

	public UISprite bedSprite;
	public UISprite bowlSprite;
	public UISprite poolSprite;
	public UISprite groundSprite;
	public UISprite toySprite;
	public UISprite foodSprite;
	public UISprite backGroundSprite;
	public UISprite fenceSprite;
	public UISprite hurdleSprite;

	static readonly BuyDiamondWindow.Category[] FurnitureCategories = {
		BuyDiamondWindow.Category.Bed, BuyDiamondWindow.Category.Bowl, BuyDiamondWindow.Category.Pool,
		BuyDiamondWindow.Category.Ground, BuyDiamondWindow.Category.Toy, BuyDiamondWindow.Category.Food,
		BuyDiamondWindow.Category.BackGround, BuyDiamondWindow.Category.Fence, BuyDiamondWindow.Category.Hurdle,
	};

	void Start()
	{
		InitFurniture();

		SaveData.instance.LoadUserCat();
		catNum = SaveData.instance.userCatList.Count;
		CatTutorialFlag = catNum > 0;

		cat.InitWall(wallWidth, wallHeight, 0, 0);
		cat.ChangeCatCage();
	}

	/// <summary>
	/// Puts each category's placed furniture in the cage. The ground, the food and the background
	/// can never be empty (ShopItem only swaps them), so grade 1 of each is given and placed when
	/// the player has none.
	/// </summary>
	void InitFurniture()
	{
		for(int i = 0; i < FurnitureCategories.Length; i++)
		{
			BuyDiamondWindow.Category category = FurnitureCategories[i];
			ORMAccess.CategoryType type = (ORMAccess.CategoryType)(category - BuyDiamondWindow.Category.Cat + 1);
			List<Tbl_User_Item> list = SaveData.instance.oRMAccess.GetDataItemList(type);

			if(list.Count == 0 && (category == BuyDiamondWindow.Category.Ground || category == BuyDiamondWindow.Category.Food || category == BuyDiamondWindow.Category.BackGround))
			{
				MainManager.instance.GetCatGift(type, 1, 0);
				SaveData.instance.UpdateItemUseFlag(type, 1, 0, ORMAccess.UseFlagType.Cage1);
				list = SaveData.instance.oRMAccess.GetDataItemList(type);
			}

			int itemId = -1;
			for(int j = 0; j < list.Count; j++)
			{
				if(list[j].use_flag == (int)ORMAccess.UseFlagType.Cage1)
				{
					itemId = list[j].item_id;
					break;
				}
			}
			ChangeFurnitureSprite(category, itemId);
		}
	}

	/// <summary>
	/// Shows grade itemId of a furniture category in the cage; -1 clears the category.
	/// </summary>
	public void ChangeFurnitureSprite(BuyDiamondWindow.Category category, int itemId)
	{
		UISprite sprite = GetFurnitureSprite(category);
		if(sprite == null)
		{
			return;
		}

		sprite.gameObject.SetActive(itemId > 0);
		if(itemId > 0)
		{
			sprite.atlas = MainManager.instance.catAtlasList.shopAtlas;
			sprite.spriteName = BuyDiamondWindow.GetItemSpriteName(category, itemId);
		}
	}

	UISprite GetFurnitureSprite(BuyDiamondWindow.Category category)
	{
		switch(category)
		{
		case BuyDiamondWindow.Category.Bed: return bedSprite;
		case BuyDiamondWindow.Category.Bowl: return bowlSprite;
		case BuyDiamondWindow.Category.Pool: return poolSprite;
		case BuyDiamondWindow.Category.Ground: return groundSprite;
		case BuyDiamondWindow.Category.Toy: return toySprite;
		case BuyDiamondWindow.Category.Food: return foodSprite;
		case BuyDiamondWindow.Category.BackGround: return backGroundSprite;
		case BuyDiamondWindow.Category.Fence: return fenceSprite;
		case BuyDiamondWindow.Category.Hurdle: return hurdleSprite;
		}
		return null;
	}

	/// <summary>
	/// Places dog (catNo, identityNo) in the cage in place of the one shown; false when it is
	/// already the one shown.
	/// </summary>
	public bool ChangeCatAtlas(int catNo, int identityNo, float scale)
	{
		if(cat.catSprite.gameObject.activeSelf && cat.catNo == catNo && cat.identityNo == identityNo)
		{
			return false;
		}

		List<Tbl_User_Item> list = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
		for(int i = 0; i < list.Count; i++)
		{
			if(list[i].use_flag == (int)ORMAccess.UseFlagType.Cage1)
			{
				SaveData.instance.oRMAccess.UpdateItemUseFlag(ORMAccess.CategoryType.Cat, list[i].item_id, list[i].state03, ORMAccess.UseFlagType.Get);
			}
		}
		SaveData.instance.UpdateItemUseFlag(ORMAccess.CategoryType.Cat, catNo, identityNo, ORMAccess.UseFlagType.Cage1);

		cat.scale = scale;
		cat.ChangeCatCage();
		cat.SetDefaultScale();
		return true;
	}

	/// <summary>
	/// Shows a text about a dog; with buyFlag the dog's purchase buttons are shown with it.
	/// </summary>
	public void DispCatOpenDescription(string text, bool buyFlag)
	{
		catOpenWindow.text = text;
		if(catSelectWindow.catBuyButton != null)
		{
			catSelectWindow.catBuyButton.gameObject.SetActive(buyFlag);
		}
		catSelectWindow.diamondButton.gameObject.SetActive(buyFlag);
		catSelectWindow.valueLabel.gameObject.SetActive(buyFlag);
		catOpenWindow.Open();
	}

	/// <summary>
	/// Opens the status of a dog that is not the player's to place (scale in percent).
	/// </summary>
	public void CatOpenCommunication(int catNo, int identityNo, int scale)
	{
		catStatusWindow.Open(catNo, identityNo, scale);
	}
}
