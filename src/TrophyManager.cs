/*
 * Tracks challenge trophies in nine counters on SaveData.instance.data: big, middle and small for
 * each of gold, silver and bronze. TrophyGet turns a ranking place into small trophies and opens
 * the award window. OpenExchange stores an exchange type in type, fills the exchange window and
 * enables its button only when enough source trophies are held; Exchange then applies that stored
 * type and saves. Update redraws all nine counter labels every frame, so changes from either path
 * appear without an explicit refresh. OpenExchange must run before Exchange, because Exchange
 * reads the type that OpenExchange stored.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Security.Principal;

public class TrophyManager : MonoBehaviour {
    /// <summary>
    /// *UI
    /// </summary>
    #region UI

    /// <summary>
    /// *トロフィー数の表示 UILabel
    /// </summary>
    public UILabel trophyGoldBigNum;
    public UILabel trophyGoldMiddleNum;
    public UILabel trophyGoldSmallNum;
    public UILabel trophySilverBigNum;
    public UILabel trophySilverMiddleNum;
    public UILabel trophySilverSmallNum;
    public UILabel trophyBronzeBigNum;
    public UILabel trophyBronzeMiddleNum;
    public UILabel trophyBronzeSmallNum;

    /// <summary>
    /// *獲得画面 MessageWindow
    /// </summary>
    public MessageWindow getTrophyWindow;

    /// <summary>
    /// *順位の表示 UILabel
    /// </summary>
    public UILabel getRanking;

    /// <summary>
    /// *トロフィーアイコンの照合 UISprite
    /// </summary>
    public UISprite getTrophyIcon;

    /// <summary>
    /// *トロフィー数の表示 UILabel
    /// </summary>
    public UILabel getTrophyNum;

    /// <summary>
    /// *交換画面 MessageWindow
    /// </summary>
    public MessageWindow changeTrophyWindow;

    /// <summary>
    /// *交換先のトロフィー数の表示 UILabel
    /// </summary>
    public UILabel trophyDestinationNum;

    /// <summary>
    /// *交換先のトロフィーアイコンの照合 UISprite
    /// </summary>
    public UISprite trophyDestinationIcon;

    /// <summary>
    /// *必要なトロフィー数の表示 UILabel
    /// </summary>
    public UILabel trophySourceNum;

    /// <summary>
    /// *必要なトロフィーアイコンの照合 UISprite
    /// </summary>
    public UISprite trophySourceIcon;

    /// <summary>
    /// *必要なトロフィーの数量の表示 UILabel
    /// </summary>
    public UILabel sourceNum;

    /// <summary>
    /// *交換ボタンの表示 UISprite
    /// </summary>
    public UISprite exchangeButton;

    /// <summary>
    /// *交換ボタンの表示（色かえないやつ） UISprite
    /// </summary>
    public UISprite exchangeButton2;

    /// <summary>
    /// *交換ボタンのコライダー BoxCollider
    /// </summary>
    public BoxCollider exchangeButtoncolider;

    /// <summary>
    /// *交換成功画面 MessageWindow
    /// </summary>
    public MessageWindow changeSuccesWindow;
    #endregion

    /// <summary>
    /// Holds the exchange type chosen by the last OpenExchange call, 1 to 9. It starts at 1, so an
    /// Exchange called before any OpenExchange performs the small-gold-to-middle-gold trade.
    /// </summary>
    private int type = 1;

    /// <summary>
    /// Every frame copies the nine saved counts into their labels, so every label reference must be
    /// assigned.
    /// </summary>
    void Update()
    {
        // Gold comes first, then silver, then bronze, each in big, middle, small order, matching
        // the order of the label fields.
        trophyGoldBigNum.text = SaveData.instance.data.my_ChallengeTrophyGoldBig.ToString();
        trophyGoldMiddleNum.text = SaveData.instance.data.my_ChallengeTrophyGoldMiddle.ToString();
        trophyGoldSmallNum.text = SaveData.instance.data.my_ChallengeTrophyGoldSmall.ToString();
        trophySilverBigNum.text = SaveData.instance.data.my_ChallengeTrophySilverBig.ToString();
        trophySilverMiddleNum.text = SaveData.instance.data.my_ChallengeTrophySilverMiddle.ToString();
        trophySilverSmallNum.text = SaveData.instance.data.my_ChallengeTrophySilverSmall.ToString();
        trophyBronzeBigNum.text = SaveData.instance.data.my_ChallengeTrophyBronzeBig.ToString();
        trophyBronzeMiddleNum.text = SaveData.instance.data.my_ChallengeTrophyBronzeMiddle.ToString();
        trophyBronzeSmallNum.text = SaveData.instance.data.my_ChallengeTrophyBronzeSmall.ToString();
    }

    public void TrophyGet(int rank)
    {
        string tmpicon = string.Empty;
        int tmpnum = 0;
        // Awards small trophies by rank band. Ranks 1-3, 4-10 and 11-40 give 3, 2 and 1 gold;
        // 41-70, 71-100 and 101-200 give 3, 2 and 1 silver; 201-300, 301-400 and 401-500 give 3, 2
        // and 1 bronze. For rank 57, the silver small count rises by 3 and the window shows icon
        // Trophy_2 with 3. The bands are contiguous and checked top down, so each rank from 1 to
        // 500 hits exactly one branch.
        if (1 <= rank && rank <= 3)
        {
            // Only small trophies are awarded here; middle and big counts grow only through
            // Exchange in this class.
            SaveData.instance.data.my_ChallengeTrophyGoldSmall += 3;
            tmpnum = 3;
            tmpicon = "Trophy_3";
        }
        else if (4 <= rank && rank <= 10)
        {
            SaveData.instance.data.my_ChallengeTrophyGoldSmall += 2;
            tmpnum = 2;
            tmpicon = "Trophy_3";
        }
        else if (11 <= rank && rank <= 40)
        {
            SaveData.instance.data.my_ChallengeTrophyGoldSmall += 1;
            tmpnum = 1;
            tmpicon = "Trophy_3";
        }
        else if (41 <= rank && rank <= 70)
        {
            SaveData.instance.data.my_ChallengeTrophySilverSmall += 3;
            tmpnum = 3;
            tmpicon = "Trophy_2";
        }
        else if (71 <= rank && rank <= 100)
        {
            SaveData.instance.data.my_ChallengeTrophySilverSmall += 2;
            tmpnum = 2;
            tmpicon = "Trophy_2";
        }
        else if (101 <= rank && rank <= 200)
        {
            tmpicon = "Trophy_2";
            SaveData.instance.data.my_ChallengeTrophySilverSmall += 1;
            tmpnum = 1;
            tmpicon = "Trophy_2";
        }
        else if (201 <= rank && rank <= 300)
        {
            // The bronze bands cover 201-500 in steps of 100, and each band pays one fewer than
            // the band above it.
            SaveData.instance.data.my_ChallengeTrophyBronzeSmall += 3;
            tmpnum = 3;
            tmpicon = "Trophy_1";
        }
        else if (301 <= rank && rank <= 400)
        {
            SaveData.instance.data.my_ChallengeTrophyBronzeSmall += 2;
            tmpnum = 2;
            tmpicon = "Trophy_1";
        }
        else if (401 <= rank && rank <= 500)
        {
            SaveData.instance.data.my_ChallengeTrophyBronzeSmall += 1;
            tmpnum = 1;
            tmpicon = "Trophy_1";
        }
        // A rank outside 1 to 500 changes no count but still reaches this point, so the window
        // opens with tmpnum 0 and an empty sprite name.
        string rankText;
        // Japanese adds the place suffix, so rank 57 shows as 57位; other languages show the bare
        // number.
        if (MainManager.instance.GetLanguageIsJapanese(false)) rankText = rank + "位";
        else rankText = rank.ToString();
        getRanking.text = rankText;
        getTrophyIcon.spriteName = tmpicon;;
        getTrophyNum.text = tmpnum.ToString();
        // Counts were changed only in SaveData.instance.data, and no Save is called here, so
        // writing them out depends on a later Save call such as the one in Exchange.
        getTrophyWindow.Open();
	}

    /// <summary>
    /// Prepares the exchange window for the trade named by num, a numeric string, and stores that
    /// trade in type for Exchange. int.Parse throws on text that is not a whole number, before type
    /// changes. A number outside 1 to 9 is stored but matches no case, so the window opens still
    /// showing the previous trade's labels and colour.
    /// </summary>
    public void OpenExchange(string num)
    {
        type = int.Parse(num);
        // col starts as the label's current colour, so an unmatched type leaves sourceNum's colour
        // unchanged.
        Color col = sourceNum.color;
        switch(type)
        {
            // Type 1 trades 4 small gold for 1 middle gold.
            case 1:
                trophyDestinationNum.text = SaveData.instance.data.my_ChallengeTrophyGoldMiddle.ToString();
                trophyDestinationIcon.spriteName = "Trophy_6";
                // The source label shows the small gold currently held, next to the destination's
                // current middle gold count.
                trophySourceNum.text = SaveData.instance.data.my_ChallengeTrophyGoldSmall.ToString();
                trophySourceIcon.spriteName = "Trophy_3";
                sourceNum.text = "4";
                // Holding fewer than the required count greys both button sprites, disables the
                // collider so the trade cannot be tapped, and draws the required number in the
                // shortfall colour. For example, with 3 small gold and 4 needed, the button is
                // greyed.
                if(SaveData.instance.data.my_ChallengeTrophyGoldSmall < 4)
                {
                    exchangeButton.color = Color.gray;
                    exchangeButton2.color = Color.gray;
                    exchangeButtoncolider.enabled = false;
                    // The two colour literals mark the shortfall and sufficient states
                    // respectively; TryParseHtmlString writes the parsed colour into col.
                    ColorUtility.TryParseHtmlString("#D51616FF", out col);
                }
                else
                {
                    // With enough trophies, the sprites return to white and the collider is
                    // re-enabled, undoing a greyed state left from an earlier opening.
                    exchangeButton.color = Color.white;
                    exchangeButton2.color = Color.white;
                    exchangeButtoncolider.enabled = true;
                    ColorUtility.TryParseHtmlString("#4C2D11FF", out col);
                }
                break;
            // Type 2 trades 8 middle gold for 1 big gold; type 3 is the same trade.
            case 2:
                trophyDestinationNum.text = SaveData.instance.data.my_ChallengeTrophyGoldBig.ToString();
                trophyDestinationIcon.spriteName = "Trophy_9";
                trophySourceNum.text = SaveData.instance.data.my_ChallengeTrophyGoldMiddle.ToString();
                trophySourceIcon.spriteName = "Trophy_6";
                sourceNum.text = "8";
                if (SaveData.instance.data.my_ChallengeTrophyGoldMiddle < 8)
                {
                    exchangeButton.color = Color.gray;
                    exchangeButton2.color = Color.gray;
                    exchangeButtoncolider.enabled = false;
                    ColorUtility.TryParseHtmlString("#D51616FF", out col);
                }
                else
                {
                    exchangeButton.color = Color.white;
                    exchangeButton2.color = Color.white;
                    exchangeButtoncolider.enabled = true;
                    ColorUtility.TryParseHtmlString("#4C2D11FF", out col);
                }
                break;
            // Same source, destination and cost as type 2.
            case 3:
                trophyDestinationNum.text = SaveData.instance.data.my_ChallengeTrophyGoldBig.ToString();
                trophyDestinationIcon.spriteName = "Trophy_9";
                trophySourceNum.text = SaveData.instance.data.my_ChallengeTrophyGoldMiddle.ToString();
                trophySourceIcon.spriteName = "Trophy_6";
                sourceNum.text = "8";
                if (SaveData.instance.data.my_ChallengeTrophyGoldMiddle < 8)
                {
                    exchangeButton.color = Color.gray;
                    exchangeButton2.color = Color.gray;
                    exchangeButtoncolider.enabled = false;
                    ColorUtility.TryParseHtmlString("#D51616FF", out col);
                }
                else
                {
                    exchangeButton.color = Color.white;
                    exchangeButton2.color = Color.white;
                    exchangeButtoncolider.enabled = true;
                    ColorUtility.TryParseHtmlString("#4C2D11FF", out col);
                }
                break;
            // Type 4 trades 4 small silver for 1 middle silver.
            case 4:
                trophyDestinationNum.text = SaveData.instance.data.my_ChallengeTrophySilverMiddle.ToString();
                trophyDestinationIcon.spriteName = "Trophy_5";
                trophySourceNum.text = SaveData.instance.data.my_ChallengeTrophySilverSmall.ToString();
                trophySourceIcon.spriteName = "Trophy_2";
                sourceNum.text = "4";
                if (SaveData.instance.data.my_ChallengeTrophySilverSmall < 4)
                {
                    exchangeButton.color = Color.gray;
                    exchangeButton2.color = Color.gray;
                    exchangeButtoncolider.enabled = false;
                    ColorUtility.TryParseHtmlString("#D51616FF", out col);
                }
                else
                {
                    exchangeButton.color = Color.white;
                    exchangeButton2.color = Color.white;
                    exchangeButtoncolider.enabled = true;
                    ColorUtility.TryParseHtmlString("#4C2D11FF", out col);
                }
                break;
            // Type 5 trades 12 middle silver for 1 big silver; type 6 is the same trade.
            case 5:
                trophyDestinationNum.text = SaveData.instance.data.my_ChallengeTrophySilverBig.ToString();
                trophyDestinationIcon.spriteName = "Trophy_8";
                trophySourceNum.text = SaveData.instance.data.my_ChallengeTrophySilverMiddle.ToString();
                trophySourceIcon.spriteName = "Trophy_5";
                sourceNum.text = "12";
                if (SaveData.instance.data.my_ChallengeTrophySilverMiddle < 12)
                {
                    exchangeButton.color = Color.gray;
                    exchangeButton2.color = Color.gray;
                    exchangeButtoncolider.enabled = false;
                    ColorUtility.TryParseHtmlString("#D51616FF", out col);
                }
                else
                {
                    exchangeButton.color = Color.white;
                    exchangeButton2.color = Color.white;
                    exchangeButtoncolider.enabled = true;
                    ColorUtility.TryParseHtmlString("#4C2D11FF", out col);
                }
                break;
            // Same as type 5.
            case 6:
                trophyDestinationNum.text = SaveData.instance.data.my_ChallengeTrophySilverBig.ToString();
                trophyDestinationIcon.spriteName = "Trophy_8";
                trophySourceNum.text = SaveData.instance.data.my_ChallengeTrophySilverMiddle.ToString();
                trophySourceIcon.spriteName = "Trophy_5";
                sourceNum.text = "12";
                if (SaveData.instance.data.my_ChallengeTrophySilverMiddle < 12)
                {
                    exchangeButton.color = Color.gray;
                    exchangeButton2.color = Color.gray;
                    exchangeButtoncolider.enabled = false;
                    ColorUtility.TryParseHtmlString("#D51616FF", out col);
                }
                else
                {
                    exchangeButton.color = Color.white;
                    exchangeButton2.color = Color.white;
                    exchangeButtoncolider.enabled = true;
                    ColorUtility.TryParseHtmlString("#4C2D11FF", out col);
                }
                break;
            // Type 7 trades 4 small bronze for 1 middle bronze.
            case 7:
                trophyDestinationNum.text = SaveData.instance.data.my_ChallengeTrophyBronzeMiddle.ToString();
                trophyDestinationIcon.spriteName = "Trophy_4";
                trophySourceNum.text = SaveData.instance.data.my_ChallengeTrophyBronzeSmall.ToString();
                trophySourceIcon.spriteName = "Trophy_1";
                sourceNum.text = "4";
                if (SaveData.instance.data.my_ChallengeTrophyBronzeSmall < 4)
                {
                    exchangeButton.color = Color.gray;
                    exchangeButton2.color = Color.gray;
                    exchangeButtoncolider.enabled = false;
                    ColorUtility.TryParseHtmlString("#D51616FF", out col);
                }
                else
                {
                    exchangeButton.color = Color.white;
                    exchangeButton2.color = Color.white;
                    exchangeButtoncolider.enabled = true;
                    ColorUtility.TryParseHtmlString("#4C2D11FF", out col);
                }
                break;
            // Type 8 trades 16 middle bronze for 1 big bronze; type 9 is the same trade.
            case 8:
                trophyDestinationNum.text = SaveData.instance.data.my_ChallengeTrophyBronzeBig.ToString();
                trophyDestinationIcon.spriteName = "Trophy_7";
                trophySourceNum.text = SaveData.instance.data.my_ChallengeTrophyBronzeMiddle.ToString();
                trophySourceIcon.spriteName = "Trophy_4";
                sourceNum.text = "16";
                if (SaveData.instance.data.my_ChallengeTrophyBronzeMiddle < 16)
                {
                    exchangeButton.color = Color.gray;
                    exchangeButton2.color = Color.gray;
                    exchangeButtoncolider.enabled = false;
                    ColorUtility.TryParseHtmlString("#D51616FF", out col);
                }
                else
                {
                    exchangeButton.color = Color.white;
                    exchangeButton2.color = Color.white;
                    exchangeButtoncolider.enabled = true;
                    ColorUtility.TryParseHtmlString("#4C2D11FF", out col);
                }
                break;
            // Same as type 8.
            case 9:
                trophyDestinationNum.text = SaveData.instance.data.my_ChallengeTrophyBronzeBig.ToString();
                trophyDestinationIcon.spriteName = "Trophy_7";
                trophySourceNum.text = SaveData.instance.data.my_ChallengeTrophyBronzeMiddle.ToString();
                trophySourceIcon.spriteName = "Trophy_4";
                sourceNum.text = "16";
                if (SaveData.instance.data.my_ChallengeTrophyBronzeMiddle < 16)
                {
                    exchangeButton.color = Color.gray;
                    exchangeButton2.color = Color.gray;
                    exchangeButtoncolider.enabled = false;
                    ColorUtility.TryParseHtmlString("#D51616FF", out col);
                }
                else
                {
                    exchangeButton.color = Color.white;
                    exchangeButton2.color = Color.white;
                    exchangeButtoncolider.enabled = true;
                    ColorUtility.TryParseHtmlString("#4C2D11FF", out col);
                }
                break;
        }
        // The colour is applied after the switch, so the colour chosen by any matched case lands
        // on the label in one place.
        sourceNum.color = col;
        // The window opens even when the trade is unaffordable, with the button greyed and its
        // collider off.
        changeTrophyWindow.Open();
    }

    /// <summary>
    /// Applies the trade stored in type: it subtracts the cost from the source count, adds one to
    /// the destination, saves and opens the success window. The balance is checked only in
    /// OpenExchange, which disables the button when the player is short. For example, with 5 small
    /// gold, type 1 leaves 1 small gold and adds 1 middle gold.
    /// </summary>
    public void Exchange()
    {
        // The costs here must match the thresholds shown and tested in OpenExchange: 4, 8, 12 or
        // 16 depending on the type.
        switch (type)
        {
            case 1:
                SaveData.instance.data.my_ChallengeTrophyGoldSmall -= 4;
                SaveData.instance.data.my_ChallengeTrophyGoldMiddle += 1;
                break;
            case 2:
                SaveData.instance.data.my_ChallengeTrophyGoldMiddle -= 8;
                SaveData.instance.data.my_ChallengeTrophyGoldBig += 1;
                break;
            case 3:
                SaveData.instance.data.my_ChallengeTrophyGoldMiddle -= 8;
                SaveData.instance.data.my_ChallengeTrophyGoldBig += 1;
                break;
            case 4:
                SaveData.instance.data.my_ChallengeTrophySilverSmall -= 4;
                SaveData.instance.data.my_ChallengeTrophySilverMiddle += 1;
                break;
            case 5:
                SaveData.instance.data.my_ChallengeTrophySilverMiddle -= 12;
                SaveData.instance.data.my_ChallengeTrophySilverBig += 1;
                break;
            case 6:
                SaveData.instance.data.my_ChallengeTrophySilverMiddle -= 12;
                SaveData.instance.data.my_ChallengeTrophySilverBig += 1;
                break;
            case 7:
                SaveData.instance.data.my_ChallengeTrophyBronzeSmall -= 4;
                SaveData.instance.data.my_ChallengeTrophyBronzeMiddle += 1;
                break;
            case 8:
                SaveData.instance.data.my_ChallengeTrophyBronzeMiddle -= 16;
                SaveData.instance.data.my_ChallengeTrophyBronzeBig += 1;
                break;
            case 9:
                SaveData.instance.data.my_ChallengeTrophyBronzeMiddle -= 16;
                SaveData.instance.data.my_ChallengeTrophyBronzeBig += 1;
                break;
        }
        // The data is saved even when type matched no case.
        SaveData.instance.Save();
        // The success window opens after Save, so the data is written before the confirmation
        // appears.
        changeSuccesWindow.Open();
    }
}
