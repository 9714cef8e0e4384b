/*
 * A Unity component that runs a confirmation window for spending diamonds or coins on an item,
 * plus static helpers that turn a shop Category into sprites, labels, item counts, "new" tab flags
 * and inventory grants. Start runs InitBuy, which sets the localized texts and records the yes
 * button's layout position. Open sets the texts again and places the share and yes buttons. A
 * click goes to BuyStart or BuyStartDirectDiamond, depending on directFlag. With enough balance,
 * the price is taken from SaveData, the success callbacks and then the close callbacks run, and
 * the window closes. Otherwise the messages of a top-up button are sent again, or the billing
 * component is started.
 */
using UnityEngine;
using System.Collections.Generic;

using ObveZa.MonoBehaviour.WWW.Json;

public class BuyDiamondWindow : MonoBehaviour
{
	public UILabel title;

	[HideInInspector]
	public string titleJp;

	[HideInInspector]
	public string titleEn;

	public UISprite itemSprite;
	
	public const string cashNameJp = "ダイヤ";
	public const string cashNameEn = "Diamond";
	public const string CoinNameJp = "コイン";
	public const string CoinNameEn = "Coin";
	public const string hammmerNameJp = "ハンマー";
	public const string hammmerNameEn = "Hammer";

	public UILabel text;
	[HideInInspector]
	public string textJp;
	
	[HideInInspector]
	public string textEn;
	
	public UILabel text2;
	[HideInInspector]
	private const string text2Jp = "ダイヤと交換しますか？";
	[HideInInspector]
	private const string text2En = "Do you want to use this?";

	public UILabel diamondText;

	[HideInInspector]
	public int itemPrise;

	[HideInInspector]
	public BuyDiamondButton.CurrencyType currency = BuyDiamondButton.CurrencyType.Cash;

	/// <summary>
	/// The TouchMessage sends of plusButton are repeated when diamonds fall short, and those of
	/// coinButton when coins fall short.
	/// </summary>
	public GameObject plusButton;

	public GameObject coinButton;
	
	/// <summary>
	/// Run in list order after the price is taken and before buyCloseMethodList. Neither list is
	/// null-checked, so a null list throws after the balance has already changed.
	/// </summary>
	public List<CallMethod> buySccessMethodList;

	public int itemNo = -1;
	public List<CallMethod> buyCloseMethodList;

	/// <summary>
	/// Setting openFlag on this window is what shows and hides the dialog.
	/// </summary>
	public MessageWindow window;

	[HideInInspector]
	public bool directFlag = false;

	[HideInInspector]
	public bool faceBookFlag = false;
	
		public GameObject faceBookButton;
	/// <summary>
	/// yesButtonPosDefault is recorded once. Vector3.zero means it has not been recorded yet, so
	/// SetyesButtonPosDefault reads it again only in that case.
	/// </summary>
	public GameObject lineButton;	public GameObject yesButton;	private Vector3 yesButtonPosDefault;	
	void Start()
	{
		InitBuy();
	}

	void Update()
	{
		// The label is reset every frame, so a change in MainManager's text shows while the window
		// stays open.
		UpdateFacebookButtonLabel();
	}

	void OnClick()
	{
		if(directFlag)
		{
			BuyStartDirectDiamond();
		}
		else
		{
			BuyStart();
		}
	}

	/// <summary>
	/// Chooses the texts as Open does, and also strips line breaks from text. Open assigns text
	/// again without stripping them, so line breaks in textJp/textEn come back after Open runs.
	/// </summary>
	void InitBuy()
	{
		//見出し
		if(MainManager.instance.GetLanguageIsJapanese(false))
		{
			title.text = titleJp;
		}
		else
		{
			title.text = titleEn;
		}
		
		//メッセージ
		if(MainManager.instance.GetLanguageIsJapanese(false))
		{
			text.text = textJp;
			text2.text = text2Jp;
		}
		else
		{
			text.text = textEn;
			text2.text = text2En;
		}

		diamondText.text = "x" + itemPrise;
		
		// Only "\n" is removed. For example, "Use\nit" becomes "Useit", and any "\r" stays.
		text.text = text.text.Replace("\n", string.Empty);
		
		SetyesButtonPosDefault();
	}
	
	/// <summary>
	/// Records the yes button's layout position before Open moves it, so that later opens can
	/// restore it. Once the value is nonzero, further calls change nothing.
	/// </summary>
	private void SetyesButtonPosDefault()
	{
		if(yesButton != null
			&& yesButtonPosDefault == Vector3.zero)
		{
			yesButtonPosDefault = yesButton.transform.localPosition;
		}
	}
	
