/*
 * Holds the seven label references one VIP tier row shows in the help popup.
 */
using UnityEngine;

public class VipHelpItem : MonoBehaviour {

	public UILabel dateLabel;
	public UILabel coolTimeLabel;
	public UILabel lifeLimitLabel;
	public UILabel earnedCoinLabel;
	public UILabel coinCostLabel;
	public UILabel stageBallPlusLabel;
	public UILabel partyFreeTicket;
}
