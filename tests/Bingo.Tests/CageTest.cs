/*
 * Checks the Cage scene: the header button that moves between map and cage, the dog list with its
 * pair and skill windows, and furniture bought with coins and placed. Row reads one tbl_user_item
 * row through ORMAccess, so the tests can check use_flag after each tap. OpenCage boots, marks one
 * stage cleared and sets the coins before loading Cage.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Bingo.Tests
{
	public class CageTest : GameTest
	{
		/// <summary>
		/// Gives null when the category has no row for the item, as the last test relies on.
		/// </summary>
		static Tbl_User_Item Row(ORMAccess.CategoryType type, int itemId)
		{
			return SaveData.instance.oRMAccess.GetDataItemOne(type, itemId, 0);
		}

		[Fact]
		public void GoHomeAndGoOutButtonsMoveBetweenTheMapAndTheCage()
		{
			Boot();
			// One entry of 3 in stageStars counts as one cleared stage, which makes the header
			// show its buttons.
			SaveData.instance.data.stageStars.Add(3);
			Game.Wait(1f);
			// Tapping the title moves on to the map, where the header's button leads to the cage.
			Game.Tap("TitleManager");
			Game.Wait(3f);
			Assert.True(Game.Tap("sceneMoveButton"));
			Game.Wait(3f);
			Assert.Equal("Cage", Game.Scene);
			// The same header's go-out button, in the cage, returns to the map.
			Assert.True(Game.Tap("sceneMoveButton"));
			Game.Wait(3f);
			Assert.Equal("StageSelect000", Game.Scene);
		}

		[Fact]
		public void DogListSwitchesTheDogPicksAPairAndASkillDog()
		{
			Boot();
			MainManager.instance.GetCatGift(ORMAccess.CategoryType.Cat, 1, 100);
			MainManager.instance.GetCatGift(ORMAccess.CategoryType.Cat, 2, 100);
			MainManager.instance.GetCatGift(ORMAccess.CategoryType.Cat, 3, 100);
			// This is written straight to the table, and LoadUserCat rereads it; the skill window
			// below then shows dog 2 selectable while dog 1 shows a three-hour unlock.
			SaveData.instance.oRMAccess.dbManager.Execute("UPDATE tbl_user_item SET state07 = 1 WHERE category = 1 AND item_id = 2;");
			SaveData.instance.LoadUserCat();
			Game.Load("Cage");
			Game.Wait(0.5f);
			var cage = Object.FindObjectOfType<CageManager>();
			Assert.Equal(1, cage.cat.catNo);
			// catNum counts the three dogs given above.
			Assert.Equal(3, CageManager.catNum);

			Assert.True(Game.Tap("CatListButton"));
			Assert.True(Game.Send("CatIcon2", "SelectCat"));
			Assert.Equal(2, cage.cat.catNo);
			// Selecting a dog sets its row to Cage1 and puts the one it replaces back to Get.
			Assert.Equal((int)ORMAccess.UseFlagType.Cage1, Row(ORMAccess.CategoryType.Cat, 2).use_flag);
			Assert.Equal((int)ORMAccess.UseFlagType.Get, Row(ORMAccess.CategoryType.Cat, 1).use_flag);

			Game.Send("CatIcon4", "SelectCat");
			// Dog 4 is not owned, so selecting it shows how to meet it, with no price.
			Assert.Equal("Clear stage 12 to meet this dog", cage.catOpenWindow.text);
			Assert.False(cage.catSelectWindow.valueLabel.gameObject.activeSelf);
			Game.Send("CatIcon22", "SelectCat");
			Assert.True(cage.catSelectWindow.valueLabel.gameObject.activeSelf);
			// Dog 22 is shown with a price and a diamond button for Cat22.
			Assert.Equal(BuyDiamondButton.ItemType.Cat22, cage.catSelectWindow.diamondButton.itemType);

			Assert.True(Game.Tap("CouplingButton"));
			foreach (string icon in new[] { "CatIcon1", "CatIcon2", "CatIcon3" }) Game.Send(icon, "SelectCat");
			// Three picks keep only the first two, and the third gives the limit message.
			Assert.Equal(new[] { "CatIcon1", "CatIcon2" }, cage.catSelectWindow.couplingCatList.Select(x => x.name));
			Assert.Equal("Up to two cats!", cage.catOpenWindow.text);
			Assert.True(Game.Tap("CouplingCancelButton"));
			// Cancel leaves the list's entries null rather than removing them.
			Assert.All(cage.catSelectWindow.couplingCatList, Assert.Null);

			Game.Send("CatSkillSelectWindow/window", "Open");
			Game.Send("SkillIcon1", "SelectCatSkill");
			var unlock = Object.FindObjectOfType<CatSkillUnlockWindow>();
			Assert.True(unlock.window.openFlag);
			Assert.Equal("03:00:00", unlock.coolTimeLabel.text);
			Game.Send("SkillIcon2", "SelectCatSkill");
			Assert.Equal(2, CatSkillSelectWindow.UseCat.item_id);
			Assert.False(Object.FindObjectOfType<CatSkillSelectWindow>().catSelectWindow.openFlag);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		/// <summary>A cage with coins, once a stage is cleared (the header shows its buttons from then on).</summary>
		void OpenCage(int coins)
		{
			Boot();
			SaveData.instance.data.stageStars.Add(3);
			SaveData.instance.data.coinNum = coins;
			Game.Load("Cage");
		}

		[Fact]
		public void PlacingFurnitureReplacesTheOneOfItsCategory()
		{
			// 1100 coins are what the two beds cost together, as the 0 left after both shows.
			OpenCage(1100);
			foreach (string bed in new[] { "Bed1", "Bed2" })
			{
				Game.Tap("furnitureShopButton");
				Assert.True(Game.Tap(bed + "/buyDiamondButton"));
				Assert.True(Game.Tap("BuyDiamondWindow/window/yesButton"));
				Game.Wait(2f);
				Game.Tap("furnitureShopButton");
				Assert.True(Game.Tap(bed + "/useButton"));
			}
			Assert.Equal(0, SaveData.instance.data.coinNum);
			// Category 2 holds the beds; placing Bed2 makes it Cage1 and returns Bed1 to Get.
			Assert.Equal((int)ORMAccess.UseFlagType.Get, Row((ORMAccess.CategoryType)2, 1).use_flag);
			Assert.Equal((int)ORMAccess.UseFlagType.Cage1, Row((ORMAccess.CategoryType)2, 2).use_flag);
			Assert.Equal("bed_2", Object.FindObjectOfType<CageManager>().bedSprite.spriteName);

			// The ground must always have one placed: its button does not take it away.
			Game.Tap("GroundTab");
			Game.Tap("Garden1/useButton");
			// Category 5 is the ground, whose Garden1 stays Cage1 after its button is tapped.
			Assert.Equal((int)ORMAccess.UseFlagType.Cage1, Row((ORMAccess.CategoryType)5, 1).use_flag);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		/// <summary>The cage's header counts the dogs; a furniture short of coins opens its coin shop and costs nothing.</summary>
		[Fact]
		public void FurnitureShortOfCoinsOpensTheHeadersCoinShop()
		{
			// 299 coins are too few for Bed1.
			OpenCage(299);
			Assert.Equal("0/5", Game.Get<UILabel>("Header/catNum").text);
			Assert.True(Game.Tap("furnitureShopButton"));
			Assert.True(Game.Tap("Bed1/buyDiamondButton"));
			Assert.True(Game.Tap("BuyDiamondWindow/window/yesButton"));
			Assert.True(Game.Get<MessageWindow>("Header/coinShopWindow").GetWindowActiveInHierarchy());
			Assert.Equal(299, SaveData.instance.data.coinNum);
			// No row is created for the bed that was not paid for.
			Assert.Null(Row((ORMAccess.CategoryType)2, 1));
			Assert.Equal(0, EngineHost.exceptionCount);
		}
	}
}