	/// <summary>
	/// Sets the texts and price label again on every open, because the language or the price may
	/// have changed since InitBuy.
	/// </summary>
	public void Open()
	{
		window.openFlag = true;
		
		//メッセージ
		if(MainManager.instance.GetLanguageIsJapanese(false))
		{
			title.text = titleJp;
			
			text.text = textJp;
			text2.text = text2Jp;
		}
		else
		{
			title.text = titleEn;
			text.text = textEn;
			text2.text = text2En;
		}
		
		diamondText.text = "x" + itemPrise;

		// Together, these two checks leave faceBookFlag set only when the language is Japanese and
		// a caller had set it.
		if(!MainManager.instance.GetLanguageIsJapanese(false))
		{
			if(!DiamondShop.FacebookFlag)
			{
				faceBookFlag = false;
			}
		}

		if(!MainManager.instance.GetLanguageIsJapanese(false))
		{
			faceBookFlag = false;
		}
		
		// Both buttons must be assigned, or the share and yes button layout is left as it is.
		if(faceBookButton != null
			&& yesButton != null)
		{
			if(faceBookFlag)
			{
				bool isLine = MainManager.instance.GetLanguageIsJapanese(false)
					&& Random.Range(0, 2) == 0
					&& lineButton != null;
				

					if(!DiamondShop.FacebookFlag)
					{
						isLine = true;

					}
					
						isLine = true;
					
				
				// Exactly one of the two share buttons is shown, chosen by isLine. A null
				// lineButton is skipped.
				faceBookButton.SetActive(!isLine);
				if(lineButton != null)
				{
					lineButton.SetActive(isLine);
				}
				
				SetyesButtonPosDefault();
				
				// With a share button visible, the yes button goes back to its recorded layout
				// position.
				yesButton.transform.localPosition = yesButtonPosDefault;

			}
			else
			{
				faceBookButton.SetActive(false);
				if(lineButton != null)
				{
					lineButton.SetActive(false);
				}
				
				SetyesButtonPosDefault();
				
				// With no share button, the yes button is centred horizontally and keeps its
				// recorded y and z. For example, (120, -80, 0) becomes (0, -80, 0).
				pos = yesButtonPosDefault;
				pos.x = 0;
				yesButton.transform.localPosition = pos;
			}
		}
	}
	
	/// <summary>
	/// Working vector used only to build the centred yes button position in Open.
	/// </summary>
	private Vector3 pos;
	public UILabel facebookButtonLabel;
	
	private void UpdateFacebookButtonLabel()
	{
		if(facebookButtonLabel != null)
		{
			facebookButtonLabel.text = MainManager.instance.GetFacebookButtonLabel();
		}
	}

	public void Close()
	{
		window.openFlag = false;
	}

	/// <summary>
	/// The price is taken before the callbacks run, so the callbacks see the new balance. For
	/// example, with diamondPoint 50 and itemPrise 30, the balance becomes 20, the callbacks run,
	/// the window closes and the buy sound plays. With 20, the top-up path runs instead and the
	/// window stays open.
	/// </summary>
	public void BuyStart()
	{
		if(directFlag)
		{
			BuyStartDirectDiamond();
			return;
		}
		
		Debug.Log("OnClickBuy");
		
		if((currency == BuyDiamondButton.CurrencyType.Cash
			&& SaveData.instance.data.diamondPoint >= itemPrise)
			|| (currency == BuyDiamondButton.CurrencyType.Coin
			&& SaveData.instance.data.coinNum >= itemPrise))
		{
			if(currency == BuyDiamondButton.CurrencyType.Cash)
			{
				SaveData.instance.data.diamondPoint -= itemPrise;
			}
			else if(currency == BuyDiamondButton.CurrencyType.Coin)
			{
				SaveData.instance.data.coinNum -= itemPrise;
			}
			
			for(int i = 0; i < buySccessMethodList.Count; ++i)
			{
				buySccessMethodList[i].Send();
			}
			
			for(int i = 0; i < buyCloseMethodList.Count; ++i)
			{
				buyCloseMethodList[i].Send();
			}

			window.openFlag = false;
			
			MainManager.instance.PlaySound(MainManager.SoundType.BuyItem);
		}
		else
		{
			// Any currency other than Cash uses coinButton here.
			GameObject openButton = currency == BuyDiamondButton.CurrencyType.Cash ? 
				plusButton : coinButton;

			if(openButton != null)
			{
				// Repeats every message configured on the top-up button's TouchMessage, as if that
				// button had been pressed. Entries with a null target are skipped, and
				// DontRequireReceiver avoids an error when no method matches. The button must
				// carry a TouchMessage, because the result is used without a null check.
				TouchMessage touchMessage = openButton.GetComponent<TouchMessage>();
				for(int i = 0; i < touchMessage.sendObjects.Count; ++i)
				{
					if(touchMessage.sendObjects[i].sendObject != null)
					{
						touchMessage.sendObjects[i].sendObject.SendMessage(touchMessage.sendObjects[i].methodName
						                                                   , touchMessage.sendObjects[i].stringParam
						    																			  , SendMessageOptions.DontRequireReceiver);
					}
				}
			}

			return;

		}
			
	}

