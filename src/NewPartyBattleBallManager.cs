/*
 * Shows a positive number on a ball made of a ones sprite and a tens sprite over a background
 * sprite, and moves the ball with iTween. Start draws the digits once, or hides the ball when num
 * is zero or less. ChangeSprite redraws the ball, shows it again, and picks the digit layout and a
 * colour band from num. PushAnimation and the two rolling methods only tween position and
 * rotation; of the fields, only RollingAnimation2 reads num.
 */
using UnityEngine;

public class NewPartyBattleBallManager : MonoBehaviour
{

	public int num;
	public UISprite num1, num10;
	public UISprite backGround;

	// Use this for initialization
	void Start ()
	{
		// Start always uses the blue background and leaves the digit positions and tens visibility
		// as they are; only ChangeSprite adjusts those.
		if (num > 0) {
			// Digit sprite names end in the digit itself, e.g. num 27 gives n_num_7 here and
			// n_num_2 for the tens sprite.
			num1.spriteName = "n_num_" + num % 10;
			num10.spriteName = "n_num_" + num / 10;
			backGround.spriteName = "hist_window_blue";
		} else {
			gameObject.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}


	public void PushAnimation ()
	{
		// Snaps the ball above its resting point so the bounce ease drops it from y 192 to 93.
		transform.localPosition = new Vector3 (-91.6f, 192, 0);
		iTween.MoveTo (gameObject, iTween.Hash ("y", 93f, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutBounce));
	}

	public void RollingAnimation ()
	{
		transform.localPosition = new Vector3 (-90, 88.7f, 0);
		iTween.MoveTo (gameObject, iTween.Hash ("x", -50f, "islocal", true, "time", 0.5f, "dalay", 0.5f, "easetype", iTween.EaseType.linear));
		iTween.RotateTo (gameObject, iTween.Hash ("z", -720f, "islocal", true, "time", 0.5f, "dalay", 0.5f, "easetype", iTween.EaseType.linear));
	}

	public void RollingAnimation2 ()
	{
		if (num > 0) {
			// Shifts the ball 35 units left. The tween below reads x after this shift, so adding
			// 35 returns the ball to its starting x, e.g. x 10 moves to -25 and then rolls back to
			// 10.
			transform.localPosition = new Vector3 (transform.localPosition.x - 35, 88.7f, 0);
			iTween.MoveTo (gameObject, iTween.Hash ("x", transform.localPosition.x + 35, "islocal", true, "time", 0.5f, "dalay", 0.5f, "easetype", iTween.EaseType.linear));
			// A z target of -720 is two full turns while the ball moves sideways.
			iTween.RotateTo (gameObject, iTween.Hash ("z", -720f, "islocal", true, "time", 0.5f, "dalay", 0.5f, "easetype", iTween.EaseType.linear));
		}
	}

	public void ChangeSprite ()
	{
		if (num > 0) {
			gameObject.SetActive (true);
			num1.spriteName = "n_num_" + num % 10;
			num10.spriteName = "n_num_" + num / 10;
			// Two digits sit 15 units either side of centre. A single digit is centred and the
			// tens sprite is hidden, so 7 shows as a lone 7 rather than 07.
			if (num >= 10) {
				num1.transform.localPosition = new Vector3 (15, -17, -18);
				num10.transform.localPosition = new Vector3 (-15, -17, -18);
				num10.enabled = true;
			} else {
				num1.transform.localPosition = new Vector3 (0, -17, -18);
				num10.enabled = false;
			}
			// Bands of fifteen: 1–15 red, 16–30 blue, 31–45 purple, 46–60 yellow, above 60 green.
			// Both digits get a dark tint matched to each background.
			if (num <= 15) {
				backGround.spriteName = "hist_window_red";
				num1.color = new Color (77.0f / 255.0f, 5.0f / 255.0f, 5.0f / 255.0f);
				num10.color = new Color (77.0f / 255.0f, 5.0f / 255.0f, 5.0f / 255.0f);
			} else if (num <= 30) {
				backGround.spriteName = "hist_window_blue";
				num1.color = new Color (5.0f / 255.0f, 29.0f / 255.0f, 77.0f / 255.0f);
				num10.color = new Color (5.0f / 255.0f, 29.0f / 255.0f, 77.0f / 255.0f);
			} else if (num <= 45) {
				backGround.spriteName = "hist_window_purple";
				num1.color = new Color (50.0f / 255.0f, 4.0f / 255.0f, 55.0f / 255.0f);
				num10.color = new Color (50.0f / 255.0f, 4.0f / 255.0f, 55.0f / 255.0f);
			} else if (num <= 60) {
				backGround.spriteName = "hist_window_yellow";
				num1.color = new Color (49.0f / 255.0f, 34.0f / 255.0f, 16.0f / 255.0f);
				num10.color = new Color (49.0f / 255.0f, 34.0f / 255.0f, 16.0f / 255.0f);
			} else {
				backGround.spriteName = "hist_window_green";
				num1.color = new Color (11.0f / 255.0f, 48.0f / 255.0f, 22.0f / 255.0f);
				num10.color = new Color (11.0f / 255.0f, 48.0f / 255.0f, 22.0f / 255.0f);
			}
		}
	}
}
