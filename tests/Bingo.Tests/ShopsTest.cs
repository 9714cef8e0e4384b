/*
 * Tests the header's coin, diamond, ticket, VIP and item-pack shops, bought with diamonds, coins
 * or store purchases. Store purchases succeed only when PurchaseManager.paid is set. The
 * constructor boots the game and loads a scene holding only the header, and xUnit builds a new
 * instance for each case. Cases read results from the save data, from which windows are open, and
 * from the history records the test server keeps per device and path.
 */
using System.Linq;
using CF.Purchase;
using Player;
using UnityEngine;
using Xunit;

namespace Bingo.Tests
{
	/// <summary>The header's shops, built under a header of their own as the map and the cage build theirs.</summary>
	public class ShopsTest : ServerTest
	{
		/// <summary>
		/// Registering a scene made only of the header lets the shops run without the map or the
		/// cage.
		/// </summary>
		public ShopsTest()
		{
			Boot();
			EngineHost.RegisterScene("ShopsTest", () => Scenes.BuildHeader());
			Game.Load("ShopsTest");
		}

		static SaveData.Data Save { get { return SaveData.instance.data; } }

		bool IsOpen(string window) { return Game.Get<MessageWindow>(window).GetWindowActiveInHierarchy(); }

		/// <summary>
		/// Returns the newest history from this device whose path ends with `path`. Last throws if
		/// there is none, so a missing record fails the case.
		/// </summary>
		GameServer.History LastHistory(string path)
		{
			return server.histories.Last(h => h.deviceId == Global.deviceId && h.path.EndsWith(path));
		}

