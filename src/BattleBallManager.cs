/*
 * Draws one called bingo ball as a two-digit number on a coloured window and moves it with iTween.
 * Start and ChangeSprite split num into tens and units sprites. ChangeSprite also shows the ball
 * again, centres single digits and picks a colour band. A num of zero or below hides the ball in
 * Start and leaves it untouched in ChangeSprite and RollingAnimation2.
 */
using UnityEngine;

public class BattleBallManager : MonoBehaviour
{
    public int num;

    public UISprite num1;

    public UISprite num10;

    public UISprite backGround;

    private void Start()
    {
        if (this.num > 0)
        {
            // The units sprite comes from num % 10 and the tens sprite from num / 10: 23 gives
            // n_num_3 and n_num_2, and 7 gives n_num_7 and n_num_0.
            this.num1.spriteName = "n_num_" + this.num % 10;
            this.num10.spriteName = "n_num_" + this.num / 10;
            // Start always uses the blue window; the colour based on the number is applied only by
            // ChangeSprite.
            this.backGround.spriteName = "hist_window_blue";
        }
        else
        {
            base.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
    }

    public void PushAnimation()
    {
        // Snaps to a fixed start point so the drop to y 93 always covers the same distance, ending
        // with a bounce after 0.5 s.
        base.transform.localPosition = new Vector3(-91.6f, 192f, 0f);
        iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
        {
            "y",
            93f,
            "islocal",
            true,
            "time",
            0.5f,
            "easetype",
            iTween.EaseType.easeOutBounce
        }));
    }

    public void RollingAnimation()
    {
        // Starts from a fixed point and rolls right to x -50 while turning to -720 degrees, two
        // full spins, over 0.5 s.
        base.transform.localPosition = new Vector3(-90f, 88.7f, 0f);
        iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
        {
            "x",
            -50f,
            "islocal",
            true,
            "time",
            0.5f,
            "dalay",
            0.5f,
            "easetype",
            iTween.EaseType.linear
        }));
        iTween.RotateTo(base.gameObject, iTween.Hash(new object[]
        {
            "z",
            -720f,
            "islocal",
            true,
            "time",
            0.5f,
            "dalay",
            0.5f,
            "easetype",
            iTween.EaseType.linear
        }));
    }

    public void RollingAnimation2()
    {
        if (this.num > 0)
        {
            // Shifts the ball 35 units left first; the tween target below is read after this
            // shift, so the ball returns to its old x, e.g. -50 goes to -85 and rolls back to -50.
            base.transform.localPosition = new Vector3(base.transform.localPosition.x - 35f, 88.7f, 0f);
            iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
            {
                "x",
                base.transform.localPosition.x + 35f,
                "islocal",
                true,
                "time",
                0.5f,
                "dalay",
                0.5f,
                "easetype",
                iTween.EaseType.linear
            }));
            iTween.RotateTo(base.gameObject, iTween.Hash(new object[]
            {
                "z",
                -720f,
                "islocal",
                true,
                "time",
                0.5f,
                "dalay",
                0.5f,
                "easetype",
                iTween.EaseType.linear
            }));
        }
    }

    public void ChangeSprite()
    {
        if (this.num > 0)
        {
            // Activates the ball again, since Start disables it when num was zero or below.
            base.gameObject.SetActive(true);
            this.num1.spriteName = "n_num_" + this.num % 10;
            this.num10.spriteName = "n_num_" + this.num / 10;
            // Two digits sit 15 units either side of centre; a single digit is centred and the
            // tens sprite is disabled, so 7 shows no leading 0.
            if (this.num >= 10)
            {
                this.num1.transform.localPosition = new Vector3(15f, -17f, -18f);
                this.num10.transform.localPosition = new Vector3(-15f, -17f, -18f);
                this.num10.enabled = true;
            }
            else
            {
                this.num1.transform.localPosition = new Vector3(0f, -17f, -18f);
                this.num10.enabled = false;
            }
            // Colour bands by number: 1-15 red, 16-30 blue, 31-45 purple, 46-60 yellow, above 60
            // green, each with a dark text tint; 42 falls in purple.
            if (this.num <= 15)
            {
                this.backGround.spriteName = "hist_window_red";
                this.num1.color = new Color(0.301960796f, 0.0196078438f, 0.0196078438f);
                this.num10.color = new Color(0.301960796f, 0.0196078438f, 0.0196078438f);
            }
            else if (this.num <= 30)
            {
                this.backGround.spriteName = "hist_window_blue";
                this.num1.color = new Color(0.0196078438f, 0.113725494f, 0.301960796f);
                this.num10.color = new Color(0.0196078438f, 0.113725494f, 0.301960796f);
            }
            else if (this.num <= 45)
            {
                this.backGround.spriteName = "hist_window_purple";
                this.num1.color = new Color(0.196078435f, 0.0156862754f, 0.21568628f);
                this.num10.color = new Color(0.196078435f, 0.0156862754f, 0.21568628f);
            }
            else if (this.num <= 60)
            {
                this.backGround.spriteName = "hist_window_yellow";
                this.num1.color = new Color(0.192156866f, 0.13333334f, 0.0627451f);
                this.num10.color = new Color(0.192156866f, 0.13333334f, 0.0627451f);
            }
            else
            {
                this.backGround.spriteName = "hist_window_green";
                this.num1.color = new Color(0.0431372561f, 0.1882353f, 0.08627451f);
                this.num10.color = new Color(0.0431372561f, 0.1882353f, 0.08627451f);
            }
        }
    }
}
