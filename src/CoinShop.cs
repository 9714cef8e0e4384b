/*
 * Builds a vertical list of coin offers by cloning a template item for each coinInfoList entry,
 * and trades diamonds for coins when BuyCoin gets one of those entries. Start fills each clone's
 * labels, stores the entry and this shop on it, and then hides the template. BuyCoin updates the
 * shared SaveData balances and either shows the success window or opens the diamond shop window.
 */
using UnityEngine;
using System.Collections.Generic;


public class CoinShop : MonoBehaviour
{

	public DiamondShopItem	CoinShopItemBase;
	public MessageWindow	buySuccessWindow;
	public MessageWindow	diamondShopWindow;
	public GameObject		tapJoyObject;
	
	/// <summary>
	/// Entry i sits DistanceY * i from the template, so i = 2 lands 180 units below it.
	/// </summary>
	private const float		DistanceY = -90f;
	private Vector3			pos;
	
	public static List<DiamondShop.DiamondInfo>	coinInfoList = new List<DiamondShop.DiamondInfo>()
	{
																								/*  1.item */
		new DiamondShop.DiamondInfo(string.Empty, 10, string.Empty, 1000, "+0%", "+0%", "coin", 0, string.Empty, false)	,
		new DiamondShop.DiamondInfo(string.Empty, 50, string.Empty, 5500, "+10%", "+10%", "coin", 0, string.Empty, false)	,
		new DiamondShop.DiamondInfo(string.Empty, 110, string.Empty, 13200, "+20%", "+20%", "coin", 0, string.Empty, false),
		new DiamondShop.DiamondInfo(string.Empty, 250, string.Empty, 32500, "+30%", "+30%", "coin", 0, string.Empty, false),
		new DiamondShop.DiamondInfo(string.Empty, 420, string.Empty, 58800, "+40%", "+40%", "coin", 0, string.Empty, false),
	};
	
	private void Start ()
	{
		DiamondShopItem	item		= null;
		Vector3			targetPos	= Vector3.zero;
	
		// The template is activated so its clones start active, and it is hidden again after the
		// loop.
		this.CoinShopItemBase.gameObject.SetActive(true);
	
		for(int i = 0, max = coinInfoList.Count; i < max; i++)
		{
			// A skipped null entry still uses up its index, so it leaves an empty slot in the
			// layout.
			if(coinInfoList[i] == null)
			{
				continue;
			}
			
			item			= (DiamondShopItem)GameObject.Instantiate(this.CoinShopItemBase);
			item.transform.parent			= this.CoinShopItemBase.transform.parent;
			item.transform.localScale		= this.CoinShopItemBase.transform.localScale;
			item.transform.localEulerAngles	= this.CoinShopItemBase.transform.localEulerAngles;
			pos								= this.CoinShopItemBase.transform.localPosition;
			pos.y									+= DistanceY * i;
			item.transform.localPosition	= pos;
			targetPos						= pos;

			item.name							= "CoinShopItem_" + (i + 1);
			
			item.index							= coinInfoList[i].index;
			item.itemSprite.spriteName			= coinInfoList[i].itemSpriteName;
			item.saleSprite.gameObject.SetActive(coinInfoList[i].saleFlag);
			item.addNumLabel.text				= "x" + coinInfoList[i].num;
			item.velueLabel.text				= coinInfoList[i].valueJP.ToString();
			// Only the country code "JP" selects the Japanese text.
			item.descriptionLabel.text			= Global.country == "JP" ? coinInfoList[i].descriptionJP : coinInfoList[i].descriptionEN;
			item.descriptionLabel.gameObject.SetActive(!string.IsNullOrEmpty(item.descriptionLabel.text));

			item.diamondInfo					= coinInfoList[i];
			item.coinShop						= this;
		}
		
		this.CoinShopItemBase.gameObject.SetActive(false);
		
		//TapjoyAndCAReward
		this.tapJoyObject.SetActive(DiamondShop.TapjoyAndCARewardList[(int)DiamondShop.TapjoyAndCARewardMode.TapjoyDirect].show);
	}
	
	public void BuyCoin(DiamondShop.DiamondInfo	diamondInfo)
	{
		buySuccessWindow.text	= MainManager.Japanese(false) ? "ダイヤと交換しました！" : "Success!";
		// An equal balance is enough, and it drops to zero.
		if(SaveData.instance.data.diamondPoint >= diamondInfo.valueJP)
		{
			SaveData.instance.data.diamondPoint	-= diamondInfo.valueJP;
			SaveData.instance.data.coinNum		+= diamondInfo.num;
			
			buySuccessWindow.openFlag			= true;
			
			// The before-values are rebuilt from the new totals: coins before is the count minus
			// the amount, and diamonds before is the balance plus the price.
			BuyDiamondWindow.SendUserItemsData(1, 0, 0, diamondInfo.num, (SaveData.instance.data.coinNum - diamondInfo.num), (SaveData.instance.data.coinNum), diamondInfo.valueJP, (SaveData.instance.data.diamondPoint + diamondInfo.valueJP), SaveData.instance.data.diamondPoint);
		}
		else
		{
			diamondShopWindow.openFlag = true;
		}
	}
}
