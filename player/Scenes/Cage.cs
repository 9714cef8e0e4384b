// The host's part: the Cage scene.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Registered as "Cage"; builds the cage manager and its windows, the shared buy window,
		/// the dog select and skill windows and the furniture shop, then wires the buttons among
		/// them.
		/// </summary>
		static void BuildCage()
		{
			Add<AndroidBackButtonCustom>(Root("AndroidBackButton"));
			var cage = Add<CageManager>(Root("CageManager"));
			cage.cat = Add<CatManager>(Child(cage.gameObject, "cat"));
			// This overload puts the MessageWindow on the root itself, with the body as its
			// "window" child; the select window's buy button, diamond button and value label are
			// placed in that body though they are fields of CatSelectWindow.
			cage.catOpenWindow = Window(Root("CatOpenWindow"));
			GameObject openBody = cage.catOpenWindow.window;
			cage.catStatusWindow = Add<CatStatusWindow>(Root("CatStatusWindow"));

			// The map's header, with its cage branch: the go-out button, the furniture shop's button, the dog count.
			Header header = BuildHeader();
			// The window the scene's BuyDiamondButtons share; short of the price it opens the header's shop.
			BuyDiamondWindow buyWindow = BuyWindow(Root("BuyDiamondWindow"));
			ShopButtons(buyWindow, header);

			var select = Add<CatSelectWindow>(Root("CatSelectWindow"));
			cage.catSelectWindow = select;
			select.cageManager = cage;
			select.window = Window(select.gameObject, "window");
			select.iconBase = CageIcon(select.window.window, cage);
			// The select window's icon keeps its two skill-window fields empty: EmptyFields, on
			// wake, destroys whatever object fills them when it is a child of the icon and clears
			// the field. The skill window's icon below sets both instead.
			LeaveEmpty(select.iconBase, "catSkillSelectWindow", "catSkillUnlockWindow");
			select.catBuyButton = Add<Cross.Android.BillingControllerCustom>(Child(openBody, "catBuyButton"));
			select.diamondButton = Add<BuyDiamondButton>(Child(openBody, "diamondButton"));
			select.diamondButton.buyDiamondWindow = buyWindow;
			select.valueLabel = Add<UILabel>(Child(openBody, "valueLabel"));

			var unlock = Add<CatSkillUnlockWindow>(Root("CatSkillUnlockWindow"));
			var skill = Add<CatSkillSelectWindow>(Root("CatSkillSelectWindow"));
			// catSelectWindow here holds the skill window's own MessageWindow, on its child named
			// "window".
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
			// One tab a category: the dogs (Cat) and each furniture (Bed to Hurdle).
			for (var category = BuyDiamondWindow.Category.Cat; category <= BuyDiamondWindow.Category.Hurdle; category++)
				Button(shop.window.window, category + "Tab", shop.gameObject, "SelectTab", category.ToString());
			header.furnitureShopWindow = shop.window;
			header.furnitureShopButton = Button(header.gameObject, "furnitureShopButton", header.gameObject, "OpenFurnitureShopWindow");
			// The furniture shop button carries a second message after OpenFurnitureShopWindow to
			// the header: CreateShopitemList to the shop.
			Send(header.furnitureShopButton.GetComponent<TouchMessage>(), shop.gameObject, "CreateShopitemList");

			Message(Root("CatListButton"), select.window.gameObject, "Open");
			// Coupling mode is switched by a string argument: "1" from CouplingButton, "0" from
			// CouplingCancelButton.
			Message(Root("CouplingButton"), select.gameObject, "SetCouplingMode", "1");
			Message(Root("CouplingCancelButton"), select.gameObject, "SetCouplingMode", "0");
		}

		/// <summary>
		/// A CatIcon on a new child named iconBase under parent, linked to the cage manager;
		/// callers fill any other fields themselves.
		/// </summary>
		static CatIcon CageIcon(GameObject parent, CageManager cage)
		{
			var icon = Add<CatIcon>(Child(parent, "iconBase"));
			icon.cageManager = cage;
			return icon;
		}
	}
}
