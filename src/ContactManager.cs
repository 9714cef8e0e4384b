/*
 * Builds a support e-mail. SetText fills the category popup and labels for the current language
 * each time the object is enabled, and LateUpdate then shows the first category in popupLabel.
 * OpenMailer checks and completes the Gmail address, assembles the subject and a body with device
 * details, and opens a mailto URL. Update keeps the confirm collider off while a popup list is
 * open.
 */
using UnityEngine;
using Cross;
using System.Collections.Generic;

public class ContactManager : MonoBehaviour
{
	public static string MAIL_ADRESS = "support@mail.example";
	private const string NEW_LINE_STRING = "\n";
	private const string CAUTION_STATEMENT_JP = "---------以下の内容はそのままで---------\n";
	private const string CAUTION_STATEMENT_EN = "---------Please do not change---------\n";

	public static bool ContactFlag;

	[SerializeField] private UIPopupList popupList;
	[SerializeField] private UIInput gmailInput;
	[SerializeField] private UILabel gmailLabel;
	[SerializeField] private UILabel popupLabel;
	[SerializeField] private UILabel desLabel;
	[SerializeField] private UILabel errorLabel;
	[SerializeField] private TweenScale errorTween;
	[SerializeField] private Collider yesCollider;

	#region TextData
	/// <summary>
	/// The JP and EN popup lists must stay index-aligned with DescriptionJP and DescriptionEN,
	/// because OpenMailer maps the index of the chosen entry to its description.
	/// </summary>
	private readonly List<string> PopupListJP = new List<string>()
	{
		"未反映商品",
		"バグ報告",
		"その他"
	};

	private readonly List<string> PopupListEN = new List<string>()
	{
		"Purchase",
		"Bug report",
		"Other"
	};

	private readonly List<string> DescriptionJP = new List<string>()
	{
		"未反映の商品名・個数を入力してください。\n・",
		"どのようなバグですか？\n・" + "\n" + "\nどのタイミングで発生しましたか？\n・" + "\n" + "\nその他ご自由に入力してください。\n・",
		"ご自由に入力してください。\n・"
	};
	private readonly List<string> DescriptionEN = new List<string>()
	{
		"Please enter item name.\n・",
		"Please enter bug info.\n・" + "\n" + "\nWhat kind occurred in the situation?\n・" + "\n" + "\nPlease enter free text.\n・",
		"Please enter free text.\n・"
	};

    private const string ExampleGmailJP = "例：etc@gmail.com";
    private const string ExampleGmailEN = "e.g.：etc@gmail.com";
	#endregion

	/// <summary>
	/// SetText sets this after refilling the popup, and LateUpdate consumes it once by copying the
	/// first item into popupLabel.
	/// </summary>
	private bool lateUpdate = false;

	/// <summary>メール用言語設定</summary>
	public void SetText()
	{
		if (popupList != null)
		{
			popupList.items.Clear();
			List<string> language = new List<string>();
            language = MainManager.Japanese(true) ? PopupListJP : PopupListEN;
            for (int i = 0, max = language.Count; i < max; i++)
            {
                if (language[i] == null) continue;
                popupList.items.Add(language[i]);
            }

			lateUpdate = true;
		}

        if ( gmailLabel != null )
        {
            // Only the placeholder is swapped for the other language, so an address the user typed
            // is kept.
            if ( gmailLabel.text == ExampleGmailJP
                    || gmailLabel.text == ExampleGmailEN )
            {
                gmailLabel.text = MainManager.Japanese(true) ? ExampleGmailJP : ExampleGmailEN;
            }
        }

		if ( desLabel != null )
		{
			desLabel.text = MainManager.Japanese(false) ? "※未反映商品のお客様は\n購入した商品の再タップをお試しください。" : "※ Please try to re- tap of products customers purchased not yet reflect commodity .";
			desLabel.gameObject.SetActive(true);
		}

		if ( errorLabel != null )
		{
			errorLabel.text = MainManager.Japanese(false) ? "Gmailを入力してね！" : "Please enter the Gmail.";
			errorLabel.gameObject.SetActive(false);
		}
	}

	private void OnEnable()
	{
		SetText();
		return;
	}

