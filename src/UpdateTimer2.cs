/*
 * Same countdown as UpdateTimer but reading addChanceTimer2 and point2, and loading the Slot scene
 * once point2 is above zero.
 */
using UnityEngine;

public class UpdateTimer2 : MonoBehaviour {

	public UILabel timer;
	string restTime;

	public UILabel titleLabel;
	public UILabel recoverLabel;

	// Use this for initialization
	void Start () {
		titleLabel.text = (Global.country == "JP") ? "コインがなくなりました" : "Coin is no longer";
		recoverLabel.text = (Global.country == "JP") ? "回復まで" : "To recovery";
	}
	
	// Update is called once per frame
	void Update () {
		// Seconds to HH:MM:SS, recomputed every frame: 3725 gives 01:02:05, with hours taken
		// modulo 60.
		restTime = ((int)(SaveData2.instance.data.addChanceTimer2 / 60 / 60) % 60).ToString("00") + ":" +
			((int)(SaveData2.instance.data.addChanceTimer2 / 60 ) % 60).ToString("00") +":"+
				((int)(SaveData2.instance.data.addChanceTimer2 % 60)).ToString("00");
		timer.text = restTime;

		// Checked every frame after the label update.
		if (SaveData2.instance.data.point2 > 0)
		{
			SceneManager2.instance.Load("Slot");
		}
	}

}
