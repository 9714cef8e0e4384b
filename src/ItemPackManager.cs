/*
 * Shows a limited-time item pack offer and grants its contents after purchase. Every sale setting
 * is kept as a static property over PlayerPrefs, so other code can write it and this class can
 * read it. SaleItemInfo holds the pack as "type_count" pairs joined by '&'. Open counts the pairs
 * to pick one of five slot layouts, fills in sprites and counts, sets the title, price label and
 * billing product, starts itemPackTimer and opens the window. GetItem later grants the same pairs
 * through BuyDiamondWindow, zeroes the timer and reports the purchase. Each frame, Update keeps
 * the button position and sprite in step and closes the window once the timer is not above zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Cross;
using Cross.Android;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// One slot of the pack window: an item icon and a label for its count.
/// </summary>
public class ItemContentsBase : MonoBehaviour
{
  public UISprite itemSprite;
  public UILabel itemNum;
}

public class ItemPackManager : MonoBehaviour
{
  /// <summary>
  /// Layouts for packs of one to five items; list N and object N are used together when the pack
  /// holds N pairs.
  /// </summary>
  [SerializeField] private List<ItemContentsBase> contentsList1;
  [SerializeField] private List<ItemContentsBase> contentsList2;
  [SerializeField] private List<ItemContentsBase> contentsList3;
  [SerializeField] private List<ItemContentsBase> contentsList4;
  [SerializeField] private List<ItemContentsBase> contentsList5;

  [SerializeField] private GameObject contentsObject1;
  [SerializeField] private GameObject contentsObject2;
  [SerializeField] private GameObject contentsObject3;
  [SerializeField] private GameObject contentsObject4;
  [SerializeField] private GameObject contentsObject5;

  /// <summary>
  /// Open sets its BillingProductId from SaleProductId, so the controller targets the current
  /// sale's product.
  /// </summary>
  [SerializeField] private Cross.Android.BillingControllerCustom billingController;
  [SerializeField] private UILabel titleLabel;
  [SerializeField] private UILabel pricebuttonLabel;
  [SerializeField] private GameObject buttonObject;
  [SerializeField] private UILabel timerLabel;
  [SerializeField] private UILabel timerLabel2;
  [SerializeField] private MessageWindow window;
  [SerializeField] private GameObject rouletButton;
  [SerializeField] private UISprite buttonSprite;
  /// <summary>
  /// Read in Start together with PlayChallenge to decide whether to check for a sale.
  /// </summary>
  public static bool PlayBattle;
  /// <summary>
  /// Prefix of a per-sale bought flag in PlayerPrefs; sale 12 uses "BuyNewSaleId_12".
  /// </summary>
  private const string BuySaleIdKey = "BuyNewSaleId_";
  private const string SaleIdKey = "SaleIdKey";
  private const string SaleRepurchaseKey = "SaleRepurchaseKey";
  private const string SaleImageIDKey = "SaleImageIDKey";
  private const string SaleItemInfoKey = "SaleItemInfoKey";
  private const string SaleProductIdKey = "SaleProductIdKey";
  private const string SaleTitleJpKey = "SaleTitleJpKey";
  private const string SaleTitleEnKey = "SaleTitleEnKey";
  private const string SaleButtonlabeljpKey = "SaleButtonlabeljpKey";
  private const string SaleButtonlabelenKey = "SaleButtonlabelenKey";
  private const string SaleConditionTypeKey = "SaleConditionTypeKey";
  private const string SaleConditionValue1Key = "SaleConditionValue1Key";
  private const string SaleConditionValue2Key = "SaleConditionValue2Key";
  private const string SaleConditionValue3Key = "SaleConditionValue3Key";
  private const string SaleTimeKey = "SaleTimeKey";
  private const string SaleStartTimeKey = "SaleStartTimeKey";
  private const string SaleEndTimeKey = "SaleEndTimeKey";

  public static bool PlayChallenge = false;
  /// <summary>
  /// Each sale property reads and writes PlayerPrefs directly under its key, so the values outlive
  /// scene loads. Most default to 0 or an empty string, while SaleImageID and SaleConditionType
  /// default to 1.
  /// </summary>
  public static int SaleId {
    get {
      return PlayerPrefs.GetInt (SaleIdKey, 0);
    }
    set {
      PlayerPrefs.SetInt (SaleIdKey, value);
    }
  }
  public static int SaleRepurchase {
    get {
      return PlayerPrefs.GetInt (SaleRepurchaseKey, 0);
    }
    set {
      PlayerPrefs.SetInt (SaleRepurchaseKey, value);
    }
  }
  public static int SaleImageID {
    get {
      return PlayerPrefs.GetInt (SaleImageIDKey, 1);
    }
    set {
      PlayerPrefs.SetInt (SaleImageIDKey, value);
    }
  }
  public static string SaleItemInfo {
    get {
      return PlayerPrefs.GetString (SaleItemInfoKey, string.Empty);
    }
    set {
      PlayerPrefs.SetString (SaleItemInfoKey, value);
    }
  }
  public static string SaleProductId {
    get {
      return PlayerPrefs.GetString (SaleProductIdKey, string.Empty);
    }
    set {
      PlayerPrefs.SetString (SaleProductIdKey, value);
    }
  }
  public static string SaleTitleJp {
    get {
      return PlayerPrefs.GetString (SaleTitleJpKey, string.Empty);
    }
    set {
      PlayerPrefs.SetString (SaleTitleJpKey, value);
    }
  }
  public static string SaleTitleEn {
    get {
      return PlayerPrefs.GetString (SaleTitleEnKey, string.Empty);
    }
    set {
      PlayerPrefs.SetString (SaleTitleEnKey, value);
    }
  }
  public static string SaleButtonlabeljp {
    get {
      return PlayerPrefs.GetString (SaleButtonlabeljpKey, string.Empty);
    }
    set {
      PlayerPrefs.SetString (SaleButtonlabeljpKey, value);
    }
  }
  public static string SaleButtonlabelen {
    get {
      return PlayerPrefs.GetString (SaleButtonlabelenKey, string.Empty);
    }
    set {
      PlayerPrefs.SetString (SaleButtonlabelenKey, value);
    }
  }
  public static int SaleConditionType {
    get {
      return PlayerPrefs.GetInt (SaleConditionTypeKey, 1);
    }
    set {
      PlayerPrefs.SetInt (SaleConditionTypeKey, value);
    }
  }
  public static int SaleConditionValue1 {
    get {
      return PlayerPrefs.GetInt (SaleConditionValue1Key, 0);
    }
    set {
      PlayerPrefs.SetInt (SaleConditionValue1Key, value);
    }
  }
  public static int SaleConditionValue2 {
    get {
      return PlayerPrefs.GetInt (SaleConditionValue2Key, 0);
    }
    set {
      PlayerPrefs.SetInt (SaleConditionValue2Key, value);
    }
  }
  public static int SaleConditionValue3 {
    get {
      return PlayerPrefs.GetInt (SaleConditionValue3Key, 0);
    }
    set {
      PlayerPrefs.SetInt (SaleConditionValue3Key, value);
    }
  }
  public static int SaleTime {
    get {
      return PlayerPrefs.GetInt (SaleTimeKey, 0);
    }
    set {
      PlayerPrefs.SetInt (SaleTimeKey, value);
    }
  }
  public static string SaleStartTime {
    get {
      return PlayerPrefs.GetString (SaleStartTimeKey, string.Empty);
    }
    set {
      PlayerPrefs.SetString (SaleStartTimeKey, value);
    }
  }
  public static string SaleEndTime {
    get {
      return PlayerPrefs.GetString (SaleEndTimeKey, string.Empty);
    }
    set {
      PlayerPrefs.SetString (SaleEndTimeKey, value);
    }
  }

	void Start () {

    // Checks for a sale with the argument 6 only when one of the two static flags is set;
    // otherwise nothing opens at start.
    if (PlayChallenge || PlayBattle) {
      CheckSale(6);
    }
  }
	
  void Update () {
    // While itemPackTimer is above zero the window is left as it is; once the timer is zero or
    // below, an open window is closed.
    if (SaveData.instance.data.itemPackTimer > 0) {
      timerLabel.text = string.Empty;
      buttonObject.SetActive (false);
    } else {
      timerLabel.text = string.Empty;
      buttonObject.SetActive (false);
      if (window.openFlag) {
        window.Close ();
      }
    }

		// The button sits lower when the roulette button is visible: y is 210 instead of 342.
		if (!rouletButton.activeSelf) {
			buttonObject.transform.localPosition = new Vector3(180,342,-1000);
		} else {
			buttonObject.transform.localPosition = new Vector3(180,210,-1000);
		}

    timerLabel2.text = timerLabel.text;

		// With the default SaleImageID of 1, the sprite is "sale_type_1".
		buttonSprite.spriteName = "sale_type_" + SaleImageID;
	}

  private void Open()
  {
    contentsObject1.SetActive (false);
    contentsObject2.SetActive (false);
    contentsObject3.SetActive (false);
    contentsObject4.SetActive (false);
    contentsObject5.SetActive (false);

    // For "1_100&4_3" this gives two entries, so layout 2 is shown; an empty string still yields
    // one empty entry and selects layout 1.
    string[] items = SaleItemInfo.Split ('&');

    // More than five pairs match no case, so no layout is activated, yet the title, price and
    // window are still set up below.
    switch (items.Length) {
      case 1:
        contentsObject1.SetActive (true);
        for (int i = 0; i < contentsList1.Count; ++i) {
          // Each slot reads the pair at its own index and splits it on '_' into a type code and
          // the count shown as text; "4_3" gives the Hammer sprite and "3". int.Parse throws on a
          // type that is not a number.
          string[] item = items [i].Split ('_');
          GetSpriteName (contentsList1 [i].itemSprite, int.Parse (item [0]));
          contentsList1 [i].itemNum.text = item [1];
        }

        break;
      case 2:
        contentsObject2.SetActive (true);
        for (int i = 0; i < contentsList2.Count; ++i) {
          string[] item = items [i].Split ('_');
          GetSpriteName (contentsList2 [i].itemSprite, int.Parse (item [0]));
          contentsList2 [i].itemNum.text = item [1];
        }

        break;
      case 3:
        contentsObject3.SetActive (true);
        for (int i = 0; i < contentsList3.Count; ++i) {
          string[] item = items [i].Split ('_');
          GetSpriteName (contentsList3 [i].itemSprite, int.Parse (item [0]));
          contentsList3 [i].itemNum.text = item [1];
        }

        break;
      case 4:
        contentsObject4.SetActive (true);
        for (int i = 0; i < contentsList4.Count; ++i) {
          string[] item = items [i].Split ('_');
          GetSpriteName (contentsList4 [i].itemSprite, int.Parse (item [0]));
          contentsList4 [i].itemNum.text = item [1];
        }

        break;
      case 5:
        contentsObject5.SetActive (true);
        for (int i = 0; i < contentsList5.Count; ++i) {
          string[] item = items [i].Split ('_');
          GetSpriteName (contentsList5 [i].itemSprite, int.Parse (item [0]));
          contentsList5 [i].itemNum.text = item [1];
        }

        break;
    }
    // Title and price text follow Global.country, not the language setting used elsewhere.
    titleLabel.text = Global.country == "JP" ? SaleTitleJp : SaleTitleEn;
    pricebuttonLabel.text = Global.country == "JP" ? SaleButtonlabeljp : SaleButtonlabelen;
    // Enum.Parse throws if SaleProductId is not the name of a BillingProductId member, and that
    // happens before the timer is set or the window is opened.
    billingController.BillingProductId = (BillingProductId)Enum.Parse (typeof(BillingProductId), SaleProductId);
    // Update checks for a positive timer, and GetItem resets it to zero.
    SaveData.instance.data.itemPackTimer = 86400.0f;
    window.Open ();
  }

  /// <summary>
  /// Returns whether the window was opened; MainManager decides, and this method only opens.
  /// </summary>
  public bool CheckSale(int openAcrion)
  {
    if(MainManager.instance.CheckSale(openAcrion)) {
      Open ();
      return true;
    }
    return false;
  }

  public static bool GetBuySaleId(int id)
  {
    // Any stored value other than 0 counts as bought; keys that were never written read as 0.
    return !(PlayerPrefs.GetInt (BuySaleIdKey + id, 0) == 0);
  }

  public static void SetBuySaleId(int id)
  {
    // Reports the purchase with category 700, the sale id, the player level, the count of
    // stageStars entries and the total login days.
    var jo = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create ("https://bingo.example/history/insertUserAction_2",
      new string[] { 
                        "device_id", Global.deviceId,
                        "action_category", "700",
                        "action_state01", id.ToString(),
                        "action_state02", SaveData.instance.data.level.ToString(),
                        "action_state03", SaveData.instance.data.stageStars.Count.ToString(),
                        "user_state01", SaveData.instance.data.totalLoginDay.ToString(),
      }
    );
    jo.Start ();
    // The flag is set right after the request starts, without waiting for its result.
    PlayerPrefs.SetInt (BuySaleIdKey + id, 1);
  }

  public static void GetItem()
  {
    // Grants whatever SaleItemInfo holds at the time of the call, not what Open displayed.
    string[] item = SaleItemInfo.Split ('&');
    for (int i = 0; i < item.Length; ++i) {
      string[] data = item [i].Split ('_');
      // Type codes 1 to 12 map to BuyDiamondWindow categories in the same order as in
      // GetSpriteName, and other codes are skipped. The second field is the quantity.
      switch (int.Parse (data [0])) {
        case 1:
          BuyDiamondWindow.GetItem (BuyDiamondWindow.Category.Diamond, 0, int.Parse (data [1]), 0, true);
          break;
        case 2:
          BuyDiamondWindow.GetItem (BuyDiamondWindow.Category.LifeUp, 0, int.Parse (data [1]), 0, true);
          break;
        case 3:
          BuyDiamondWindow.GetItem (BuyDiamondWindow.Category.ContinueTicket, 0, int.Parse (data [1]), 0, true);
          break;
        case 4:
          BuyDiamondWindow.GetItem (BuyDiamondWindow.Category.Hammer, 0, int.Parse (data [1]), 0, true);
          break;
        case 5:
          BuyDiamondWindow.GetItem (BuyDiamondWindow.Category.Rainbow, 0, int.Parse (data [1]), 0, true);
          break;
        case 6:
          BuyDiamondWindow.GetItem (BuyDiamondWindow.Category.Bomb, 0, int.Parse (data [1]), 0, true);
          break;
        case 7:
          BuyDiamondWindow.GetItem (BuyDiamondWindow.Category.buyticket, 0, int.Parse (data [1]), 0, true);
          break;
        case 8:
          BuyDiamondWindow.GetItem (BuyDiamondWindow.Category.StageUnlock, 0, int.Parse (data [1]), 0, true);
          break;
        case 9:
          BuyDiamondWindow.GetItem (BuyDiamondWindow.Category.Vip1, 0, int.Parse (data [1]), 0, true);
          break;
        case 10:
          BuyDiamondWindow.GetItem (BuyDiamondWindow.Category.Vip2, 0, int.Parse (data [1]), 0, true);
          break;
        case 11:
          BuyDiamondWindow.GetItem (BuyDiamondWindow.Category.Vip3, 0, int.Parse (data [1]), 0, true);
          break;
        case 12:
          BuyDiamondWindow.GetItem (BuyDiamondWindow.Category.Vip4, 0, int.Parse (data [1]), 0, true);
          break;
      }
    }

    // Zeroing the timer makes the next Update close the window; SetBuySaleId then marks SaleId as
    // bought and reports it.
    SaveData.instance.data.itemPackTimer = 0.0f;
    SetBuySaleId (SaleId);
  }

  /// <summary>
  /// Sets the icon for type codes 1 to 12 through BuyDiamondWindow with the same code-to-category
  /// map as GetItem; other codes leave the sprite unchanged.
  /// </summary>
  private string GetSpriteName(UISprite sprite, int num)
  {
    string s = string.Empty;
    switch (num) {
      case 1:
        BuyDiamondWindow.SetSpriteName (sprite, BuyDiamondWindow.Category.Diamond, 0);
        break;
      case 2:
        BuyDiamondWindow.SetSpriteName (sprite, BuyDiamondWindow.Category.LifeUp, 0);
        break;
      case 3:
        BuyDiamondWindow.SetSpriteName (sprite, BuyDiamondWindow.Category.ContinueTicket, 0);
        break;
      case 4:
        BuyDiamondWindow.SetSpriteName (sprite, BuyDiamondWindow.Category.Hammer, 0);
        break;
      case 5:
        BuyDiamondWindow.SetSpriteName (sprite, BuyDiamondWindow.Category.Rainbow, 0);
        break;
      case 6:
        BuyDiamondWindow.SetSpriteName (sprite, BuyDiamondWindow.Category.Bomb, 0);
        break;
      case 7:
        BuyDiamondWindow.SetSpriteName (sprite, BuyDiamondWindow.Category.buyticket, 0);
        break;
      case 8:
        BuyDiamondWindow.SetSpriteName (sprite, BuyDiamondWindow.Category.StageUnlock, 0);
        break;
      case 9:
        BuyDiamondWindow.SetSpriteName (sprite, BuyDiamondWindow.Category.Vip1, 0);
        break;
      case 10:
        BuyDiamondWindow.SetSpriteName (sprite, BuyDiamondWindow.Category.Vip2, 0);
        break;
      case 11:
        BuyDiamondWindow.SetSpriteName (sprite, BuyDiamondWindow.Category.Vip3, 0);
        break;
      case 12:
        BuyDiamondWindow.SetSpriteName (sprite, BuyDiamondWindow.Category.Vip4, 0);
        break;
    }

    return s;
  }
}
