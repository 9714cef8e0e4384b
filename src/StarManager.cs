/*
 * InitStar must run first: it stores the new and previous star counts, lights the stars already
 * held and blanks the rest. StartNewStarTween then grows each newly won star from zero, one after
 * another, and the last tween's completion calls NewStarTweenEnd, which sends finishCallMethod.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The result's three stars: those held before stay lit, the new ones light one after another.
/// </summary>
public class StarManager : MonoBehaviour {

	public List<UISprite> starList = new List<UISprite>();

	// 新しい星があるか
	public bool newStarFlag;

	// 星1つの演出時間
	public float tweenTime = 0.4f;

	// 演出が終わったときに通知する
	public CallMethod finishCallMethod = new CallMethod();

	private int starNum;
	private int prevStarNum;

	public void InitStar(int starNum, int prevStarNum) {
		this.starNum = starNum;
		// Clamping to starNum means a result below the held count shows only the result: held 3
		// and new 1 lights one star and sets newStarFlag false.
		this.prevStarNum = Mathf.Min(prevStarNum, starNum);
		newStarFlag = this.starNum > this.prevStarNum;
		for (int i = 0; i < starList.Count; i++) {
			starList[i].spriteName = i < this.prevStarNum ? "result_star_1" : "result_star_0";
			starList[i].transform.localScale = Vector3.one;
		}
	}

	public void StartNewStarTween() {
		for (int i = prevStarNum; i < starNum && i < starList.Count; i++) {
			UISprite star = starList[i];
			star.spriteName = "result_star_1";
			star.transform.localScale = Vector3.zero;
			Hashtable hash = new Hashtable();
			hash.Add("x", 1f);
			hash.Add("y", 1f);
			hash.Add("time", tweenTime);
			// Each new star starts one tweenTime after the one before: held 1, new 3 and 0.4
			// seconds start stars 2 and 3 at 0 and 0.4 seconds.
			hash.Add("delay", tweenTime * (i - prevStarNum));
			hash.Add("islocal", true);
			hash.Add("easetype", iTween.EaseType.easeOutBack);
			// Only the last tweened star reports completion; with no new stars nothing is tweened
			// and nothing is sent.
			if (i == starNum - 1 || i == starList.Count - 1) {
				hash.Add("oncomplete", "NewStarTweenEnd");
				hash.Add("oncompletetarget", this.gameObject);
			}
			iTween.ScaleTo(star.gameObject, hash);
		}
	}

	void NewStarTweenEnd() {
		finishCallMethod.Send();
	}
}
