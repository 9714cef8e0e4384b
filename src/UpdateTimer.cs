/*
 * Shows the remaining time until coins recover, with labels in Japanese when Global.country is
 * "JP" and English otherwise. It loads the Stage scene once the saved point count is above zero.
 */
using UnityEngine;

public class UpdateTimer : MonoBehaviour {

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
		// Formats addChanceTimer as seconds in HH:MM:SS every frame: 3725 gives 01:02:05, and
		// hours are taken modulo 60.
		restTime = ((int)(SaveData2.instance.data.addChanceTimer / 60 / 60) % 60).ToString("00") + ":" +
			((int)(SaveData2.instance.data.addChanceTimer / 60 ) % 60).ToString("00") +":"+
			((int)(SaveData2.instance.data.addChanceTimer % 60)).ToString("00");
		timer.text = restTime;

		// Checked every frame after the label update.
		if (SaveData2.instance.data.point > 0)
		{
			SceneManager2.instance.Load("Stage");
		}
	}

}
