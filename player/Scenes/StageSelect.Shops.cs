// The host's part: the header's shops on the map (coin shop, diamond shop with VIP passes and tickets, the buy window, the item-pack sale).
using System.Collections.Generic;
using Cross.Android;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The header's shops, under it and in its fields: coinShopWindow (CoinShop inside), diamondShopWindow
		/// (DiamondShop inside, tabs diamondTab/vipTab/ticketTab), lifePointBuyButton (a life for diamonds
		/// through buyDiamondWindow, whose yesButton buys), the plusButton and coinButton that open the
		/// diamond and coin shops through the header, and ItemPackManager (the item-pack sale).
		/// </summary>
		static void BuildShops(Header header)
		{
			GameObject go = header.gameObject;

			MessageWindow coinShopWindow = header.coinShopWindow = Window(go, "coinShopWindow");
			MessageWindow diamondShopWindow = header.diamondShopWindow = Window(go, "diamondShopWindow");
			GameObject plusButton = Button(go, "plusButton", go, "OpenDiamondShopWindow");
			GameObject coinButton = header.coinButton = Button(go, "coinButton", go, "OpenCoinShopWindow");

			// Coin shop: the template row is copied once per pack; a row's button sends BuyCoin to its row.
			var coinShop = Add<CoinShop>(Child(coinShopWindow.window, "CoinShop"));
			coinShop.CoinShopItemBase = ShopRow(coinShop.gameObject, "CoinShopItemBase", coinShop);
			Button(coinShop.CoinShopItemBase.gameObject, "button", coinShop.CoinShopItemBase.gameObject, "BuyCoin");
			coinShop.buySuccessWindow = Window(coinShop.gameObject, "buySuccessWindow");
			coinShop.buySuccessWindow.textMesh = Add<UILabel>(Child(coinShop.buySuccessWindow.window, "text"));
			coinShop.buySuccessWindow.autoCloseTime = 2f;
			coinShop.diamondShopWindow = diamondShopWindow;
			coinShop.tapJoyObject = ShopTapjoyButton(coinShop.gameObject, "tapJoyObject", DiamondShop.TapjoyPlace.CoinShop);

			// Diamond shop: three tabs; each row's button is a store purchase of its product.
			var diamondShop = Add<DiamondShop>(Child(diamondShopWindow.window, "DiamondShop"));
			GameObject shop = diamondShop.gameObject;
			Button(shop, "diamondTab", shop, "OpenShop", "diamond");
			Button(shop, "vipTab", shop, "OpenShop", "vip");
			Button(shop, "ticketTab", shop, "OpenShop", "ticket");
			diamondShop.diamondObj = Child(shop, "diamondObj");
			diamondShop.vipObj = Child(shop, "vipObj");
			diamondShop.ticketObj = Child(shop, "ticketObj");
			diamondShop.vipObj.SetActive(false);
			diamondShop.ticketObj.SetActive(false);
			diamondShop.diamondShopItemBase = ShopBillingRow(diamondShop.diamondObj, "DiamondShopItemBase", coinShop);
			diamondShop.itemPack = ShopBillingRow(diamondShop.diamondObj, "itemPack", coinShop);
			diamondShop.itemPack.billingControllerCustom.BillingProductId = BillingProductId.starterpack;
			diamondShop.itemPack.gameObject.SetActive(false);
			diamondShop.itemPackTimer = Add<UILabel>(Child(diamondShop.itemPack.gameObject, "itemPackTimer"));
			diamondShop.rewardObject = ShopTapjoyButton(diamondShop.diamondObj, "rewardObject", DiamondShop.TapjoyPlace.DiamondShop);
			diamondShop.vipItemList = new List<DiamondShopItem>();
			for (int i = 1; i <= 4; i++)
			{
				DiamondShopItem vip = ShopBillingRow(diamondShop.vipObj, "VipItem_" + i, coinShop);
				vip.vipFlag = true;
				vip.vipId = i;
				vip.billingControllerCustom.BillingProductId = BillingProductId.vip1 + (i - 1);
				diamondShop.vipItemList.Add(vip);
			}
			diamondShop.ticketItemList = new List<DiamondShopItem>();
			for (int i = 1; i <= 6; i++)
			{
				DiamondShopItem ticket = ShopBillingRow(diamondShop.ticketObj, "TicketItem_" + i, coinShop);
				ticket.ticketFlag = true;
				ticket.ticketId = i;
				ticket.billingControllerCustom.BillingProductId = BillingProductId.ticket1 + (i - 1);
				diamondShop.ticketItemList.Add(ticket);
			}
			diamondShop.vipHelp = Add<VipHelp>(Child(shop, "vipHelp"));
			diamondShop.vipHelp.window = Window(diamondShop.vipHelp.gameObject, "window");
			GameObject help = diamondShop.vipHelp.window.window;
			diamondShop.vipHelp.bronze = Add<VipHelpItem>(Child(help, "bronze"));
			diamondShop.vipHelp.silver = Add<VipHelpItem>(Child(help, "silver"));
			diamondShop.vipHelp.gold = Add<VipHelpItem>(Child(help, "gold"));
			diamondShop.vipHelp.platinum = Add<VipHelpItem>(Child(help, "platinum"));

			// The buy window for diamonds or coins.
			BuyDiamondWindow buyDiamondWindow = BuyWindow(Child(go, "buyDiamondWindow"));
			buyDiamondWindow.plusButton = plusButton;
			buyDiamondWindow.coinButton = coinButton;

			header.lifePointBuyButton = LifeButton(go, "lifePointBuyButton", buyDiamondWindow);

			// The item-pack sale: layout k shows k items; its button is a store purchase of the sale's product.
			var itemPackManager = Add<ItemPackManager>(Child(go, "ItemPackManager"));
			MessageWindow saleWindow = Window(itemPackManager.gameObject, "window");
			Set(itemPackManager, "window", saleWindow);
			Set(itemPackManager, "billingController", Add<BillingControllerCustom>(Child(saleWindow.window, "buyButton")));
			Set(itemPackManager, "titleLabel", Add<UILabel>(Child(saleWindow.window, "titleLabel")));
			Set(itemPackManager, "pricebuttonLabel", Add<UILabel>(Child(saleWindow.window, "pricebuttonLabel")));
			for (int k = 1; k <= 5; k++)
			{
				GameObject contents = Child(saleWindow.window, "contentsObject" + k);
				var slots = new List<ItemContentsBase>();
				for (int i = 1; i <= k; i++) slots.Add(Add<ItemContentsBase>(Child(contents, "item" + i)));
				Set(itemPackManager, "contentsObject" + k, contents);
				Set(itemPackManager, "contentsList" + k, slots);
			}
		}

		/// <summary>
		/// A buy window on go: BuyDiamondWindow sits on its Yes button (yesButton buys), beside the
		/// labels it writes and the share buttons; noButton closes it.
		/// </summary>
		static BuyDiamondWindow BuyWindow(GameObject go)
		{
			MessageWindow window = Window(go);
			GameObject yesButton = Child(window.window, "yesButton");
			var buy = Add<BuyDiamondWindow>(yesButton);
			buy.window = window;
			buy.yesButton = yesButton;
			buy.title = Add<UILabel>(Child(window.window, "title"));
			buy.itemSprite = Add<UISprite>(Child(window.window, "itemSprite"));
			buy.text = Add<UILabel>(Child(window.window, "text"));
			buy.text2 = Add<UILabel>(Child(window.window, "text2"));
			buy.diamondText = Add<UILabel>(Child(window.window, "diamondText"));
			buy.faceBookButton = Child(window.window, "faceBookButton");
			buy.lineButton = Child(window.window, "lineButton");
			buy.facebookButtonLabel = Add<UILabel>(Child(buy.faceBookButton, "facebookButtonLabel"));
			Button(window.window, "noButton", go, "Close");
			return buy;
		}

		/// <summary>
		/// A shop row. Every row names the coin shop: a row's BuyCoin does nothing without its coin
		/// pack, and a scene's empty reference would otherwise be filled with a shop of its own.
		/// </summary>
		static DiamondShopItem ShopRow(GameObject parent, string name, CoinShop coinShop)
		{
			var item = Add<DiamondShopItem>(Child(parent, name));
			item.itemSprite = Add<UISprite>(Child(item.gameObject, "itemSprite"));
			item.saleSprite = Add<UISprite>(Child(item.gameObject, "saleSprite"));
			item.addNumLabel = Add<UILabel>(Child(item.gameObject, "addNumLabel"));
			item.velueLabel = Add<UILabel>(Child(item.gameObject, "velueLabel"));
			item.descriptionLabel = Add<UILabel>(Child(item.gameObject, "descriptionLabel"));
			item.coinShop = coinShop;
			return item;
		}

		/// <summary>A diamond shop row: its button carries the store purchase and the product id.</summary>
		static DiamondShopItem ShopBillingRow(GameObject parent, string name, CoinShop coinShop)
		{
			DiamondShopItem item = ShopRow(parent, name, coinShop);
			GameObject button = Child(item.gameObject, "button");
			item.buttonSprite = Add<UISprite>(button);
			item.buttoncolider = Add<BoxCollider>(button);
			item.billingControllerCustom = Add<BillingControllerCustom>(button);
			item.buyButtonController = Add<BuyButtonController>(button);
			return item;
		}

		static GameObject ShopTapjoyButton(GameObject parent, string name, DiamondShop.TapjoyPlace place)
		{
			GameObject button = Child(parent, name);
			Set(Add<TapjoyShowOfferButton>(button), "tapjoyPlace", place);
			return button;
		}
	}
}
