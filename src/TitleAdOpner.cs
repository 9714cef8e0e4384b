/*
 * Plays the title ad when enough stages have stars and an ad is loaded; play keeps it from
 * repeating.
 */
using UnityEngine;
using Cross;
using Cross.Android;
using Cross.Android.Ad;

public class TitleAdOpner : MonoBehaviour
{
  public AdController adController;

  public bool play;

	void Update ()
  {
    if (adController == null) {
      return;
    }

    // With AdDispStage 5, four stageStars entries are needed.
    if (SaveData.instance.data.stageStars.Count >= DiamondShop.AdDispStage - 1 && AdManager.IsLoaded && !play) {
      play = true;
      adController.Play ();
    }
	}
}
