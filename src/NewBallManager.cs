/*
 * Shows a number as a ball sprite built from a tens digit, a ones digit and a background, and
 * hides the whole object when num is not positive. Update shows or hides the three sprites each
 * frame, following the shared NewStageModeManager.gameMode. ChangeSprite re-applies num after it
 * changes, choosing the digit layout and a colour band. PushAnimation drops the ball in from a
 * fixed start point.
 */
using UnityEngine;

public class NewBallManager : MonoBehaviour {
	
	public int         num;
	public UISprite    num1;
	public UISprite    num10;
	public UISprite    backGround;
	
	// Use this for initialization
	void Start () {
		if (num > 0) {
			// For num 37 this gives "n_num_7" here and "n_num_3" for the tens digit.
			this.num1.spriteName = "n_num_" + this.num % 10;
			this.num10.spriteName = "n_num_" + this.num / 10;
			this.backGround.spriteName = "hist_window_blue";
		}else
		{
			// ChangeSprite turns the object back on once num is positive.
			this.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (NewStageModeManager.gameMode == NewStageModeManager.GameMode.Stop) {
			this.num1.gameObject.SetActive(false);
			this.num10.gameObject.SetActive(false);
			this.backGround.gameObject.SetActive(false);
		}else{
			this.num1.gameObject.SetActive(true);
			this.num10.gameObject.SetActive(true);
			this.backGround.gameObject.SetActive(true);
		}
	}
	
	public void PushAnimation () {
		this.transform.localPosition = new Vector3(-91.6f, 192f, 0f);
		// Only y is animated, to 76 over half a second with a bounce, so x stays at -91.6.
		iTween.MoveTo (this.gameObject, iTween.Hash ("y", 76f, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutBounce));
	}
	
	public void ChangeSprite () {
		if(num > 0){
			this.gameObject.SetActive(true);
			this.num1.spriteName = "n_num_" + this.num % 10;
			this.num10.spriteName = "n_num_" + this.num / 10;
			// Two digits sit at 15 either side of centre, while a single digit is centred and the
			// tens sprite is disabled.
			if(this.num >= 10){
				this.num1.transform.localPosition = new Vector3(15f, -17f, -18f);
				this.num10.transform.localPosition = new Vector3(-15f, -17f, -18f);
				this.num10.enabled = true;
			}else{
				this.num1.transform.localPosition = new Vector3(0, -17f, -18f);
				this.num10.enabled = false;
			}
			// Bands of fifteen: 1–15 red, 16–30 blue, 31–45 purple, 46–60 yellow, above that
			// green. For example, 31 is purple.
			if(this.num <= 15){
				this.backGround.spriteName = "hist_window_red";
				this.num1.color = new Color (77f/255f, 5f/255f, 5f/255f);
				this.num10.color = new Color (77f/255f, 5f/255f, 5f/255f);
			}else if(this.num <= 30){
				this.backGround.spriteName = "hist_window_blue";
				this.num1.color = new Color (5f/255f, 29f/255f, 77f/255f);
				this.num10.color = new Color (5f/255f, 29f/255f, 77f/255f);
			}else if(this.num <= 45){
				this.backGround.spriteName = "hist_window_purple";
				this.num1.color = new Color (50f/255f, 4f/255f, 55f/255f);
				this.num10.color = new Color (50f/255f, 4f/255f, 55f/255f);
			}else if(this.num <= 60){
				this.backGround.spriteName = "hist_window_yellow";
				this.num1.color = new Color (49f/255f, 34f/255f, 16f/255f);
				this.num10.color = new Color (49f/255f, 34f/255f, 16f/255f);
			}else{
				this.backGround.spriteName = "hist_window_green";
				this.num1.color = new Color (11f/255f, 48f/255f, 22f/255f);
				this.num10.color = new Color (11f/255f, 48f/255f, 22f/255f);
			}
		}
	}
}
