/*
 * Opens the offer wall on click, unless the reward list is too short for this button's place.
 */
using UnityEngine;

using static DiamondShop;

public class TapjoyShowOfferButton : MonoBehaviour
{
	[SerializeField]
	private TapjoyPlace tapjoyPlace;

	void OnClick()
	{
		// The place's enum value acts as an index into the list.
		if (TapjoyAndCARewardList.Count <= (int)tapjoyPlace)
		{
			return;
		}

		TapjoyPlacement.ShowWall();
	}
}
