using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Bingo.Tests
{
	public class CageTest : GameTest
	{
		static Tbl_User_Item Row(ORMAccess.CategoryType type, int itemId)
		{
			return SaveData.instance.oRMAccess.GetDataItemOne(type, itemId, 0);
		}

		[Fact]
		public void MapsGoHomeButtonOpensTheCage()
		{
			Boot();
			SaveData.instance.data.stageStars.Add(3);
			Game.Wait(1f);
			Game.Tap("TitleManager");
			Game.Wait(3f);
			Assert.True(Game.Tap("sceneMoveButton"));
			Game.Wait(3f);
			Assert.Equal("Cage", Game.Scene);
		}

		[Fact]
		public void DogListSwitchesTheDogPicksAPairAndASkillDog()
		{
			Boot();
			MainManager.instance.GetCatGift(ORMAccess.CategoryType.Cat, 1, 100);
			MainManager.instance.GetCatGift(ORMAccess.CategoryType.Cat, 2, 100);
			MainManager.instance.GetCatGift(ORMAccess.CategoryType.Cat, 3, 100);
			SaveData.instance.oRMAccess.dbManager.Execute("UPDATE tbl_user_item SET state07 = 1 WHERE category = 1 AND item_id = 2;");
			SaveData.instance.LoadUserCat();
			Game.Load("Cage");
			Game.Wait(0.5f);
			var cage = Object.FindObjectOfType<CageManager>();
			Assert.Equal(1, cage.cat.catNo);
			Assert.Equal(3, CageManager.catNum);

			Assert.True(Game.Tap("CatListButton"));
			Assert.True(Game.Send("CatIcon2", "SelectCat"));
			Assert.Equal(2, cage.cat.catNo);
			Assert.Equal((int)ORMAccess.UseFlagType.Cage1, Row(ORMAccess.CategoryType.Cat, 2).use_flag);
			Assert.Equal((int)ORMAccess.UseFlagType.Get, Row(ORMAccess.CategoryType.Cat, 1).use_flag);

			Game.Send("CatIcon4", "SelectCat");
			Assert.Equal("Clear stage 12 to meet this dog", cage.catOpenWindow.text);
			Assert.False(cage.catSelectWindow.valueLabel.gameObject.activeSelf);
			Game.Send("CatIcon22", "SelectCat");
			Assert.True(cage.catSelectWindow.valueLabel.gameObject.activeSelf);
			Assert.Equal(BuyDiamondButton.ItemType.Cat22, cage.catSelectWindow.diamondButton.itemType);

			Assert.True(Game.Tap("CouplingButton"));
			foreach (string icon in new[] { "CatIcon1", "CatIcon2", "CatIcon3" }) Game.Send(icon, "SelectCat");
			Assert.Equal(new[] { "CatIcon1", "CatIcon2" }, cage.catSelectWindow.couplingCatList.Select(x => x.name));
			Assert.Equal("Up to two cats!", cage.catOpenWindow.text);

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

		[Fact]
		public void PlacingFurnitureReplacesTheOneOfItsCategory()
		{
			Boot();
			SaveData.instance.data.coinNum = 1100;
			Game.Load("Cage");
			foreach (string bed in new[] { "Bed1", "Bed2" })
			{
				Game.Tap("ShopButton");
				Assert.True(Game.Tap(bed + "/buyDiamondButton"));
				Assert.True(Game.Tap("BuyDiamondWindow"));
				Game.Wait(2f);
				Game.Tap("ShopButton");
				Assert.True(Game.Tap(bed + "/useButton"));
			}
			Assert.Equal(0, SaveData.instance.data.coinNum);
			Assert.Equal((int)ORMAccess.UseFlagType.Get, Row((ORMAccess.CategoryType)2, 1).use_flag);
			Assert.Equal((int)ORMAccess.UseFlagType.Cage1, Row((ORMAccess.CategoryType)2, 2).use_flag);
			Assert.Equal("bed_2", Object.FindObjectOfType<CageManager>().bedSprite.spriteName);

			// The ground must always have one placed: its button does not take it away.
			Game.Send("ShopWindow", "SelectTab", "Ground");
			Game.Tap("Garden1/useButton");
			Assert.Equal((int)ORMAccess.UseFlagType.Cage1, Row((ORMAccess.CategoryType)5, 1).use_flag);
			Assert.Equal(0, EngineHost.exceptionCount);
		}
	}
}
