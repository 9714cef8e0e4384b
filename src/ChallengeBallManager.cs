/*
 * Shows a number on a ball made of three sprites: a ones digit, a tens digit and a background
 * whose colour band depends on the value. Start hides the object when num is not positive. Update
 * then shows or hides the three sprites each frame, following ChallengeModeManager.gameMode. After
 * num changes, call ChangeSprite to refresh digits, layout and colours. PushAnimation drops the
 * ball into place.
 */
using UnityEngine;

public class ChallengeBallManager : MonoBehaviour
{
    /// <summary>
    /// Digit sprite names are built from num % 10 and num / 10, so 37 gives "n_num_7" and
    /// "n_num_3".
    /// </summary>
    public int num;
    public UISprite num1;
    public UISprite num10;
    public UISprite backGround;
    void Start()
    {
        if (num > 0)
        {
            num1.spriteName = "n_num_" + num % 10;
            num10.spriteName = "n_num_" + num / 10;
            backGround.spriteName = "hist_window_blue";
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    void Update()
    {
        if (ChallengeModeManager.gameMode == ChallengeModeManager.GameMode.Stop)
        {
            num1.gameObject.SetActive(false);
            num10.gameObject.SetActive(false);
            backGround.gameObject.SetActive(false);
        }
        else
        {
            num1.gameObject.SetActive(true);
            num10.gameObject.SetActive(true);
            backGround.gameObject.SetActive(true);
        }
    }
    public void PushAnimation()
    {
        // Resetting to a fixed start first means each call replays the same bounce, from local y
        // 192 down to 76 over half a second.
        transform.localPosition = new Vector3(-91.6f, 192f, 0);
        iTween.MoveTo(gameObject, iTween.Hash("y", 76f, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutBounce));
    }
    public void ChangeSprite()
    {
        // With zero or a negative value nothing is touched, so the object keeps its previous
        // state.
        if (num > 0)
        {
            gameObject.SetActive(true);
            num1.spriteName = "n_num_" + num % 10;
            num10.spriteName = "n_num_" + num / 10;
            // Two digits sit 15 units either side of centre. A single digit is centred, and the
            // tens sprite is disabled so 7 does not show a leading "n_num_0".
            if (num >= 10)
            {
                num1.transform.localPosition = new Vector3(15, -17, -18);
                num10.transform.localPosition = new Vector3(-15, -17, -18);
                num10.enabled = true;
            }
            else
            {
                num1.transform.localPosition = new Vector3(0, -17, -18);
                num10.enabled = false;
            }
            // Colours go in bands of 15: up to 15 red, up to 30 blue, up to 45 purple, up to 60
            // yellow, then green. For example, 20 gives blue.
            if (num <= 15)
            {
                backGround.spriteName = "hist_window_red";
                num1.color = new Color(0.3019608f, 0.019607844f, 0.019607844f);
                num10.color = new Color(0.3019608f, 0.019607844f, 0.019607844f);
            }
            else if (num <= 30)
            {
                backGround.spriteName = "hist_window_blue";
                num1.color = new Color(0.019607844f, 0.11372549f, 0.3019608f);
                num10.color = new Color(0.019607844f, 0.11372549f, 0.3019608f);
            }
            else if (num <= 45)
            {
                backGround.spriteName = "hist_window_purple";
                num1.color = new Color(0.19607843f, 0.015686275f, 0.21568628f);
                num10.color = new Color(0.19607843f, 0.015686275f, 0.21568628f);
            }
            else if (num <= 60)
            {
                backGround.spriteName = "hist_window_yellow";
                num1.color = new Color(0.19215687f, 0.13333334f, 0.0627451f);
                num10.color = new Color(0.19215687f, 0.13333334f, 0.0627451f);

            }
            else
            {
                backGround.spriteName = "hist_window_green";
                num1.color = new Color(0.043137256f, 0.1882353f, 0.08627451f);
                num10.color = new Color(0.043137256f, 0.1882353f, 0.08627451f);
            }
        }
    }
}
