/*
 * Counts a label up toward targetNum by adding (targetNum - beforNum) * deltaTime each frame.
 * Going from 0 to 100 at 0.02 s per frame adds 2 per frame and finishes in about one second. A
 * target below currentNum never counts down.
 */
using UnityEngine;
using Cross;

//数字カウントアップアニメ
public class AnimationCountUp : MonoBehaviour {

	public UILabel label;
	public float currentNum;
	public int beforNum;
	public int targetNum;
	public string frontString;
	public string backString;
	public bool intFlag;

	////////////////////////////////////////
	//Update
	void Update () {
		
		if( currentNum < targetNum ) {						//目標の数字に達していなかったら

			//加算・・・引いて経過時間をかける
			currentNum += ( targetNum - beforNum) * Time.deltaTime;

			if ( currentNum >= targetNum ) {				//目標の数字を超えてしまった場合

				//目標の数字に補正
				currentNum = targetNum;
				// An overshoot is clamped to the target and beforNum is moved to it, so the next
				// target counts up from here.
				beforNum = (int)currentNum;
			}
		}

		//スコアをラベルに反映
		if ( intFlag ) {
			//intに変換する
			label.text = frontString + (int)currentNum + backString;
		} else {
			label.text = frontString + currentNum + backString;
		}
	}
}