	private void Update()
	{
		if ( yesCollider != null && popupList != null )
		{
			// UIPopupList.isOpen is static, so any open popup list disables the confirm collider.
			yesCollider.enabled = !UIPopupList.isOpen;
		}
	}

	private void LateUpdate()
	{
		if ( lateUpdate == false ) return;
		lateUpdate = false;

		if ( popupLabel != null && popupList != null && popupList.items != null && popupList.items.Count > 0 )
		{
			popupLabel.text = popupList.items[0];
		}
	}

	/// <summary>
	/// Replaces the description label with the error label and replays errorTween from its start.
	/// </summary>
	private void GmailError()
	{
		if ( desLabel != null )
		{
			desLabel.gameObject.SetActive(false);
		}
		if ( errorLabel != null )
		{
			errorLabel.gameObject.SetActive(true);
			if ( errorTween != null)
			{
				errorTween.ResetToBeginning();
				errorTween.PlayForward();
			}
		}
	}

	/// <summary>ボタン入力用</summary>
	public void OpenMailer()
	{
		if (
               gmailLabel == null
            || gmailLabel.text == ExampleGmailJP
            || gmailLabel.text == ExampleGmailEN
            || string.IsNullOrEmpty( gmailLabel.text )
        )
		{
			GmailError();
			return;
		}

		// @が含まれていないか調べて「gmail.com」まで消して付ける
		int atIndex = gmailLabel.text.IndexOf("@");
		if ( atIndex > 0 )
		{
		    gmailLabel.text = gmailLabel.text.Substring(0,atIndex);
		    gmailLabel.text += "@gmail.com";
		}
		else if ( atIndex == 0 )
		{
			GmailError();
			return;
		}
		else
		{
			gmailLabel.text += "@gmail.com";
		}

		// 「gmail.com」を表示するために再度送られる
		if ( gmailInput != null )
		{
			// The completed address is written back to the input so the field shows it.
			gmailInput.value = gmailLabel.text;
		}
		
		// メールを開いたときのタイトルを決める
		string title = "Bingo";
		if ( popupLabel != null )
		{
			title += " 【" + popupLabel.text + "】";
		}

		// 設定で調べるメールに書く情報
		string deviceModel = SystemInfo.deviceModel;

		// ご利用の際の注意
		string caution = MainManager.Japanese(false) ? CAUTION_STATEMENT_JP : CAUTION_STATEMENT_EN;

		// ポップアップで選んだ内容によって変わる
		string description = string.Empty;
		{
			List<string> language = new List<string>();
	        language = MainManager.Japanese(true) ? PopupListJP : PopupListEN;
	        for (int i = 0, max = language.Count; i < max; i++)
	        {
	            if (language[i] == null) continue;
				// Categories are matched by text, so if popupLabel holds none of the list entries
				// the description stays empty.
				if( language[i] == popupLabel.text)
				{
					description = MainManager.Japanese(false) ? DescriptionJP[i] : DescriptionEN[i];
					break;
				}
	        }
		}
		string mail = description;

		// ここまで来てたら問題なく送れる状態なので大丈夫
		mail += NEW_LINE_STRING + NEW_LINE_STRING + caution + NEW_LINE_STRING;
		if ( gmailLabel != null )
		{
			mail += "Gmail    : " + gmailLabel.text + NEW_LINE_STRING;
		}
		// Each body line is a fixed-width key followed by a value taken from save data,
		// Application or SystemInfo.
		mail += "ID       : " + SaveData.instance.data.resisteredId + NEW_LINE_STRING;
		mail += "Ver      : " + Application.version + NEW_LINE_STRING;
		mail += "OS       : " + SystemInfo.operatingSystem + NEW_LINE_STRING;
		mail += "Device   : " + deviceModel + NEW_LINE_STRING;
		mail += "Language : " + Application.systemLanguage.ToString() + NEW_LINE_STRING;

		// Subject and body are percent-escaped so that spaces, newlines, & and ? do not break the
		// mailto query; a newline, for example, becomes %0A.
		mail = System.Uri.EscapeDataString (mail);
		title = System.Uri.EscapeDataString (title);

		// The URL is handed to the OS, which opens whichever mail client handles mailto.
		Application.OpenURL("mailto:" + MAIL_ADRESS + "?subject=" + title + "&body=" + mail);
	}
}
