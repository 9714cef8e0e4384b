// The host's part: the Cage scene.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildCage()
		{
			Add<AndroidBackButtonCustom>(Root("AndroidBackButton"));
			var cage = Add<CageManager>(Root("CageManager"));
			cage.cat = Add<CatManager>(Child(cage.gameObject, "cat"));
			cage.catOpenWindow = Window(Root("CatOpenWindow"));
			GameObject openBody = cage.catOpenWindow.window;
			cage.catStatusWindow = Add<CatStatusWindow>(Root("CatStatusWindow"));

			var buyWindow = CageBuyWindow();

			var select = Add<CatSelectWindow>(Root("CatSelectWindow"));
			cage.catSelectWindow = select;
			select.cageManager = cage;
			select.window = Window(select.gameObject, "window");
			select.iconBase = CageIcon(select.window.window, cage);
			LeaveEmpty(select.iconBase, "catSkillSelectWindow", "catSkillUnlockWindow");
			select.catBuyButton = Add<Cross.Android.BillingControllerCustom>(Child(openBody, "catBuyButton"));
			select.diamondButton = Add<BuyDiamondButton>(Child(openBody, "diamondButton"));
			select.diamondButton.buyDiamondWindow = buyWindow;
			select.valueLabel = Add<UILabel>(Child(openBody, "valueLabel"));

			var unlock = Add<CatSkillUnlockWindow>(Root("CatSkillUnlockWindow"));
			var skill = Add<CatSkillSelectWindow>(Root("CatSkillSelectWindow"));
			skill.catSelectWindow = Window(skill.gameObject, "window");
			skill.iconBase = CageIcon(skill.catSelectWindow.window, cage);
			skill.iconBase.catSkillSelectWindow = skill;
			skill.iconBase.catSkillUnlockWindow = unlock;
			skill.catSkillButton = Add<CatSkillButton>(Root("CatSkillButton"));
			Message(skill.catSkillButton.gameObject, skill.gameObject, "Open");

			var shop = Add<ShopWindow>(Root("ShopWindow"));
			shop.window = Window(shop.gameObject, "window");
			var item = Add<ShopItem>(Child(shop.window.window, "shopItemBase"));
			shop.shopItemBase = item;
			item.cageManager = cage;
			item.shopWindow = shop;
			item.buyDiamondButton = Add<BuyDiamondButton>(Child(item.gameObject, "buyDiamondButton"));
			item.buyDiamondButton.buyDiamondWindow = buyWindow;
			item.useButton = Child(item.gameObject, "useButton");
			Message(item.useButton, item.gameObject, "Click");

			Message(Root("CatListButton"), select.window.gameObject, "Open");
			Message(Root("CouplingButton"), select.gameObject, "SetCouplingMode", "1");
			Message(Root("ShopButton"), shop.gameObject, "Open");
			Add<TouchMessage>(Root("HomeButton")).nextSceneName = "StageSelect000";
		}

		/// <summary>The window the scene's BuyDiamondButtons share; a tap on it buys.</summary>
		static BuyDiamondWindow CageBuyWindow()
		{
			var buyWindow = Add<BuyDiamondWindow>(Root("BuyDiamondWindow"));
			buyWindow.window = Add<MessageWindow>(Child(buyWindow.gameObject, "window"));
			buyWindow.plusButton = Child(buyWindow.gameObject, "plusButton");
			Add<TouchMessage>(buyWindow.plusButton);
			buyWindow.coinButton = Child(buyWindow.gameObject, "coinButton");
			Add<TouchMessage>(buyWindow.coinButton);
			return buyWindow;
		}

		static CatIcon CageIcon(GameObject parent, CageManager cage)
		{
			var icon = Add<CatIcon>(Child(parent, "iconBase"));
			icon.cageManager = cage;
			return icon;
		}
	}
}
