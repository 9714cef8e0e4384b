/*
 * Fills the four VIP tier rows of a help popup from values held as statics on DiamondShop, then
 * opens the popup. Each row is a VipHelpItem whose labels get the tier's duration text, cool time,
 * life limit bonus, coin percentages and extra stage balls. The text is copied once per call, so
 * the DiamondShop values must be set before OpenHelp runs.
 */
using UnityEngine;

public class VipHelp : MonoBehaviour 
{
	public MessageWindow window;
	public VipHelpItem bronze;
	public VipHelpItem silver;
	public VipHelpItem gold;
	public VipHelpItem platinum;

	public void OpenHelp()
	{
		bronze.dateLabel.text = DiamondShop.VipBronzeday;
		// Shows 30 minus the tier's cool-time value, so a value of 10 reads "20min"; the result is
		// a float turned to text, so a fractional value keeps its decimals.
		bronze.coolTimeLabel.text = (30f - DiamondShop.VipBronzeCoolTime).ToString()+"min";
		bronze.lifeLimitLabel.text = "+"+DiamondShop.VipBronzeLifeLimit.ToString();
		bronze.earnedCoinLabel.text = DiamondShop.VipBronzeEarnedCoin.ToString()+"%";
		bronze.coinCostLabel.text = DiamondShop.VipBronzeCoinCost.ToString()+"%";
		bronze.stageBallPlusLabel.text = "+"+DiamondShop.VipBronzePlusBall;
		// Free party ticket counts are fixed text per tier here rather than values read from
		// DiamondShop.
		bronze.partyFreeTicket.text = "+1";

		silver.dateLabel.text = DiamondShop.VipSilverday;
		silver.coolTimeLabel.text = (30f - DiamondShop.VipSilverCoolTime).ToString()+"min";
		silver.lifeLimitLabel.text = "+"+DiamondShop.VipSilverLifeLimit.ToString();
		silver.earnedCoinLabel.text = DiamondShop.VipSilverEarnedCoin.ToString()+"%";
		silver.coinCostLabel.text = DiamondShop.VipSilverCoinCost.ToString()+"%";
		silver.stageBallPlusLabel.text = "+"+DiamondShop.VipSilverPlusBall;
		silver.partyFreeTicket.text = "+2";

		gold.dateLabel.text = DiamondShop.VipGoldday;
		gold.coolTimeLabel.text = (30f - DiamondShop.VipGoldCoolTime).ToString()+"min";
		gold.lifeLimitLabel.text = "+"+DiamondShop.VipGoldLifeLimit.ToString();
		gold.earnedCoinLabel.text = DiamondShop.VipGoldEarnedCoin.ToString()+"%";
		gold.coinCostLabel.text = DiamondShop.VipGoldCoinCost.ToString()+"%";
		gold.stageBallPlusLabel.text = "+"+DiamondShop.VipGoldPlusBall;
		gold.partyFreeTicket.text = "+2";

		platinum.dateLabel.text = DiamondShop.VipPlatinumday;
		platinum.coolTimeLabel.text = (30f - DiamondShop.VipPlatinumCoolTime).ToString()+"min";
		platinum.lifeLimitLabel.text = "+"+DiamondShop.VipPlatinumLifeLimit.ToString();
		platinum.earnedCoinLabel.text = DiamondShop.VipPlatinumEarnedCoin.ToString()+"%";
		platinum.coinCostLabel.text = DiamondShop.VipPlatinumCoinCost.ToString()+"%";
		platinum.stageBallPlusLabel.text = "+"+DiamondShop.VipPlatinumPlusBall;
		platinum.partyFreeTicket.text = "+3";
		// Opened only after all four rows are filled, so the popup never shows stale text.
		window.Open();
	}

}
