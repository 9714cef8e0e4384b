/*
 * Posts a text through Twitter or LINE when the button is clicked, or shows an error window when
 * the chosen app is not installed. DiamondShop.ResultSocialLineFlag and twitterOnly pick the
 * service. Each send passes this GameObject and the name TweetSuccses as the callback, which then
 * calls an optional target method.
 */
using Cross.Android;
using UnityEngine;

public class NormalTweetButton : MonoBehaviour
{
	public UILabel textLabel;
	public UIInput input;
	public string text;

	public bool InputFlag = true;
	public MessageWindow errorWindow;
	public UILabel errorLabel;
	
	public UnityEngine.GameObject target;
	public string methodName;
	public System.Collections.Generic.List<UISprite> socialIconList = new System.Collections.Generic.List<UISprite>();
	
	public bool twitterOnly;

	private void Start()
	{
		if(InputFlag)
		{
			input.value = text;

			textLabel.text = text;
		}
	}

	protected void OnClick()
	{
		if(!UnityEngine.Application.isPlaying) return;

		// Twitter is used unless DiamondShop.ResultSocialLineFlag is set, and twitterOnly forces
		// Twitter whatever that flag holds.
		bool isTwitter = !DiamondShop.ResultSocialLineFlag || twitterOnly;

		if((isTwitter && !TwitterManager.IsExistApplication) || (!isTwitter && !LineManager.IsExistApplication))
		{
			errorLabel.text = MainManager.instance.GetLanguageIsJapanese()? "インストールしてないよ！" : "Not installed!";
			
			errorWindow.openFlag = true;
			return;
		}

		if(isTwitter)
		{
			// With InputFlag set, the label's current text is sent, so edits to it go out;
			// otherwise the fixed text field is sent.
			if(InputFlag)
			{
				TwitterManager.Tweet(textLabel.text, this.gameObject,"TweetSuccses");
			}
			else
			{
				TwitterManager.Tweet(text, this.gameObject, "TweetSuccses");
			}
		}
		else
		{
			if(InputFlag)
			{
				LineManager.SendMessage(textLabel.text, this.gameObject, "TweetSuccses");
			}
			else
			{
				LineManager.SendMessage(text, this.gameObject, "TweetSuccses");
			}
		}
	}

	private void TweetSuccses()
	{
		if(target != null && methodName != string.Empty)
		{
			target.SendMessage(methodName);
		}
	}
}
