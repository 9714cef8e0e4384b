/*
 * Sells one catalogue entry through a buy window that every button in the scene shares. The static
 * itemList is built once, when the class is first used, and ItemType indexes it. A click copies
 * the entry's texts, sprite, price and currency into BuyDiamondWindow, makes this button's
 * BuySccessItem the window's only success message, and opens the window. Once the window has taken
 * the price, BuySccessItem grants the item and sends the purchase record, with the balance before
 * and after. The static helpers give the price, the price text and the description of any ItemType
 * without needing a button.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A button that sells one item for diamonds or coins through the scene's BuyDiamondWindow.
/// The window takes the price; BuySccessItem then grants the item and sends the history.
/// </summary>
public class BuyDiamondButton : MonoBehaviour
{
	public enum CurrencyType
	{
		Cash,
		Coin,
	}

	/// <summary>
	/// The index into itemList. Each kind's grades (and the dogs) are consecutive, so that
	/// BuyDiamondWindow.GetItemType(category) + i is grade i + 1.
	/// </summary>
	public enum ItemType
	{
		/// <summary>
		/// MovePlus is index 0, so Cat1 is index 1 and Bed1 is index 23 (1 + 22 dogs), the same
		/// positions CreateItemList fills.
		/// </summary>
		MovePlus,
		Cat1, Cat2, Cat3, Cat4, Cat5, Cat6, Cat7, Cat8, Cat9, Cat10, Cat11,
		Cat12, Cat13, Cat14, Cat15, Cat16, Cat17, Cat18, Cat19, Cat20, Cat21, Cat22,
		Bed1, Bed2, Bed3, Bed4,
		Bowl1, Bowl2, Bowl3, Bowl4,
		Pool1, Pool2, Pool3, Pool4,
		Ground1, Ground2, Ground3, Ground4,
		Food1, Food2, Food3, Food4,
		BackGround1, BackGround2, BackGround3, BackGround4,
		Fence1, Fence2, Fence3, Fence4,
		Hurdle1, Hurdle2, Hurdle3, Hurdle4,
		Toy1, Toy2, Toy3, Toy4,
		LifeUp,
		LifeLimitPlus,
		ContinueTicket,
		EventContinueTicket,
		Hammer,
		Rainbow,
		Bomb,
		Cross,
		Slow,
		Shuffle,
		DoubleCard,
		/// <summary>
		/// Max is the number of entries and is never sold itself.
		/// </summary>
		Max,
	}

	public class Item
	{
		public BuyDiamondWindow.Category category;
		// The count granted; for a dog its number and for furniture its grade (the item id).
		public int addNum;
		public int price;
		public CurrencyType currency;
		public string itemSpriteName;
		public string titleJP;
		public string titleEN;
		public string descriptionJP;
		public string descriptionEN;
		public int unlockLevel;

		public Item(BuyDiamondWindow.Category category, int addNum, int price, CurrencyType currency, string itemSpriteName
		            , string titleJP, string titleEN, string descriptionJP, string descriptionEN, int unlockLevel = 0)
		{
			this.category = category;
			this.addNum = addNum;
			this.price = price;
			this.currency = currency;
			this.itemSpriteName = itemSpriteName;
			this.titleJP = titleJP;
			this.titleEN = titleEN;
			this.descriptionJP = descriptionJP;
			this.descriptionEN = descriptionEN;
			this.unlockLevel = unlockLevel;
		}

		/// <summary>
		/// The result depends on the order of Category: dogs and furniture must lie from Cat up to,
		/// but not including, FurnitureMax. Those are the things the player owns one of, rather
		/// than holds a count of.
		/// </summary>
		public bool IsOwnedThing()
		{
			return category >= BuyDiamondWindow.Category.Cat && category < BuyDiamondWindow.Category.FurnitureMax;
		}
	}

	const int CatNum = 22;
	const int CatPrice = 100;
	/// <summary>
	/// Indexed by grade - 1. With four prices, a furniture category can have at most four grades.
	/// </summary>
	static readonly int[] FurniturePrice = { 300, 800, 1500, 3000 };

	/// <summary>
	/// This order must match the furniture block of ItemType (Bed through Toy), because
	/// CreateItemList appends the entries in this order.
	/// </summary>
	static readonly BuyDiamondWindow.Category[] FurnitureOrder = {
		BuyDiamondWindow.Category.Bed, BuyDiamondWindow.Category.Bowl, BuyDiamondWindow.Category.Pool,
		BuyDiamondWindow.Category.Ground, BuyDiamondWindow.Category.Food, BuyDiamondWindow.Category.BackGround,
		BuyDiamondWindow.Category.Fence, BuyDiamondWindow.Category.Hurdle, BuyDiamondWindow.Category.Toy,
	};

	/// <summary>
	/// Every lookup casts an ItemType to an index into this list. The list lines up with the enum
	/// only while GetItemNum gives each furniture category the four grades the enum names.
	/// </summary>
	public static List<Item> itemList = CreateItemList();

	static List<Item> CreateItemList()
	{
		// The buy window drops the line breaks, so an English line ends in a space.
		List<Item> list = new List<Item>();
		list.Add(new Item(BuyDiamondWindow.Category.MovePlus, 1, 2, CurrencyType.Cash, "move_plus"
			, "ムーブプラス", "Move Plus", "タッチできる回数が\n増えるよ", "More touches \nin the stage"));
		// Dog i sells for diamonds at CatPrice, unlocks at level i, and carries no sprite name:
		// OpenBuyWindow builds "dog_i_1" instead. For example, Cat3 is index 3 with addNum 3,
		// titled "Dog3".
		for(int i = 1; i <= CatNum; ++i)
		{
			list.Add(new Item(BuyDiamondWindow.Category.Cat, i, CatPrice, CurrencyType.Cash, string.Empty
				, "わんこ" + i, "Dog" + i, "新しいわんこを\n迎えるよ", "A new dog \ncomes to your cage", i));
		}
		foreach(BuyDiamondWindow.Category category in FurnitureOrder)
		{
			// For example, Bed grade 2 lands at index 24, costs 800 coins, and is titled "Bed2" or
			// "ベッド2".
			for(int grade = 1; grade <= BuyDiamondWindow.GetItemNum(category); ++grade)
			{
				list.Add(new Item(category, grade, FurniturePrice[grade - 1], CurrencyType.Coin
					, BuyDiamondWindow.GetShopItemSpriteName(category, grade)
					, FurnitureName(category, true) + grade, FurnitureName(category, false) + grade
					, "グレード" + grade + "の\n" + FurnitureName(category, true), "Grade " + grade + " \n" + FurnitureName(category, false)));
			}
		}
		list.Add(new Item(BuyDiamondWindow.Category.LifeUp, 5, 10, CurrencyType.Cash, "life"
			, "ライフ", "Lives", "ライフが5つ\n回復するよ", "Get 5 lives \nright now"));
		list.Add(new Item(BuyDiamondWindow.Category.LifeLimitPlus, 1, 30, CurrencyType.Cash, "add_life"
			, "ライフ上限アップ", "Life Limit Up", "ライフの上限が\n1つ増えるよ", "Hold one more \nlife"));
		list.Add(new Item(BuyDiamondWindow.Category.ContinueTicket, 1, 10, CurrencyType.Cash, "moves_up"
			, "コンティニュー", "Continue", "ボールが5つ\n増えるよ", "Get 5 more \nballs"));
		list.Add(new Item(BuyDiamondWindow.Category.EventContinueTicket, 1, 10, CurrencyType.Cash, "continue_event"
			, "イベントコンティニュー", "Event Continue", "イベントで続きから\n遊べるよ", "Continue in \nthe event"));
		list.Add(new Item(BuyDiamondWindow.Category.Hammer, 1, 5, CurrencyType.Cash, "skill_1_on"
			, "ハンマー", "Hammer", "好きなマスを\n1つ開けるよ", "Open any \none cell"));
		list.Add(new Item(BuyDiamondWindow.Category.Rainbow, 1, 3, CurrencyType.Cash, "skill_3_on"
			, "レインボー", "Rainbow", "どの数字にもなる\nマスが出るよ", "A cell that \nmatches any number"));
		list.Add(new Item(BuyDiamondWindow.Category.Bomb, 1, 3, CurrencyType.Cash, "skill_2_on"
			, "ボム", "Bomb", "まわりのマスを\nまとめて開けるよ", "Opens the cells \naround it"));
		list.Add(new Item(BuyDiamondWindow.Category.Cross, 1, 3, CurrencyType.Cash, "block_14_1"
			, "クロス", "Cross", "縦と横のマスを\n開けるよ", "Opens its row \nand column"));
		list.Add(new Item(BuyDiamondWindow.Category.Slow, 1, 2, CurrencyType.Cash, "slow"
			, "スロー", "Slow", "ボールが\nゆっくり出るよ", "Balls come \nmore slowly"));
		list.Add(new Item(BuyDiamondWindow.Category.Shuffle, 1, 3, CurrencyType.Cash, "shuffle"
			, "シャッフル", "Shuffle", "カードを\n入れかえるよ", "Shuffle \nthe card"));
		list.Add(new Item(BuyDiamondWindow.Category.DoubleCard, 1, 5, CurrencyType.Cash, "double_card"
			, "ダブルカード", "Double Card", "カード2枚で\n遊べるよ", "Play with \ntwo cards"));
		return list;
	}

	/// <summary>
	/// Any category without a case here gets an empty name.
	/// </summary>
	static string FurnitureName(BuyDiamondWindow.Category category, bool japanese)
	{
		switch (category)
		{
		case BuyDiamondWindow.Category.Bed: return japanese ? "ベッド" : "Bed";
		case BuyDiamondWindow.Category.Bowl: return japanese ? "ボウル" : "Bowl";
		case BuyDiamondWindow.Category.Pool: return japanese ? "水飲み場" : "Pool";
		case BuyDiamondWindow.Category.Ground: return japanese ? "お庭" : "Garden";
		case BuyDiamondWindow.Category.Food: return japanese ? "ごはん" : "Dog Food";
		case BuyDiamondWindow.Category.BackGround: return japanese ? "背景" : "Background";
		case BuyDiamondWindow.Category.Fence: return japanese ? "フェンス" : "Fence";
		case BuyDiamondWindow.Category.Hurdle: return japanese ? "ハードル" : "Hurdle";
		case BuyDiamondWindow.Category.Toy: return japanese ? "オモチャ" : "Toy";
		}
		return string.Empty;
	}

	public ItemType itemType;

	public BuyDiamondWindow buyDiamondWindow;

	void OnClick()
	{
		OpenBuyWindow();
	}

	public void OpenBuyWindow()
	{
		// An itemType outside the list (Max, for instance) throws here.
		Item item = itemList[(int)itemType];

		buyDiamondWindow.titleJp = item.titleJP;
		buyDiamondWindow.titleEn = item.titleEN;
		buyDiamondWindow.textJp = item.descriptionJP;
		buyDiamondWindow.textEn = item.descriptionEN;
		// The sprite is optional on the window. When it is there, the atlas has to be set before
		// the name, because the name is looked up in the atlas.
		if(buyDiamondWindow.itemSprite != null)
		{
			SetAtlas(item, buyDiamondWindow.itemSprite);
			buyDiamondWindow.itemSprite.spriteName = item.category == BuyDiamondWindow.Category.Cat ?
				"dog_" + item.addNum + "_1" : item.itemSpriteName;
		}
		buyDiamondWindow.itemPrise = GetPriceButton(itemType);
		buyDiamondWindow.currency = item.currency;
		buyDiamondWindow.itemNo = (int)itemType;

		// The window is shared by every button of the scene, so the grant is pointed at this one.
		CallMethod success = new CallMethod();
		success.sendObject = gameObject;
		success.methodName = "BuySccessItem";
		// Replacing the list, rather than adding to it, keeps a grant set by an earlier button
		// from also firing on this purchase.
		buyDiamondWindow.buySccessMethodList = new List<CallMethod>();
		buyDiamondWindow.buySccessMethodList.Add(success);
		// Close messages that are already set are kept; the list is only created when it is
		// missing.
		if(buyDiamondWindow.buyCloseMethodList == null)
		{
			buyDiamondWindow.buyCloseMethodList = new List<CallMethod>();
		}

		buyDiamondWindow.Open();
	}

	/// <summary>
	/// Grants the item after its price was taken, and records the purchase.
	/// </summary>
	public void BuySccessItem()
	{
		Item item = itemList[(int)itemType];
		int itemId = 0;
		int itemNum = item.addNum;
		int hasNum;

		// A dog or a piece of furniture is granted as one of id addNum, and the player then holds
		// one. A consumable goes in under id 0 as addNum units, and GetItem returns the new count
		// that the record uses.
		if(item.category == BuyDiamondWindow.Category.Cat)
		{
			itemId = item.addNum;
			itemNum = 1;
			GetCat(itemId);
			hasNum = 1;
		}
		else if(item.IsOwnedThing())
		{
			itemId = item.addNum;
			itemNum = 1;
			BuyDiamondWindow.GetItem(item.category, itemId, itemNum);
			hasNum = 1;
		}
		else
		{
			// For example, LifeUp adds 5. If GetItem returns 7, the record shows 2 before and 7
			// after.
			hasNum = BuyDiamondWindow.GetItem(item.category, itemId, itemNum);
		}

		int price = GetPriceButton(itemType);
		// The price has already been taken, so balance + price is the amount before the purchase.
		// For example, a 10-diamond purchase that leaves 50 is recorded as 60 before and 50 after.
		int balance = item.currency == CurrencyType.Cash ? SaveData.instance.data.diamondPoint : SaveData.instance.data.coinNum;
		BuyDiamondWindow.SendUserItemsData((int)item.category, itemId, WorldManager.GetStageNumberAsServer()
		                                   , itemNum, hasNum - itemNum, hasNum
		                                   , price, balance + price, balance);
	}

	/// <summary>
	/// A new dog, grown, joins the cage (bought for diamonds or in the store); the scene reloads to show it.
	/// </summary>
	public static void GetCat(int catNo)
	{
		// The 100 is the dog's growth, which is why it arrives grown. After the gift, the
		// owned-dog list is reloaded and saved before the scene reloads.
		MainManager.instance.GetCatGift(ORMAccess.CategoryType.Cat, catNo, 100);
		SaveData.instance.LoadUserCat();
		SaveData.instance.Save();
		SceneManager2.instance.Load(Application.loadedLevelName);
	}

	public static int GetPriceButton(ItemType itemType)
	{
		return itemList[(int)itemType].price;
	}

	public static string GetPriceButtonText(ItemType itemType, CurrencyType currency)
	{
		// For example, "100 " followed by the cash name in the current language.
		bool japanese = MainManager.instance.GetLanguageIsJapanese(false);
		string name;
		if(currency == CurrencyType.Coin)
		{
			name = japanese ? BuyDiamondWindow.CoinNameJp : BuyDiamondWindow.CoinNameEn;
		}
		else
		{
			name = japanese ? BuyDiamondWindow.cashNameJp : BuyDiamondWindow.cashNameEn;
		}
		return GetPriceButton(itemType) + " " + name;
	}

	public static string GetDescriptionText(ItemType itemType)
	{
		Item item = itemList[(int)itemType];
		return MainManager.instance.GetLanguageIsJapanese(false) ? item.descriptionJP : item.descriptionEN;
	}

	public static string GetDescriptionTextNonNewLine(ItemType itemType)
	{
		// For example, "More touches \nin the stage" becomes "More touches in the stage".
		return GetDescriptionText(itemType).Replace("\n", string.Empty);
	}

	/// <summary>
	/// Dogs are drawn from their own atlas and furniture from the shop atlas; other items keep the
	/// sprite's atlas.
	/// </summary>
	public static void SetAtlas(Item item, UISprite sprite)
	{
		if(item.category == BuyDiamondWindow.Category.Cat)
		{
			sprite.atlas = MainManager.instance.catAtlasList.GetAtlas(item.addNum);
		}
		else if(item.IsOwnedThing())
		{
			sprite.atlas = MainManager.instance.catAtlasList.shopAtlas;
		}
	}
}