	/// <summary>
	/// Same balance check, deduction and callbacks as BuyStart, but without the buy sound. A
	/// diamond shortfall starts the billing component on this GameObject instead of the plus
	/// button's messages.
	/// </summary>
	public void BuyStartDirectDiamond()
	{
		Debug.Log("OnClickBuy");
		
		if((currency == BuyDiamondButton.CurrencyType.Cash
			&& SaveData.instance.data.diamondPoint >= itemPrise)
			|| (currency == BuyDiamondButton.CurrencyType.Coin
			&& SaveData.instance.data.coinNum >= itemPrise))
		{
			if(currency == BuyDiamondButton.CurrencyType.Cash)
			{
				SaveData.instance.data.diamondPoint -= itemPrise;
			}
			else if(currency == BuyDiamondButton.CurrencyType.Coin)
			{
				SaveData.instance.data.coinNum -= itemPrise;
			}
			
			for(int i = 0; i < buySccessMethodList.Count; ++i)
			{
				buySccessMethodList[i].Send();
			}
			
			for(int i = 0; i < buyCloseMethodList.Count; ++i)
			{
				buyCloseMethodList[i].Send();
			}

			window.openFlag = false;
			
		}
		else
		{
			// With ad false, only Coin currency reaches the top-up replay. Cash, and any other
			// currency, goes to the billing component.
			bool ad = false;
			
			if(currency == BuyDiamondButton.CurrencyType.Coin || ad == true)
			{
				GameObject openButton = currency == BuyDiamondButton.CurrencyType.Cash ? 
					plusButton : coinButton;
				
				if(openButton != null)
				{
					TouchMessage touchMessage = openButton.GetComponent<TouchMessage>();
					for(int i = 0; i < touchMessage.sendObjects.Count; ++i)
					{
						if(touchMessage.sendObjects[i].sendObject != null)
						{
							touchMessage.sendObjects[i].sendObject.SendMessage(touchMessage.sendObjects[i].methodName
							                                                   , touchMessage.sendObjects[i].stringParam
							                                                   , SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
			else
			{
				// The billing component is looked up on this same GameObject. If none is attached,
				// a shortfall does nothing more.
				Cross.Android.BillingControllerCustom billingControllerCustom = this.gameObject.GetComponent<Cross.Android.BillingControllerCustom>();
				if(billingControllerCustom != null)
				{
					billingControllerCustom.OnClickExecuteOnCode();
				}
			}

			return;
						
		}
	}

	/// <summary>
	/// Builds a request from key/value pairs, with each number converted by ToString, and starts it
	/// without keeping the result. stageNumber is sent as coin_type, the diamond values as
	/// coin_usage, coin_before and coin_after, and itemNum, itemBefore and itemAfter as
	/// user_state01 to user_state03.
	/// </summary>
	public static void SendUserItemsData(int itemCategory, int itemId, int stageNumber
	                                     , int itemNum, int itemBefore, int itemAfter
	                                     , int diamondValue, int diamondBefore, int diamondAfter)
	{
		JsonOperation json = JsonManager.Create("https://api.example/history/insertUserItems"
		                                        , "device_id", Global.deviceId
		                                        , "item_category", itemCategory.ToString()
		                                        , "item_id", itemId.ToString()
		                                        , "coin_type", stageNumber.ToString()
		                                        , "coin_usage", diamondValue.ToString()
		                                        , "coin_before", diamondBefore.ToString()
		                                        , "coin_after", diamondAfter.ToString()
		                                        , "user_state01", itemNum.ToString()
		                                        , "user_state02", itemBefore.ToString()
		                                        , "user_state03", itemAfter.ToString()
		                                        , "app_ver", "2"
		                                        );
		                                        
		json.Start();
	}

	/// <summary>
	/// The numeric values matter. GetItem maps Cat..Hurdle (41..50) by their offset from Cat, and
	/// the tab keys add the int value to their name, so values must not be renumbered.
	/// </summary>
	public enum Category
	{
		None = -1,
		AdFree = 0,
		Coin = 1,
		Cash = 2,
		ContinueTicket = 3,
		GachaTicket = 4,
		LifeUp = 5,
		Hammer = 11,
		Rainbow = 12,
		LifeLimitPlus = 13,
		Slow = 14,
		Bomb = 15,
		Cross = 16,
		StagePlayUnlock = 17,
		CatCapacity = 18,
		BabyCatCapacity = 19,
		ItemPack = 20,
		Diamond = 21,
		Diamond_2 = 22,
		Diamond_3 = 23,
		Diamond_4 = 24,
		Diamond_5 = 25,
		Diamond_6 = 26,
		StageUnlock = 31,
		DifficultStageUnlock = 32,
		EventContinueTicket = 33,
		Badge = 34,
		MovePlus = 35,
		Shuffle = 36,
		Skill = 37,
		SkillUnlock = 38,
		Cat = 41,
		Bed = 42,
		Bowl = 43,
		Pool = 44,
		Ground = 45,
		Toy = 46,
		Food = 47,
		BackGround = 48,
		Fence = 49,
		Hurdle = 50,
		FurnitureMax = 69,
		CouplingShortening = 71,
		GoldTrophy = 72,
		SilverTrophy = 73,
		BronseTrophy = 74,
		Vip1 = 75,
		Vip2 = 76,
		Vip3 = 77,
		Vip4 = 78,
		ticket = 79,
		buyticket = 80,
		DoubleCard = 81,
	}

	/// <summary>
	/// Prefix of the PlayerPrefs keys. The category's int is added to it, so Bed uses
	/// "FurnitureShopTabKey42".
	/// </summary>
	const string FurnitureShopTabKey = "FurnitureShopTabKey";

	/// <summary>
	/// Only the ten furniture categories have a tab sprite; any other category gets an empty sprite
	/// name. Ground and BackGround share one sprite.
	/// </summary>
	static public void SetTabSprite(UISprite sprite, Category category)
	{
		string buttonSpriteName = string.Empty;
		
		switch (category)
		{
			case Category.Cat:
				buttonSpriteName = "s_bt_dog";
			break;
			case Category.Bed:
				buttonSpriteName = "s_bt_bed";
			break;
			case Category.Bowl:
				buttonSpriteName = "s_bt_bowl";
			break;
			case Category.Pool:
				buttonSpriteName = "s_bt_pool";
			break;
			case Category.Ground:
				buttonSpriteName = "s_bt_garden";
			break;
			case Category.Food:
				buttonSpriteName = "s_bt_food";
			break;
			case Category.BackGround:
				buttonSpriteName = "s_bt_garden";
			break;
			case Category.Fence:
				buttonSpriteName = "s_bt_fence";
			break;
			case Category.Hurdle:
				buttonSpriteName = "s_bt_hurdle";
			break;
			case Category.Toy:
				buttonSpriteName = "s_bt_toy";
			break;
		}
		
		sprite.spriteName = buttonSpriteName;
	}
	
	/// <summary>
	/// Tab captions for the furniture categories, with empty text for any other. Ground and
	/// BackGround share one caption.
	/// </summary>
	static public void SetTabLabel(UILabel label, Category category)
	{
		string name = string.Empty;
		switch (category)
		{
		case Category.Cat:
			name = MainManager.Japanese(true) ? "わんこ" : "Dog";
			break;
		case Category.Bed:
			name = MainManager.Japanese(true) ? "ベッド" : "Bed";
			break;
		case Category.Bowl:
			name = MainManager.Japanese(true) ? "ボウル" : "Bowl";
			break;
		case Category.Pool:
			name = MainManager.Japanese(true) ? "水飲み場" : "Water";
			break;
		case Category.Ground:
			name = MainManager.Japanese(true) ? "環境" : "Environment";
			break;
		case Category.Food:
			name = MainManager.Japanese(true) ? "ごはん" : "Food";
			break;
		case Category.BackGround:
			name = MainManager.Japanese(true) ? "環境" : "Environment";
			break;
		case Category.Fence:
			name = MainManager.Japanese(true) ? "柵" : "Fence";
			break;
		case Category.Hurdle:
			name = MainManager.Japanese(true) ? "ハードル" : "Hurdle";
			break;
		case Category.Toy:
			name = MainManager.Japanese(true) ? "おもちゃ" : "Toy";
			break;
		}
		
		label.text = name;
	}
	
	/// <summary>
	/// Maps each furniture category to its first ItemType. Max is returned for every other
	/// category.
	/// </summary>
	static public BuyDiamondButton.ItemType GetItemType(Category category)
	{
		switch (category)
		{
		case Category.Cat:
			return BuyDiamondButton.ItemType.Cat1;
		case Category.Bed:
			return BuyDiamondButton.ItemType.Bed1;
		case Category.Bowl:
			return BuyDiamondButton.ItemType.Bowl1;
		case Category.Pool:
			return BuyDiamondButton.ItemType.Pool1;
		case Category.Ground:
			return BuyDiamondButton.ItemType.Ground1;
		case Category.Food:
			return BuyDiamondButton.ItemType.Food1;
		case Category.BackGround:
			return BuyDiamondButton.ItemType.BackGround1;
		case Category.Fence:
			return BuyDiamondButton.ItemType.Fence1;
		case Category.Hurdle:
			return BuyDiamondButton.ItemType.Hurdle1;
		case Category.Toy:
			return BuyDiamondButton.ItemType.Toy1;

		default:
			return BuyDiamondButton.ItemType.Max;
		}
	}
	
	/// <summary>
	/// Highest valid item id per category, used as the range limit in the private
	/// GetItemSpriteName. Other categories return 0, so no id passes that check.
	/// </summary>
	static public int GetItemNum(Category category)
	{
		switch (category)
		{
		case Category.Cat:
			return BuyCatMax;
		case Category.Bed:
			return BedMax;
		case Category.Bowl:
			return BowlMax;
		case Category.Pool:
			return PoolMax;
		case Category.Ground:
			return GroundMax;
		case Category.Food:
			return FoodMax;
		case Category.BackGround:
			return BackGroundMax;
		case Category.Fence:
			return FenceMax;
		case Category.Hurdle:
			return HurdleMax;
		case Category.Toy:
			return ToyMax;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Stores the category's current "new" value so that GetTabIsNew turns false. For example, if
	/// NewBed were raised to 1, the Bed tab would read as new until this stores 1.
	/// </summary>
	static public void UpdateTabKeyValue(Category category)
	{
		int index = (int) category;
		
		PlayerPrefs.SetInt(FurnitureShopTabKey + index, GetTabNewValue(category));
	}
	
	static public int GetTabKeyValue(Category category)
	{
		int index = (int) category;
		
		return PlayerPrefs.GetInt(FurnitureShopTabKey + index, 0);
	}
	
	/// <summary>
	/// The stored value defaults to 0 and every New constant below is 0, so 0 &lt; 0 makes each
	/// furniture tab not new. Other categories compare with -1 and are never new.
	/// </summary>
	static public bool GetTabIsNew(Category category)
	{
		return GetTabKeyValue(category) < GetTabNewValue(category);
	}
	
	static public int GetTabNewValue(Category category)
	{
		switch (category)
		{
		case Category.Cat:
			return 0;
		case Category.Bed:
			return NewBed;
		case Category.Bowl:
			return NewBowl;
		case Category.Pool:
			return NewPool;
		case Category.Ground:
			return NewGround;
		case Category.Food:
			return NewFood;
		case Category.BackGround:
			return NewBackGround;
		case Category.Fence:
			return NewFence;
		case Category.Hurdle:
			return NewHurdle;
		case Category.Toy:
			return NewToy;
		}
		
		return -1;
	}
	
	/// <summary>
	/// Short suffix string per furniture category; an empty string for any other.
	/// </summary>
	static public string GetItemPost(Category category)
	{
		switch (category)
		{
		case Category.Cat:
			return "c";
		case Category.Bed:
			return "h";
		case Category.Bowl:
			return "b";
		case Category.Pool:
			return "t";
		case Category.Ground:
			return "f";
		case Category.Food:
			return "fd";
		case Category.BackGround:
			return "w";
		case Category.Fence:
			return "wd";
		case Category.Hurdle:
			return "m";
		case Category.Toy:
			return "d";
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Uses MainManager.instance with true, and some captions differ from SetTabLabel: Pool gives
	/// "Pool" rather than "Water", and Ground gives "Garden".
	/// </summary>
	static public string GetItemName(Category category)
	{
		bool japanese = MainManager.instance.GetLanguageIsJapanese(true);
		switch (category)
		{
		case Category.Cat:
			return japanese ? "わんこ" : "Dog";
		case Category.Bed:
			return japanese ? "ベッド" : "Bed";
		case Category.Bowl:
			return japanese ? "ボウル" : "Bowl";
		case Category.Pool:
			return japanese ? "水飲み場" : "Pool";
		case Category.Ground:
			return japanese ? "お庭" : "Garden";
		case Category.Food:
			return japanese ? "ごはん" : "Dog Food";
		case Category.BackGround:
			return japanese ? "お庭" : "Garden";
		case Category.Fence:
			return japanese ? "フェンス" : "Fence";
		case Category.Hurdle:
			return japanese ? "ハードル" : "Hurdle";
		case Category.Toy:
			return japanese ? "オモチャ" : "Toy";
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// For example, Bed with id 3 gives "shop_icon_bed_3". Cat adds nothing, so it gives just
	/// "shop_icon_".
	/// </summary>
	static public string GetShopItemSpriteName(Category category, int itemId)
	{
		string spriteName = "shop_icon_";
		spriteName += GetItemSpriteName(category, itemId);
		
		return spriteName;
	}
	
	static public string GetItemSpriteName(Category category, int itemId)
	{
		string name = string.Empty;
		
		switch (category)
		{
		case Category.Cat:
			name = string.Empty;
			break;
		case Category.Bed:
			name = "bed_" + itemId;
			break;
		case Category.Bowl:
			name = "bowl_" + itemId;
			break;
		case Category.Pool:
			name = "pool_" + itemId;
			break;
		case Category.Ground:
			name = "ground_" + itemId;
			break;
		case Category.Food:
			name = "food_" + itemId;
			break;
		case Category.BackGround:
			name = "back_ground_" + itemId;
			break;
		case Category.Fence:
			name = "fence_" + itemId;
			break;
		case Category.Hurdle:
			name = "hurdle_" + itemId;
			break;
		case Category.Toy:
			name = "toy_" + itemId;
			break;
		}
		
		return name;
	}
	
	/// <summary>
	/// Assigns the sprite name and also returns it. Categories with no case, such as AdFree, Cash
	/// or GachaTicket, get an empty name. The Cat and furniture branches also change the atlas and
	/// move the sprite 10 units along negative z, and each call on the same sprite moves it again.
	/// </summary>
	static public string SetSpriteName(UISprite sprite, Category category, int itemId)
	{
		string spriteName = string.Empty;
		
		switch (category)
		{
		case Category.ContinueTicket:
			spriteName = "moves_up";
			break;
		case Category.LifeUp:
			spriteName = "life";
			break;
		case Category.Hammer:
			spriteName = "skill_1_on";
			break;
		case Category.Rainbow:
			spriteName = "skill_3_on";
			break;
		case Category.LifeLimitPlus:
			spriteName = "add_life";
			break;
		case Category.Bomb:
			spriteName = "skill_2_on";
			break;
		case Category.Cross:
			spriteName = "block_14_1";
			break;
		case Category.Diamond:
			spriteName = "diamond";
			break;
		case Category.Coin:
			spriteName = "coin";
			break;
		case Category.StageUnlock:
			spriteName = "icon_key";
			break;
		case Category.DifficultStageUnlock:
			spriteName = "frame_6_6";
			break;
		case Category.EventContinueTicket:
			spriteName = "continue_event";
			break;
		case Category.Badge:
			spriteName = "event_badge";
			break;
		case Category.MovePlus:
			spriteName = "move_plus";
			break;
		case Category.Shuffle:
			spriteName = "shuffle";
			break;
		case Category.Cat:
			// Only ids from 1 to the size of mst_catList pass. Any other id leaves the name empty
			// and the atlas and position unchanged.
			if (itemId <= SaveData.instance.mst_catList.Count && itemId > 0)
			{
				sprite.atlas = MainManager.instance.catAtlasList.GetAtlas(itemId);
				sprite.transform.localPosition += Vector3.back * 10.0f;
				
				spriteName = CatManager.GetImageName(itemId, CatManager.FlipType.Default);
			}
			break;
		case Category.Bed:
		case Category.Bowl:
		case Category.Pool:
		case Category.Ground:
		case Category.Toy:
		case Category.Food:
		case Category.BackGround:
		case Category.Fence:
		case Category.Hurdle:
			spriteName = GetItemSpriteName(sprite, itemId, category);
			break;
		case Category.GoldTrophy:
			spriteName = "Trophy_3";
			break;
		case Category.SilverTrophy:
			spriteName = "Trophy_2";
			break;
		case Category.BronseTrophy:
			spriteName = "Trophy_1";
			break;
		case Category.Vip1:
			spriteName = "sale_vip_1";
			break;
		case Category.Vip2:
			spriteName = "sale_vip_2";
			break;
		case Category.Vip3:
			spriteName = "sale_vip_3";
			break;
		case Category.Vip4:
			spriteName = "sale_vip_4";
			break;
		case Category.ticket:
			// The same event-id test that GetItem uses to credit freeticket instead of ticket.
			if(NewPartyBattleInfoManager.NewPartyBattleEventId >= 4){
				spriteName = "Ticket_free_2";
			
			}else{
				spriteName = "Ticket_2";
			}
			break;
		case Category.buyticket:
			spriteName = "Ticket_2";
			break;
				
		}
		
		sprite.spriteName = spriteName;
		return spriteName;
	}

	/// <summary>
	/// Private overload, told apart from the public one by its parameter order. Ids from 1 to
	/// GetItemNum (4 for each furniture category) switch the sprite to the shop atlas and shift it.
	/// The y scale is set to 0.761 times x, so x 100 gives y 76.1; unlike the position, repeated
	/// calls do not add up.
	/// </summary>
	static private string GetItemSpriteName(UISprite sprite, int itemId, Category category)
	{
		string spriteName = string.Empty;
		
		Category useCategory = category;

		if (itemId <= GetItemNum(useCategory) && itemId > 0)
		{
			sprite.atlas = MainManager.instance.catAtlasList.shopAtlas;
			sprite.transform.localPosition += Vector3.back * 10.0f;
			
			spriteName = GetShopItemSpriteName(useCategory, itemId);

			
			Vector3 scale = sprite.transform.localScale;
			scale.y = scale.x * 0.761f;
			sprite.transform.localScale = scale;
		}
		
		return spriteName;
	}

	/// <summary>
	/// Placeholder for an item this build cannot show: a fixed icon and a "version not supported"
	/// caption.
	/// </summary>
	static public void NotSupport(UISprite iconSprite, UILabel itemNameLabel)
	{
		itemNameLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "バージョン未対応" : "Version not supported";
		iconSprite.spriteName = "block_24_1";
	}

	public enum ItemId
	{
		Buy = 0,
		Use = 1,
		Get = 2,
		Roulette = 3,
		BuyCoin = 4,
	}

	/// <summary>
	/// Adds itemNum to the SaveData counter that matches the category and returns the new total.
	/// StageUnlock, furniture, VIP, ticket and unhandled categories return 0. SaveData is saved for
	/// every category, including ones that changed nothing.
	/// </summary>
	public static int GetItem(Category category
	                          , int itemId, int itemNum, int scale = 0, bool reloadScene = true)
	{
		int hasNum = 0;
		
		switch (category)
		{
			//コンティニュー
		case Category.ContinueTicket:
		{
			//データに追加
			SaveData.instance.data.continuePoint += itemNum;
			hasNum = SaveData.instance.data.continuePoint;
			break;
		}
		case Category.LifeUp:
		{
			SaveData.instance.data.chancePoint += itemNum;
			hasNum = SaveData.instance.data.chancePoint;
			break;
		}
		case Category.Hammer:
		{
			SaveData.instance.data.hammerPoint += itemNum;
			hasNum = SaveData.instance.data.hammerPoint;
			break;
		}
		//虹
		case Category.Rainbow:
			{
				SaveData.instance.data.rainbowPoint += itemNum;
				hasNum = SaveData.instance.data.rainbowPoint;
				break;
			}
		case Category.LifeLimitPlus:
		{
			// Raises the life limit and the current lives together and returns the limit. For
			// example, addChance 1, chancePoint 3 and itemNum 1 become 2 and 4, and 2 is returned.
			SaveData.instance.data.addChance += itemNum;
			SaveData.instance.data.chancePoint += itemNum;
			hasNum = SaveData.instance.data.addChance;
			break;
		}
		case Category.Bomb:
			{
				SaveData.instance.data.bombPoint += itemNum;
				hasNum = SaveData.instance.data.bombPoint;
				break;
			}
		case Category.Cross:
			{
				SaveData.instance.data.crossPoint += itemNum;
				hasNum = SaveData.instance.data.crossPoint;
				break;
			}
		case Category.MovePlus:
			{
				SaveData.instance.data.movePlus += itemNum;
				hasNum = SaveData.instance.data.movePlus;
				break;
			}
		case Category.Shuffle:
			{
				SaveData.instance.data.shuffleNum += itemNum;
				hasNum = SaveData.instance.data.shuffleNum;
				break;
			}
		case Category.Diamond:
		{
			SaveData.instance.data.diamondPoint += itemNum;
			hasNum = SaveData.instance.data.diamondPoint;
			break;
		}
		case Category.Coin:
		{
			SaveData.instance.data.coinNum += itemNum;
			hasNum = SaveData.instance.data.coinNum;

			break;
		}
		case Category.StageUnlock:
		{
			// itemNum is ignored here; each call unlocks through one AddPlayLockStage call.
			SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Buy);
			break;
		}
		case Category.Cat:
		case Category.Bed:
		case Category.Bowl:
		case Category.Pool:
		case Category.Ground:
		case Category.Toy:
		case Category.Food:
		case Category.BackGround:
		case Category.Fence:
		case Category.Hurdle:
		{
			// Offset cast: Cat 41 becomes 1, Bed 42 becomes 2, and Hurdle 50 becomes 10. This
			// relies on ORMAccess.CategoryType using the same order. A cat also reloads the user's
			// cat list, and reloadScene reloads the current level.
			ORMAccess.CategoryType type = (ORMAccess.CategoryType)(category - Category.Cat + 1);
			
			MainManager.instance.GetCatGift(type, itemId, scale);
			
			if (type == ORMAccess.CategoryType.Cat)
			{
				SaveData.instance.LoadUserCat();
			}

			if(reloadScene) SceneManager2.instance.Load(Application.loadedLevelName);
			
			break;
		}	
		
		case Category.GoldTrophy:
		{
			SaveData.instance.data.my_ChallengeTrophyGoldSmall += itemNum;
			hasNum = SaveData.instance.data.my_ChallengeTrophyGoldSmall;
			break;
		}
		case Category.SilverTrophy:
		{
			SaveData.instance.data.my_ChallengeTrophySilverSmall += itemNum;
			hasNum = SaveData.instance.data.my_ChallengeTrophySilverSmall;
			break;
		}
		case Category.BronseTrophy:
		{
			SaveData.instance.data.my_ChallengeTrophyBronzeSmall += itemNum;
			hasNum = SaveData.instance.data.my_ChallengeTrophyBronzeSmall;
			break;
		}
		case Category.Vip1:
			// The VIP cases set chancePoint to 5 plus the tier's limit, ignoring itemNum, then
			// load StageSelect000.
			SaveData.instance.data.chancePoint = 5 + DiamondShop.VipBronzeLifeLimit;
			SceneManager2.instance.Load("StageSelect000");
			break;
		case Category.Vip2:
			SaveData.instance.data.chancePoint = 5 + DiamondShop.VipSilverLifeLimit;
			SceneManager2.instance.Load("StageSelect000");
			break;
		case Category.Vip3:
			SaveData.instance.data.chancePoint = 5 + DiamondShop.VipGoldLifeLimit;
			SceneManager2.instance.Load("StageSelect000");
			break;
		case Category.Vip4:
			SaveData.instance.data.chancePoint = 5 + DiamondShop.VipPlatinumLifeLimit;
			SceneManager2.instance.Load("StageSelect000");
			break;	
		case Category.ticket:
			// Event ids of 4 and above credit freeticket; lower ids credit ticket. buyticket
			// always credits ticket.
			if(NewPartyBattleInfoManager.NewPartyBattleEventId >= 4)
			{
				SaveData.instance.data.freeticket += itemNum;
			}
			else
			{
				SaveData.instance.data.ticket += itemNum;
			}
			break;
		case Category.buyticket:
				SaveData.instance.data.ticket += itemNum;
			break;
				
		}

		SaveData.instance.Save();
	
		return hasNum;
	}
	
	/// <summary>
	/// Each furniture category has item ids 1..4. The New values are compared with the stored tab
	/// keys to mark a tab as new.
	/// </summary>
	public const int BuyCatMax = 4;
	
	public const int BedMax = 4;
	public const int NewBed = 0;
	
	public const int BowlMax = 4;
	public const int NewBowl = 0;
	
	public const int PoolMax = 4;
	public const int NewPool = 0;
	
	public const int GroundMax = 4;
	public const int NewGround = 0;
	
	public const int FoodMax = 4;
	public const int NewFood = 0;
	
	public const int BackGroundMax = 4;
	public const int NewBackGround = 0;
	
	public const int FenceMax = 4;
	public const int NewFence = 0;
	
	public const int HurdleMax = 4;
	public const int NewHurdle = 0;
	
	public const int ToyMax = 4;
	public const int NewToy = 0;
}