		/// <summary>
		/// Coin pack 3 costs 110 diamonds. With 110, the diamonds go to 0 and the coins go from 500
		/// to 13700, so the pack adds 13200. With 109, nothing is taken and the diamond shop opens
		/// instead.
		/// </summary>
		[Theory]
		[InlineData(110, true)]
		[InlineData(109, false)]
		public void CoinPackTakesItsDiamondsOrOpensTheDiamondShop(int diamonds, bool bought)
		{
			Save.diamondPoint = diamonds;
			Save.coinNum = 500;
			Assert.True(Game.Tap("coinButton"));
			Game.Wait(0.1f);
			Assert.True(Game.Tap("CoinShopItem_3/button"));
			Game.Wait(0.1f);

			Assert.Equal(bought ? 0 : 109, Save.diamondPoint);
			Assert.Equal(bought ? 13700 : 500, Save.coinNum);
			Assert.Equal(bought, IsOpen("buySuccessWindow"));
			Assert.Equal(!bought, IsOpen("diamondShopWindow"));
			Assert.Equal(bought ? 1 : 0, server.HistoryCount(Global.deviceId, "history/insertUserItems"));
			if (bought) {
				var h = LastHistory("history/insertUserItems");
				// The history stores coins before and after in user_state02 and user_state03, and
				// the diamond balance before and after in coin_before and coin_after.
				Assert.Equal(new[] { "500", "13700", "110", "0" }, new[] { h.fields["user_state02"], h.fields["user_state03"], h.fields["coin_before"], h.fields["coin_after"] });
			}
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void LifeBoughtWithDiamondsIsGrantedSavedAndRecorded()
		{
			// Life costs 10 diamonds. 12 becomes 2, and chances go from 0 to 5.
			Save.diamondPoint = 12;
			Save.chancePoint = 0;
			Assert.True(Game.Tap("lifePointBuyButton"));
			Assert.True(IsOpen("buyDiamondWindow"));
			Assert.Equal("x10", Game.Get<UILabel>("diamondText").text);
			Assert.True(Game.Tap("yesButton"));
			Game.Wait(0.1f);

			Assert.Equal(2, Save.diamondPoint);
			Assert.Equal(5, Save.chancePoint);
			Assert.False(IsOpen("buyDiamondWindow"));
			var h = LastHistory("history/insertUserItems");
			Assert.Equal(((int)BuyDiamondWindow.Category.LifeUp).ToString(), h.fields["item_category"]);
			Assert.Equal(new[] { "12", "2", "5" }, new[] { h.fields["coin_before"], h.fields["coin_after"], h.fields["user_state03"] });

			// Rebooting shows that both balances were saved.
			Game.Boot();
			Assert.Equal(2, SaveData.instance.data.diamondPoint);
			Assert.Equal(5, SaveData.instance.data.chancePoint);
		}

		/// <summary>Short of the price, nothing is taken and the shop of the item's currency opens.</summary>
		[Theory]
		[InlineData(BuyDiamondButton.ItemType.LifeUp, "diamondShopWindow")]
		[InlineData(BuyDiamondButton.ItemType.Bed1, "coinShopWindow")]
		public void ShortBalanceOpensTheShopOfTheCurrency(BuyDiamondButton.ItemType item, string shop)
		{
			// Nine diamonds is one short of the life price. The same button is switched to the
			// coin-priced bed item, bought with 299 coins. Neither purchase may take anything or
			// write a history, and the chance points stay at 5.
			Save.diamondPoint = 9;
			Save.coinNum = 299;
			Game.Get<BuyDiamondButton>("lifePointBuyButton").itemType = item;
			Game.Tap("lifePointBuyButton");
			Game.Tap("yesButton");
			Game.Wait(0.1f);

			Assert.True(IsOpen(shop));
			Assert.True(IsOpen("buyDiamondWindow"));
			Assert.Equal(9, Save.diamondPoint);
			Assert.Equal(299, Save.coinNum);
			Assert.Equal(5, Save.chancePoint);
			Assert.Equal(0, server.HistoryCount(Global.deviceId, "history/insertUserItems"));
		}

		/// <summary>On the map, the life purchase and the double card short of diamonds open the header's diamond shop.</summary>
		[Fact]
		public void MapShortOfDiamondsOpensTheHeadersDiamondShop()
		{
			// One cleared stage opens stage 2. Setting the FirstDoubleCardPlay preference makes
			// the double card tap go straight to the purchase.
			Save.stageStars.Add(3);
			Game.Load("StageSelect000");
			Game.Wait(1f);
			Save.diamondPoint = 4;
			DiamondShop.DoubleCardType = 2;
			PlayerPrefs.SetInt("FirstDoubleCardPlay", 1);
			Game.Tap("StageIcon2");
			Game.Wait(0.5f);
			Assert.True(Game.Tap("doubleCard"));
			Assert.True(IsOpen("Header/diamondShopWindow"));
			Game.Send("Header/diamondShopWindow", "Close");

			// With no lives, play opens NoLifeWindow, and its yes button leads to the header's
			// diamond shop without spending diamonds.
			Save.chancePoint = 0;
			Game.Tap("playButton");
			Assert.True(Game.Tap("NoLifeWindow/window/yesButton"));
			Assert.True(IsOpen("Header/diamondShopWindow"));
			Assert.True(Game.Find("DiamondShopItem_1/button").activeInHierarchy);
			Assert.Equal(4, Save.diamondPoint);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void StorePurchaseAnsweredUnpaidGrantsNothing()
		{
			// PurchaseManager.paid is false here, so the store answers every purchase as unpaid.
			// No diamonds or tickets are added, and billing/reflectPurchase is never called.
			Save.diamondPoint = 3;
			Game.Tap("plusButton");
			Game.Wait(0.1f);
			Assert.True(Game.Tap("DiamondShopItem_1/button"));
			Game.Send("DiamondShop", "OpenShop", "ticket");
			Assert.True(Game.Tap("TicketItem_1/button"));
			Game.Wait(0.1f);

			Assert.Equal(3, Save.diamondPoint);
			Assert.Equal(0, Save.ticket);
			Assert.Equal(0, Save.buyticket);
			Assert.Equal(0, server.HistoryCount(Global.deviceId, "billing/reflectPurchase"));
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void PaidStorePurchasesGrantDiamondsVipAndTicketsDoubledOnlyTheFirstTime()
		{
			// From here every store purchase is answered as paid.
			PurchaseManager.paid = true;
			Game.Tap("plusButton");
			Game.Wait(0.1f);
			Game.Tap("DiamondShopItem_2/button");
			Assert.Equal(65, Save.diamondPoint);

			Game.Send("DiamondShop", "OpenShop", "ticket");
			// Ticket pack 1 shows x50 on the first purchase and x25 afterwards. Two purchases give
			// 50 + 25 = 75 tickets.
			Assert.Equal("x50", Game.Get<UILabel>("TicketItem_1/addNumLabel").text);
			Game.Tap("TicketItem_1/button");
			Assert.Equal("x25", Game.Get<UILabel>("TicketItem_1/addNumLabel").text);
			Game.Tap("TicketItem_1/button");
			Assert.Equal(75, Save.ticket);
			Assert.Equal(2, Save.buyticket);

			Game.Send("DiamondShop", "OpenShop", "diamond");
			// The starter pack is bought only after firstPlayTimer is set and the pack object is
			// activated by hand.
			Save.firstPlayTimer = 60;
			Game.Get<DiamondShop>("DiamondShop").itemPack.gameObject.SetActive(true);
			Game.Tap("itemPack/button");
			Assert.Equal(65 + DiamondShop.ItemPackNum, Save.diamondPoint);

			Game.Send("DiamondShop", "OpenShop", "vip");
			Game.Tap("VipItem_3/button");
			Assert.Equal(3, Save.vip_id);
			// VIP 3 runs for seven days, 604800 seconds, and adds its life bonus to the 5 lives at
			// once.
			Assert.Equal(7 * 24 * 60 * 60, SaveData.instance.vip_remaining_time, 0);
			Assert.Equal(5 + DiamondShop.VipGoldLifeLimit, Save.chancePoint);
			Game.Wait(3f);
			// The map's login check takes the VIP from the server, which keeps the one bought.
			Assert.Equal("StageSelect000", Game.Scene);
			Assert.Equal(3, Save.vip_id);
			// After the map's login check, up to 60 seconds may have gone from the remaining time.
			Assert.InRange(SaveData.instance.vip_remaining_time, 7 * 24 * 60 * 60 - 60, 7 * 24 * 60 * 60);
			Assert.Equal(DiamondShop.VipGoldLifeLimit, Save.addChance);

			// The cage's store dog joins the cage.
			Game.Load("Cage");
			Game.Tap("CatListButton");
			Game.Send("CatIcon22", "SelectCat");
			Assert.True(Game.Tap("catBuyButton"));
			Assert.NotNull(SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, 22, 0));

			// Each paid purchase is reflected to the server once, in purchase order, including the
			// cage's dog bought with product cat22.
			Assert.Equal(new[] { "diamond2", "ticket1", "ticket1", "starterpack", "vip3", "cat22" }, server.histories.Where(h => h.path.EndsWith("billing/reflectPurchase")).Select(h => h.fields["product_id"]));
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		/// <summary>The packs and prices the server sends (as the header asks on start) replace the built-in ones.</summary>
		[Fact]
		public void ServerProductListSetsThePacksAndTheirPrices()
		{
			// The server's first coin row and first product row are replaced before
			// LoadProductInfo reads them, and the country is set to JP. The assertions show the
			// coin pack becoming 3000 coins for 20 diamonds with its sale mark shown, and the
			// diamond pack becoming 30 diamonds priced ￥240.
			server.coins[0] = new object[] { 11, "", "Coin 3000", "coin", 3000, 20, "", "", "", 2, 2 };
			server.products[0] = new object[] { 1, "diamond1", "Diamond 30", "diamond_1", 30, 240, "2.49", "", "", 0, 1 };
			Global.country = "JP";
			DiamondShop.LoadProductInfo();
			Game.Wait(0.1f);
			Save.diamondPoint = 25;

			Game.Tap("coinButton");
			Game.Wait(0.1f);
			Assert.Equal("x3000", Game.Get<UILabel>("CoinShopItem_1/addNumLabel").text);
			Assert.Equal("20", Game.Get<UILabel>("CoinShopItem_1/velueLabel").text);
			Assert.True(Game.Find("CoinShopItem_1/saleSprite").activeSelf);
			Game.Tap("CoinShopItem_1/button");
			// 25 - 20 = 5 diamonds remain, and the paid diamond pack then brings them to 5 + 30 =
			// 35.
			Assert.Equal(5, Save.diamondPoint);
			Assert.Equal(3000, Save.coinNum);

			Game.Tap("plusButton");
			Game.Wait(0.1f);
			Assert.Equal("x30", Game.Get<UILabel>("DiamondShopItem_1/addNumLabel").text);
			Assert.Equal("￥240", Game.Get<UILabel>("DiamondShopItem_1/velueLabel").text);
			PurchaseManager.paid = true;
			Game.Tap("DiamondShopItem_1/button");
			Assert.Equal(35, Save.diamondPoint);
		}

		[Fact]
		public void PaidItemPackSaleGrantsItsContentsOnce()
		{
			ItemPackManager.SaleId = 3;
			ItemPackManager.SaleConditionType = 1;
			// The assertions show this sale string granting 100 diamonds and 3 hammers. The pack's
			// window lists 3 in its second item.
			ItemPackManager.SaleItemInfo = "1_100&4_3";
			ItemPackManager.SaleProductId = "itempack2";
			var sale = Game.Get<ItemPackManager>("ItemPackManager");
			Assert.True(sale.CheckSale(1));
			Game.Wait(0.1f);
			Assert.True(IsOpen("ItemPackManager/window"));
			Assert.True(Game.Find("contentsObject2").activeSelf);
			Assert.Equal("3", Game.Get<UILabel>("contentsObject2/item2/itemNum").text);

			PurchaseManager.paid = true;
			Game.Tap("ItemPackManager/window/window/buyButton");
			Game.Wait(1.5f);
			Assert.Equal(100, Save.diamondPoint);
			Assert.Equal(3, Save.hammerPoint);
			Assert.False(IsOpen("ItemPackManager/window"));
			// The sale id 3 is recorded in the user action history.
			Assert.Equal("3", LastHistory("history/insertUserAction_2").fields["action_state01"]);
			// After one purchase, the same sale condition no longer offers the pack.
			Assert.False(MainManager.instance.CheckSale(1));
		}

		/// <summary>
		/// paid is static, so it is turned off again for the cases that follow.
		/// </summary>
		public override void Dispose()
		{
			PurchaseManager.paid = false;
			base.Dispose();
		}
	}
}
