/*
 * Restyles this shop entry every frame from SaveData. With vipFlag set, it grays and disables the
 * button unless no VIP time remains or the saved vip_id equals vipId. Otherwise, with ticketFlag
 * set, it toggles saleSprite and picks the addNumLabel amount for ticketId from one of two tables.
 */
using UnityEngine;
using static DiamondShop;
using Cross.Android;

public class DiamondShopItem : MonoBehaviour
{
	public BillingControllerCustom billingControllerCustom;
	public BuyButtonController buyButtonController;
	public UISprite itemSprite;
	public UISprite saleSprite;
	public UILabel velueLabel;
	public UILabel addNumLabel;
	public UILabel descriptionLabel;
	public int index;
	public CoinShop coinShop;
	public DiamondInfo diamondInfo;
    public bool vipFlag = false;

    public int vipId;

    public UISprite buttonSprite;
    public BoxCollider buttoncolider;

    public bool ticketFlag = false;
    public int ticketId;

	void BuyCoin()
	{
		// Returns without action if either reference is unassigned; otherwise diamondInfo is
		// passed to coinShop.BuyCoin.
		if (diamondInfo == null || coinShop == null) {
			return;
		}

		coinShop.BuyCoin (diamondInfo);
	}

    void Update()
    {
        // vipFlag is checked first, so an item with both flags set only gets the VIP handling.
        if (vipFlag)
        {
            if (SaveData.instance.vip_remaining_time > 0)
            {
                // While VIP time remains, only the item matching the saved vip_id stays clickable;
                // e.g. vipId 2 with saved vip_id 1 is grayed with its collider off.
                if (vipId != SaveData.instance.data.vip_id)
                {
                    buttonSprite.color = Color.gray;
                    velueLabel.color = Color.gray;
                    buttoncolider.enabled = false;
                }
                else
                {
                    buttonSprite.color = Color.white;
                    velueLabel.color = Color.white;
                    buttoncolider.enabled = true;
                }
            }
            else
            {
                // Once VIP time reaches zero, every VIP item is enabled again.
                buttonSprite.color = Color.white;
                velueLabel.color = Color.white;
                buttoncolider.enabled = true;
            }
        }else if (ticketFlag)
        {
            // A buyticket of zero or below shows saleSprite and doubled amounts, e.g. ticketId 3
            // shows x100 instead of x50.
            if (SaveData.instance.data.buyticket <= 0)
            {
                saleSprite.gameObject.SetActive(true);
                // A ticketId outside 1 to 6 leaves addNumLabel unchanged in either branch.
                switch (ticketId)
                {
                    case 1: { addNumLabel.text = "x50"; break; }
                    case 2: { addNumLabel.text = "x70"; break;}
                    case 3: { addNumLabel.text = "x100"; break;}
                    case 4: { addNumLabel.text = "x260"; break;}
                    case 5: { addNumLabel.text = "x700"; break;}
                    case 6: { addNumLabel.text = "x1000"; break;}
                }

            }
            else
            {
                saleSprite.gameObject.SetActive(false);
                switch (ticketId)
                {
                    case 1: { addNumLabel.text = "x25"; break; }
                    case 2: { addNumLabel.text = "x35"; break; }
                    case 3: { addNumLabel.text = "x50"; break; }
                    case 4: { addNumLabel.text = "x130"; break; }
                    case 5: { addNumLabel.text = "x350"; break; }
                    case 6: { addNumLabel.text = "x500"; break; }
                }
            }
        }
    }
}
