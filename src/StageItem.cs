using UnityEngine;

/// <summary>
/// An item that the ready window offers for the stage: its check mark shows it is chosen, and a tap
/// asks sendObject to use it (UseItem with the item's name). Cleared update stops further taps once
/// Play has been pressed.
/// </summary>
public class StageItem : MonoBehaviour
{
	public BuyDiamondButton.ItemType itemType;
	public BuyDiamondButton buyButton;
	public UISprite checkSprite;
	public UILabel priceLabel;
	public GameObject sendObject;
	public bool update = true;

	void Start()
	{
		buyButton.itemType = itemType;
		if(string.IsNullOrEmpty(priceLabel.text))
		{
			priceLabel.text = "x" + BuyDiamondButton.GetPriceButton(itemType);
		}
	}

	void OnClick()
	{
		if(!update || sendObject == null)
		{
			return;
		}
		sendObject.SendMessage("UseItem", itemType.ToString(), SendMessageOptions.DontRequireReceiver);
	}
}
