// The host's part: the stage map scene (its map comes in an additive scene: StageMap1, StageMapDifficult1 or StageMapOld).
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void BuildStageSelect()
		{
			GameObject root = Root("StageSelectManager");
			var manager = Add<StageSelectManager>(root);
			Add<StageSelectObjects>(Root("StageSelectObjects"));
			Add<FreeLifeStarMeter>(Root("FreeLifeStarMeter"));

			// The icons are the map's: the scene leaves these empty until the map starts.
			manager.targetStageIcon = Empty<StageIcon>();
			manager.stageIcon = Empty<StageIcon>();

			Header header = BuildHeader();
			Set(manager, "header", header);

			// The window that opens on Play with no life left: the life purchase window.
			GameObject noLife = Root("NoLifeWindow");
			BuyDiamondWindow noLifeBuy = BuyWindow(noLife);
			GameObject noLifeBody = noLifeBuy.window.window;
			var noLifeWindow = Add<NoLifeWindow>(noLife);
			noLifeWindow.noLifeWindow = noLifeBody;
			noLifeWindow.timerLabel = Add<UILabel>(Child(noLifeBody, "timerLabel"));
			noLifeWindow.header = header;
			manager.noLifeWindow = noLifeWindow;
			header.noLifeWindow = noLifeWindow;
			manager.lifePointBuyButton = LifeButton(root, "lifePointBuyButton", noLifeBuy);

			// Short of diamonds, the map's buy windows and items open the header's diamond shop.
			ShopButtons(noLifeBuy, header);
			manager.diamondShopWindow = header.diamondShopWindow;
			Set(manager, "itemPackManager", header.transform.Find("ItemPackManager").GetComponent<ItemPackManager>());
			BuildSettings(root);
			header.helpManager = root.transform.Find("HelpManager").GetComponent<HelpManager>();
			Add<AndroidBackButtonCustom>(Root("AndroidBackButton"));
			BuildCollection(root);
			BuildChallengeMenu(root);
			BuildPartyLobby(root);
			// The battle window: 1 to 4 cards paid here, then the connect window's end loads Battle.
			Message(Child(root, "battleButton"), root, "OpenBattle");
			manager.battleWindow = Window(root, "battleWindow");
			for (int i = 1; i <= 4; i++) Message(Child(manager.battleWindow.window, "battleCard" + i), root, "PlayBattle", i.ToString());
			Message(Child(manager.battleWindow.window, "battleCloseButton"), manager.battleWindow.gameObject, "Close");
			manager.connectWindow = Window(root, "connectWindow", root, "SceneBattle");
			BuildAds(root);
			BuildRewards(root);

			// The ready window: goals (stars), the board preview, the treasure, the double card and Play.
			manager.readyWindow = Window(root, "readyWindow");
			GameObject ready = manager.readyWindow.gameObject;
			Transform body = manager.readyWindow.window.transform;
			Set(manager, "readyWindowList", new List<GameObject> { manager.readyWindow.window });
			var stars = new List<UISprite>();
			for (int i = 0; i < 3; i++) stars.Add(Add<UISprite>(Child(body.gameObject, "readyStar" + (i + 1))));
			Set(manager, "readyStars", stars);
			Set(manager, "stageNumLabel", Add<UILabel>(Child(body.gameObject, "stageNumLabel")));
			Set(manager, "itemSelectLabel", Add<UILabel>(Child(body.gameObject, "itemSelectLabel")));
			GameObject board = Child(body.gameObject, "board");
			manager.massSpriteBase = Add<UISprite>(Child(board, "mass"));
			manager.massSpriteBase.transform.localPosition = new Vector3(-96, 96, 0);
			manager.treasureWindow = Child(body.gameObject, "treasureWindow");
			manager.treasureItem = Add<UISprite>(Child(manager.treasureWindow, "treasureItem"));
			manager.treasureNum = Add<UILabel>(Child(manager.treasureWindow, "treasureNum"));
			manager.treasureCheck = Add<UISprite>(Child(manager.treasureWindow, "treasureCheck"));
			manager.playLock = Child(body.gameObject, "playLock");
			manager.playLockSprite = Add<UISprite>(Child(manager.playLock, "playLockSprite"));
			manager.playLockCollider = Add<BoxCollider>(manager.playLock);
			BuildPlayLock(root, manager);
			// The stage items, bought through the scene's item window.
			manager.diamondItemInfoWindow = BuyWindow(Root("diamondItemInfoWindow"));
			ShopButtons(manager.diamondItemInfoWindow, header);
			Set(manager, "doubleCard", Item(body.gameObject, "doubleCard", BuyDiamondButton.ItemType.DoubleCard, manager));
			manager.rainbowBlock = Item(body.gameObject, "rainbowBlock", BuyDiamondButton.ItemType.Rainbow, manager);
			manager.bombBlock = Item(body.gameObject, "bombBlock", BuyDiamondButton.ItemType.Bomb, manager);
			manager.crossBlock = Item(body.gameObject, "crossBlock", BuyDiamondButton.ItemType.Cross, manager);
			manager.slowBlock = Item(body.gameObject, "slowBlock", BuyDiamondButton.ItemType.Slow, manager);
			manager.movePlus = Item(body.gameObject, "movePlus", BuyDiamondButton.ItemType.MovePlus, manager);
			manager.playButton = Child(body.gameObject, "playButton");
			manager.playButtonCollider = Add<BoxCollider>(manager.playButton);
			Message(manager.playButton, root, "Play");
			manager.heart = Add<Heart>(Child(body.gameObject, "heart"));
			manager.heart.heartSprite = Add<UISprite>(Child(manager.heart.gameObject, "heartSprite"));
			manager.heart.heartSprite.spriteName = "life";
			manager.heart.heartSprite.gameObject.SetActive(false);
			Message(Child(body.gameObject, "closeButton"), ready, "Close");

			// Filters and pieces the scene file keeps hidden until they are used.
			manager.animeFilter = Hidden(root, "animeFilter");
			manager.playLockAnimeFilter = Hidden(root, "playLockAnimeFilter");

			// Page buttons: the world's next and previous page, then the map again.
			manager.nextWorldButton = PageButton(root, "nextWorldButton", "SetNextWorld");
			manager.prevWorldButton = PageButton(root, "prevWorldButton", "SetPrevWorld");

			// The header's switch between the normal and the difficult world.
			GameObject difficultButton = Child(header.gameObject, "difficultButton");
			Set(header, "difficultButton", difficultButton);
			Message(difficultButton, header.gameObject, "SetDifficultWorld").nextSceneName = "StageSelect000";
		}

		/// <summary>
		/// The stage lock's window, opened by a tap on the lock: a row a way to unlock (time, diamonds,
		/// stars, battles, invitation, the sale), each with the labels UpdatePlayLock writes and a
		/// button that sends its method to the manager, and the window of the "Short of star" messages.
		/// </summary>
		static void BuildPlayLock(GameObject root, StageSelectManager manager)
		{
			MessageWindow window = manager.playLockWindow = Window(root, "playLockWindow");
			Message(manager.playLock, window.gameObject, "Open");
			GameObject body = window.window;
			manager.unlockTitleLabel = Add<UILabel>(Child(body, "unlockTitleLabel"));
			manager.unlockTimeObject = LockRow(body, "unlockTimeObject", root, "StageUnlockTimeButton", out manager.unlockTimeTitleLabel, out manager.unlockTimeLabel);
			manager.unlockDiamondObject = LockRow(body, "unlockDiamondObject", root, "StageUnlockDiamondButton", out manager.unlockDiamondTitleLabel, out manager.unlockDiamondLabel);
			manager.unlockStarObject = LockRow(body, "unlockStarObject", root, "StageUnlockStarButton", out manager.unlockStarTitleLabel, out manager.unlockStarLabel);
			manager.unlockStrokeObject = LockRow(body, "unlockStrokeObject", root, "StageUnlockStrokeButton", out manager.unlockStrokeTitleLabel, out manager.unlockStrokeLabel);
			manager.unlockFacebookObject = LockRow(body, "unlockFacebookObject", root, "StageUnlockFacebookButton", out manager.unlockFacebookTitleLabel, out manager.unlockFacebookLabel);
			manager.unlockBuyObject = LockRow(body, "unlockBuyObject", root, "GotoSale", out manager.unlockSaleTitleLabel, out manager.unlockSaleLabel);
			manager.unlockSaleFrame = Add<UISprite>(Child(manager.unlockBuyObject, "unlockSaleFrame"));
			GameObject ticket = Child(body, "unlockTicketObject");
			manager.unlockTicketTitleLabel = Add<UILabel>(Child(ticket, "unlockTicketTitleLabel"));
			manager.unlockTicketLabel = Add<UILabel>(Child(ticket, "unlockTicketLabel"));
			Button(body, "closeButton", window.gameObject, "Close");

			manager.playLockTextWindow = TextWindow(root, "playLockTextWindow");
			// The lock's help: how battles, challenges and parties shorten the time, and the diamond unlock's lives.
			manager.lockHelpWindow = TextWindow(root, "lockHelpWindow");
			Button(body, "helpButton", manager.lockHelpWindow.gameObject, "Open");
		}

		/// <summary>A window of one text label, closed by its closeButton.</summary>
		static MessageWindow TextWindow(GameObject root, string name)
		{
			MessageWindow window = Window(root, name);
			window.textMesh = Add<UILabel>(Child(window.window, "text"));
			Button(window.window, "closeButton", window.gameObject, "Close");
			return window;
		}

		/// <summary>A row of the lock window: its title and value labels, and its button (the row's name, Button for Object).</summary>
		static GameObject LockRow(GameObject body, string name, GameObject root, string method, out UILabel title, out UILabel label)
		{
			GameObject row = Child(body, name);
			string prefix = name.Replace("Object", "");
			title = Add<UILabel>(Child(row, prefix + "TitleLabel"));
			label = Add<UILabel>(Child(row, prefix + "Label"));
			Button(row, prefix + "Button", root, method);
			return row;
		}

		static StageItem Item(GameObject parent, string name, BuyDiamondButton.ItemType type, StageSelectManager manager)
		{
			var item = Add<StageItem>(Child(parent, name));
			item.itemType = type;
			item.sendObject = manager.gameObject;
			item.buyButton = Add<BuyDiamondButton>(Child(item.gameObject, "buyButton"));
			item.buyButton.buyDiamondWindow = manager.diamondItemInfoWindow;
			// The check mark shows only once the item is chosen.
			item.checkSprite = Add<UISprite>(Hidden(item.gameObject, "checkSprite"));
			return item;
		}

		static BuyDiamondButton LifeButton(GameObject parent, string name, BuyDiamondWindow window)
		{
			var button = Add<BuyDiamondButton>(Child(parent, name));
			button.itemType = BuyDiamondButton.ItemType.LifeUp;
			button.buyDiamondWindow = window;
			return button;
		}

		/// <summary>
		/// The header of the map and the cage: the go-home button (go-out in the cage), whose scene the
		/// header sets, and the shops. Only the map gives it a no-life window.
		/// </summary>
		public static Header BuildHeader()
		{
			var header = Add<Header>(Root("Header"));
			header.sceneMoveButton = Child(header.gameObject, "sceneMoveButton");
			header.SceneMoveButtonMessage = Add<TouchMessage>(header.sceneMoveButton);
			BuildShops(header);
			LeaveEmpty(header, "noLifeWindow");
			return header;
		}

		/// <summary>A buy window short of diamonds or coins opens the header's shop, as the header's buttons do.</summary>
		static void ShopButtons(BuyDiamondWindow window, Header header)
		{
			BuyDiamondWindow shop = header.lifePointBuyButton.buyDiamondWindow;
			window.plusButton = shop.plusButton;
			window.coinButton = shop.coinButton;
		}

		static GameObject PageButton(GameObject root, string name, string method)
		{
			GameObject button = Child(root, name);
			Add<BoxCollider>(button);
			Message(button, root, method).nextSceneName = "StageSelect000";
			return button;
		}

		/// <summary>A reference the scene file leaves empty (a destroyed object reads as null, and the
		/// engine stand-in fills only fields that hold nothing).</summary>
		static T Empty<T>() where T : Component
		{
			var go = new GameObject("empty");
			T c = go.AddComponent<T>();
			Object.DestroyImmediate(go);
			return c;
		}
	}
}
