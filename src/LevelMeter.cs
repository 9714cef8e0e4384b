using UnityEngine;
using System;

/// <summary>
/// The player's level and the stars toward the next one. AddHaveStar adds the stars of a result
/// and, when the meter has filled, calls callMethod (the level-up window or the result's end).
/// </summary>
public class LevelMeter : MonoBehaviour {

	[Serializable]
	public class Callback {
		public GameObject target;
		public string methodName;
	}

	public UILabel levelLabel;
	public UILabel starLabel;
	public UISprite gauge;

	public Callback callMethod = new Callback();

	// Start で初期化しない
	public bool notStart;

	// 星を足す演出の時間
	public float addTime = 1f;

	private int haveStar;

	void Start() {
		if (!notStart) {
			Init();
		}
	}

	public void Init() {
		haveStar = WorldManager.getStageStarsNumAll();
		Show();
	}

	public void AddHaveStar(int num) {
		haveStar += num;
		Show();
		Invoke("Finish", addTime);
	}

	void Show() {
		int needStar = SaveData.instance.nextLevel != null ? SaveData.instance.nextLevel.star : haveStar;
		levelLabel.text = "Lv" + SaveData.instance.data.level;
		starLabel.text = haveStar + "/" + needStar;
		gauge.fillAmount = needStar > 0 ? Mathf.Clamp01((float)haveStar / needStar) : 1f;
	}

	void Finish() {
		if (callMethod.target != null && !string.IsNullOrEmpty(callMethod.methodName)) {
			callMethod.target.SendMessage(callMethod.methodName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
