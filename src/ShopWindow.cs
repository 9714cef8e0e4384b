using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The cage's shop: one tab a category (dogs and each kind of furniture), one ShopItem a grade.
/// </summary>
public class ShopWindow : MonoBehaviour
{
	public MessageWindow window;
	public ShopItem shopItemBase;
	public List<ShopItem> shopItemList = new List<ShopItem>();
	public UILabel tabLabel;

	public BuyDiamondWindow.Category category = BuyDiamondWindow.Category.Bed;

	// 行の間隔
	public float itemSpace = 120f;

	/// <summary>
	/// Shows a category's tab (a button's message with the category's name, for example "Bed").
	/// </summary>
	public void SelectTab(string categoryName)
	{
		category = (BuyDiamondWindow.Category)System.Enum.Parse(typeof(BuyDiamondWindow.Category), categoryName);
		BuyDiamondWindow.UpdateTabKeyValue(category);
		CreateShopitemList();
	}

	/// <summary>
	/// Builds the rows of the tab from what the player has: owned, placed, and locked (a dog
	/// above the player's level, or a grade whose grade below is not owned). The header's furniture
	/// shop button sends it as it opens the window (Header.OpenFurnitureShopWindow).
	/// </summary>
	public void CreateShopitemList()
	{
		BuyDiamondWindow.SetTabLabel(tabLabel, category);

		int num = BuyDiamondWindow.GetItemNum(category);
		BuyDiamondButton.ItemType first = BuyDiamondWindow.GetItemType(category);
		ORMAccess.CategoryType type = (ORMAccess.CategoryType)(category - BuyDiamondWindow.Category.Cat + 1);

		for(int i = shopItemList.Count; i < num; i++)
		{
			ShopItem item = (Instantiate(shopItemBase.gameObject) as GameObject).GetComponent<ShopItem>();
			item.transform.parent = shopItemBase.transform.parent;
			item.transform.localScale = shopItemBase.transform.localScale;
			item.transform.localPosition = shopItemBase.transform.localPosition + Vector3.down * (itemSpace * i);
			shopItemList.Add(item);
		}
		shopItemBase.gameObject.SetActive(false);

		bool haveBelow = true;
		for(int i = 0; i < shopItemList.Count; i++)
		{
			ShopItem item = shopItemList[i];
			item.gameObject.SetActive(i < num);
			if(i >= num)
			{
				continue;
			}

			item.itemType = first + i;
			item.category = category;
			BuyDiamondButton.Item data = BuyDiamondButton.itemList[(int)item.itemType];
			Tbl_User_Item row = SaveData.instance.oRMAccess.GetDataItemOne(type, data.addNum, 0);

			item.haveFlag = row != null;
			item.useFlag = row != null && row.use_flag == (int)ORMAccess.UseFlagType.Cage1;
			if(category == BuyDiamondWindow.Category.Cat)
			{
				item.lockFlag = !item.haveFlag && SaveData.instance.data.level < data.unlockLevel;
			}
			else
			{
				item.lockFlag = !item.haveFlag && !haveBelow;
			}
			haveBelow = item.haveFlag;
			item.unlockLevel = data.unlockLevel;
			item.Init();
		}
	}
}
