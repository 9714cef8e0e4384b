/*
 * Drives one entry in the shop list. Init sets its icon and count from the static item table entry
 * chosen by itemType. Update rewrites its labels, lock display and buttons every frame from
 * useFlag, haveFlag and lockFlag, which this code reads but never sets. Click toggles whether an
 * owned item is in use: it writes the change through SaveData, swaps the cage sprite when a
 * CageManager is assigned, and has the shop window rebuild its list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public CageManager cageManager;
    public ShopWindow shopWindow;
    public BuyDiamondButton buyDiamondButton;
    public BuyDiamondButton.ItemType itemType;
    public BuyDiamondWindow.Category category;

    public GameObject useButton;
    public UISprite itemSprite;
    public UISprite lockSprite;
    public UILabel priceLabel;
    public UILabel descriptionLabel;
    public UILabel addNumLabel;
    public UILabel useLabel;
    public UILabel useButtonLabel;
    public UISprite useButtonSprite;
    public UILabel gradeLabel;

    public bool useFlag;
    public bool haveFlag;
    public bool lockFlag;

    public int unlockLevel;

    /// <summary>
    /// A zero width means the sprite's original size is not recorded yet; Init records it once so
    /// that switching back from the cat size restores it.
    /// </summary>
    Vector2 defaultSize = new Vector2(0, 0);
    /// <summary>
    /// Square size in pixels for cat icons.
    /// </summary>
    int catIconSize = 80;

    void Awake()
    {
    }

    void Start()
    {
        Init();
    }

    public void Init()
    {
        // Without a buy button the entry is not set up, and Update returns early for the same
        // reason.
        if (buyDiamondButton == null)
        {
            return;
        }

        int id = (int)itemType;
        buyDiamondButton.itemType = itemType;

        BuyDiamondButton.SetAtlas(BuyDiamondButton.itemList[id], itemSprite);
        addNumLabel.text = "x" + BuyDiamondButton.itemList[id].addNum;

        if (defaultSize.x == 0)
        {
            defaultSize = new Vector2(itemSprite.width, itemSprite.height);
        }

        if (category == BuyDiamondWindow.Category.Cat)
        {
            itemSprite.SetDimensions(catIconSize, catIconSize);
            // Cat items build their sprite name from addNum, e.g. addNum 4 gives dog_4_1, instead
            // of using the table's itemSpriteName.
            itemSprite.spriteName = "dog_" + BuyDiamondButton.itemList[id].addNum + "_1";
        }
        else
        {
            itemSprite.SetDimensions((int)defaultSize.x, (int)defaultSize.y);
            itemSprite.spriteName = BuyDiamondButton.itemList[id].itemSpriteName;
        }

        // The object is renamed to the item's English title.
        gameObject.name = BuyDiamondButton.itemList[id].titleEN;
    }

    void Update()
    {
        if (buyDiamondButton == null)
        {
            return;
        }

        // These texts are rebuilt every frame, so language or flag changes show up without calling
        // Init again.
        descriptionLabel.text = BuyDiamondButton.GetDescriptionText(itemType);

        //使用ラベル
        if (useLabel != null)
        {
            if (category == BuyDiamondWindow.Category.Cat)
            {
                useLabel.gameObject.SetActive(false);
            }
            else
            {
                useLabel.gameObject.SetActive(useFlag);
                if (haveFlag && useFlag)
                {
                    useLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "使用中" : "Use";
                }
            }
        }

        if (gradeLabel != null)
        {
            gradeLabel.gameObject.SetActive(true);

            int id = (int)itemType;
            if (category == BuyDiamondWindow.Category.Cat)
            {
                // A locked cat shows its unlock level in red; an unlocked cat shows no grade text.
                if (lockFlag)
                {
                    gradeLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "レベル" + BuyDiamondButton.itemList[id].unlockLevel : "Level" + BuyDiamondButton.itemList[id].unlockLevel;
                    gradeLabel.color = Color.red;
                }
                else
                {
                    gradeLabel.text = string.Empty;
                    gradeLabel.color = Color.white;
                }
            }
            else
            {
                if (lockFlag)
                {
                    // A locked non-cat item asks for the previous grade, so addNum 3 reads Buy
                    // Grade2, while an unlocked one shows its own grade.
                    gradeLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "グレード" + (BuyDiamondButton.itemList[id].addNum - 1) + "購入" : "Buy Grade" + (BuyDiamondButton.itemList[id].addNum - 1);
                    gradeLabel.color = Color.red;
                }
                else
                {
                    gradeLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "グレード" + (BuyDiamondButton.itemList[id].addNum) : "Grade" + (BuyDiamondButton.itemList[id].addNum);
                    gradeLabel.color = Color.white;
                }
            }

        }

        priceLabel.text = BuyDiamondButton.GetPriceButtonText(itemType, BuyDiamondButton.itemList[(int)itemType].currency);

        if (lockSprite != null)
        {
            // A locked item is greyed and shows the lock sprite.
            lockSprite.gameObject.SetActive(lockFlag);
            if (lockFlag)
            {
                itemSprite.color = Color.grey;
            }
            else
            {
                itemSprite.color = Color.white;
            }
        }

        //購入ボタン
        buyDiamondButton.gameObject.SetActive(!lockFlag && !haveFlag);

        //使用ボタン
        if (useButton != null)
        {
            // Only owned items get the use button. For cats it shows a fixed grey unlocked label.
            // For other categories it shows remove or select, and an in-use item of a
            // NotRemoveItem category shows a grey in-use label in place of remove.
            useButton.SetActive(haveFlag);
            if (useButtonLabel != null)
            {
                if (category == BuyDiamondWindow.Category.Cat)
                {
                    useButtonSprite.color = Color.gray;
                    useButtonLabel.color = Color.gray;
                    useButtonLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "解放ずみ" : "Unlockd";
                }
                else
                {
                    useButtonLabel.color = Color.white;

                    if (useFlag)
                    {
                        useButtonLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "はずす" : "Remove";
                        useButtonSprite.color = new Color(0f, 1f, 0.2f);
                        if (NotRemoveItem())
                        {
                            useButtonLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "使用中" : "Use";
                            useButtonLabel.color = Color.gray;
                            useButtonSprite.color = Color.gray;
                        }
                    }
                    else
                    {
                        useButtonLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "配置する" : "Select";
                        useButtonSprite.color = new Color(1f, 1f, 1f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// True for Ground, Food and BackGround, whose items cannot be deselected while in use.
    /// </summary>
    bool NotRemoveItem()
    {
        if (category == BuyDiamondWindow.Category.Ground || category == BuyDiamondWindow.Category.Food || category == BuyDiamondWindow.Category.BackGround)
        {
            return true;
        }

        return false;
    }

    void Click()
    {
        // Nothing happens for a locked or unowned item, for an in-use item of a NotRemoveItem
        // category, or for an owned cat.
        if (lockFlag || !haveFlag)
        {
            return;
        }

        //選択解除できないアイテムの場合
        if (NotRemoveItem() && useFlag)
        {
            return;
        }

        if (haveFlag && category == BuyDiamondWindow.Category.Cat)
        {
            return;
        }

        // Maps the shop category to the storage category by its offset from Cat, so Cat becomes 1
        // and each later enum member one higher.
        ORMAccess.CategoryType categoryType = (ORMAccess.CategoryType)(category - BuyDiamondWindow.Category.Cat + 1);
        // addNum is used as the item's id in storage.
        int itemId = BuyDiamondButton.itemList[(int)itemType].addNum;

        // An in-use item is set back to Get.
        if (useFlag)
        {
            SaveData.instance.UpdateItemUseFlag(categoryType
                , itemId
                , 0
                , ORMAccess.UseFlagType.Get);
        }
        else
        {
            // Before this item is selected, every stored item of the category whose use_flag is 0
            // is set to Get, and then this item is set to Cage1.
            List<Tbl_User_Item> list = SaveData.instance.oRMAccess.GetDataItemList(categoryType);

            for (int i = 0, count = list.Count; i < count; i++)
            {
                if (list[i] == null)
                {
                    continue;
                }

                if (list[i].use_flag == 0)
                {
                    SaveData.instance.UpdateItemUseFlag(categoryType
                    , list[i].item_id
                    , 0
                    , ORMAccess.UseFlagType.Get);
                }
            }

            SaveData.instance.UpdateItemUseFlag(categoryType
                , itemId
                , 0
                , ORMAccess.UseFlagType.Cage1);
        }

        if (cageManager != null)
        {
            if (useFlag)
            {
                // Passes -1 in place of the item id when the clicked item was in use.
                itemId = -1;
            }

            cageManager.ChangeFurnitureSprite(category, itemId);
        }


        // Rebuilding the list lets every entry pick up the changed use state.
        shopWindow.CreateShopitemList();

    }
}
