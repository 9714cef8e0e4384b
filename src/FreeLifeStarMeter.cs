/*
 * Shows progress toward a free-life reward earned by collecting stars since a recorded start.
 * Start grants the reward once the target is met. Each frame, Update places the meter under
 * whichever of two HUD elements is visible.
 */
using UnityEngine;

public class FreeLifeStarMeter : MonoBehaviour {

	[SerializeField] private MessageWindow helpWindow;
	[SerializeField] private GameObject starMeter;
	[SerializeField] private UISprite starMeter_1;
	[SerializeField] private UISprite starMeter_2;
	[SerializeField] private UILabel starLabel_1;
	[SerializeField] private UILabel starLabel_2;
	[SerializeField] private GameObject rouletIcon;
	[SerializeField] private GameObject itempackButton;
	// Use this for initialization
	void Start () {
		// freeLifeStartStar holds the star total when tracking began. A value of 0 or less means
		// no meter is shown.
		starMeter.SetActive(SaveData.instance.data.freeLifeStartStar > 0);

		if(SaveData.instance.data.freeLifeStartStar > 0)
		{
			starLabel_1.text = (WorldManager.getStageStarsNumAll() - SaveData.instance.data.freeLifeStartStar) + "/" + DiamondShop.FreeLifeStarCount;
			starLabel_2.text = (WorldManager.getStageStarsNumAll() - SaveData.instance.data.freeLifeStartStar) + "/" + DiamondShop.FreeLifeStarCount;
			// The float cast avoids integer division. For example, a start of 100, a total of 130
			// and a target of 50 give "30/50" and a fill of 0.6.
			starMeter_1.fillAmount = (float)(WorldManager.getStageStarsNumAll() - SaveData.instance.data.freeLifeStartStar)/DiamondShop.FreeLifeStarCount;
			starMeter_2.fillAmount = starMeter_1.fillAmount;
			if(WorldManager.getStageStarsNumAll() - SaveData.instance.data.freeLifeStartStar >= DiamondShop.FreeLifeStarCount)
			{
				// The timer is set to 60 times FreeLifeTime. Setting the start to -1 stops
				// tracking, so later calls to Start keep the meter hidden. Chance points are
				// raised to at least 5.
				SaveData.instance.data.freeLifeTimer = 60 * DiamondShop.FreeLifeTime;
				SaveData.instance.data.freeLifeStartStar = -1;
				if(SaveData.instance.data.chancePoint < 5){
					SaveData.instance.data.chancePoint = 5;
				}
				starMeter.SetActive(false);
			}
		}
	}

	void Update () {
		if (itempackButton.activeSelf) {
			// The item-pack button takes priority over the roulette icon. Only y changes, and the
			// two-argument Vector3 sets z to 0.
			starMeter.transform.localPosition = new Vector3 (starMeter.transform.localPosition.x, itempackButton.transform.localPosition.y - 60);
		} else if (rouletIcon.activeSelf) {
			starMeter.transform.localPosition = new Vector3 (starMeter.transform.localPosition.x, rouletIcon.transform.localPosition.y - 120);
		} else {
			starMeter.transform.localPosition = new Vector3 (starMeter.transform.localPosition.x, 320);
		}
	}
}
