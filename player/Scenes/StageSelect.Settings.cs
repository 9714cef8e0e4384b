// The host's part: the map's settings and what they open (name, help, contact, device change), my page with the avatars, the group ranking with the profiles of its rows, and the LINE button.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Each window is a MessageWindow whose body (window) starts hidden; the map's buttons open
		/// them: settingButton (the settings), myPageButton (my page), groupButton (the group ranking,
		/// shown by GroupManager while its event runs).
		/// </summary>
		public static void BuildSettings(GameObject parent)
		{
			Add<GrowthPushComponent>(Child(parent, "GrowthPushComponent"));
			// Help is built before the name window because BuildNameInput stores it as
			// catHelpManager. Help and contact must both exist before the rows below, whose
			// helpButton and contactButton send to their objects.
			HelpManager help = BuildHelp(parent);
			NameInputWindow nameInput = BuildNameInput(parent, help);
			MessageWindow contact = BuildContact(parent);

			GameObject settingObject = Child(parent, "Setting");
			var setting = Add<Setting>(settingObject);
			setting.window = ClosedWindow(settingObject, "settingWindow");
			setting.nameInputWindow = nameInput;
			GameObject body = setting.window.window;
			SettingsText(body, "title", "設定", "Settings", false);
			// The map's settingButton lives on parent but sends Open to settingObject, the
			// Setting's own object.
			SettingsButton(parent, "settingButton", settingObject, "Open");

			// The rows from the top; a row only for the dogs closes up when the dogs are off.
			GameObject bgm = SettingsRow(setting, body, "bgmRow", false);
			setting.SoundCheckSprite = SettingsCheck(bgm, "SoundCheckSprite");
			SettingsButton(bgm, "bgmButton", settingObject, "ToggleMute");
			// seRow comes from the second SettingsRow call, so it sits at 300 - 80 * 1 = 220, just
			// under bgmRow at 300.
			GameObject se = SettingsRow(setting, body, "seRow", false);
			setting.seLabel = SettingsSprite(se, "seLabel", "tx_setting_7");
			setting.SECheckSprite = SettingsCheck(se, "SECheckSprite");
			SettingsButton(se, "seButton", settingObject, "ToggleMuteSE");
			GameObject life = SettingsRow(setting, body, "lifeNotificationRow", false);
			setting.lifeNotificationLabel = SettingsSprite(life, "lifeNotificationLabel", "");
			setting.lifeNotificationCheckSprite = SettingsCheck(life, "lifeNotificationCheckSprite");
			SettingsButton(life, "lifeNotificationButton", settingObject, "ToggleNotification");
			// catOnly is true only here and for catNameRow. The flag is stored in contentsList
			// with the row, and the row still takes the next slot, at y 60.
			GameObject baby = SettingsRow(setting, body, "babyNotificationRow", true);
			setting.babyNotificationLabel = SettingsSprite(baby, "babyNotificationLabel", "");
			setting.babyNotificationCheckSprite = SettingsCheck(baby, "babyNotificationCheckSprite");
			SettingsButton(baby, "babyNotificationButton", settingObject, "ToggleBabyNotification");
			GameObject push = SettingsRow(setting, body, "pushNotificationRow", false);
			setting.pushNotificationLabel = SettingsSprite(push, "pushNotificationLabel", "");
			setting.pushNotificationCheckSprite = SettingsCheck(push, "pushNotificationCheckSprite");
			SettingsButton(push, "pushNotificationButton", settingObject, "TogglePushNotification");
			GameObject power = SettingsRow(setting, body, "powerSaveRow", false);
			setting.powerSaveBatteryCheckSprite = SettingsCheck(power, "powerSaveBatteryCheckSprite");
			SettingsButton(power, "powerSaveButton", settingObject, "PowerSaveBattery");
			GameObject nameDisp = SettingsRow(setting, body, "nameDispRow", false);
			setting.nameDispCheckSprite = SettingsCheck(nameDisp, "nameDispCheckSprite");
			SettingsButton(nameDisp, "nameDispButton", settingObject, "ToggleNameDisp");
			GameObject language = SettingsRow(setting, body, "languageRow", false);
			setting.languageLabel = SettingsSprite(language, "languageLabel", "");
			// The language row holds two check sprites and two buttons, one of each per language,
			// and all of them target the Setting object.
			setting.LanguageJpCheckSprite = SettingsCheck(language, "LanguageJpCheckSprite");
			setting.LanguageEnCheckSprite = SettingsCheck(language, "LanguageEnCheckSprite");
			SettingsButton(language, "languageJpButton", settingObject, "SetJpLanguage");
			SettingsButton(language, "languageEnButton", settingObject, "SetEnLanguage");
			GameObject buttonLanguage = SettingsRow(setting, body, "buttonLanguageRow", false);
			setting.buttonLanguageLabel = SettingsSprite(buttonLanguage, "buttonLanguageLabel", "");
			setting.ButtonLanguageJpCheckSprite = SettingsCheck(buttonLanguage, "ButtonLanguageJpCheckSprite");
			setting.ButtonLanguageEnCheckSprite = SettingsCheck(buttonLanguage, "ButtonLanguageEnCheckSprite");
			SettingsButton(buttonLanguage, "buttonLanguageJpButton", settingObject, "SetJpButtonLanguage");
			SettingsButton(buttonLanguage, "buttonLanguageEnButton", settingObject, "SetEnButtonLanguage");
			GameObject name = SettingsRow(setting, body, "nameRow", false);
			setting.nameInputLabel = SettingsSprite(name, "nameInputLabel", "");
			// SettingsButton returns the TouchMessage, so .gameObject is the nameInputButton child
			// itself, and its label is added to that same object.
			setting.nameInputButtonLabel = Add<UILabel>(SettingsButton(name, "nameInputButton", settingObject, "OpenNameInputWindow").gameObject);
			// catNameRow is the eleventh row (index 10, y -500) and has a label but no button.
			GameObject catName = SettingsRow(setting, body, "catNameRow", true);
			setting.catNameLabel = SettingsSprite(catName, "catNameLabel", "");
			GameObject helpRow = SettingsRow(setting, body, "helpRow", false);
			setting.helpLabel = SettingsSprite(helpRow, "helpLabel", "");
			// Sends OpenHelp to the HelpManager built above, not to the Setting object.
			SettingsButton(helpRow, "helpButton", help.gameObject, "OpenHelp");
			GameObject contactRow = SettingsRow(setting, body, "contactRow", false);
			// These two labels are set through Set by field name, unlike the direct assignments
			// around them.
			Set(setting, "desLabel", Add<UILabel>(Child(contactRow, "desLabel")));
			Set(setting, "contactIDLabel", Add<UILabel>(Child(contactRow, "contactIDLabel")));
			SettingsButton(contactRow, "contactButton", contact.gameObject, "Open");
			GameObject device = SettingsRow(setting, body, "deviceChangeRow", false);
			setting.deviceChangeCodeTitleLabel = Add<UILabel>(Child(device, "deviceChangeCodeTitleLabel"));
			setting.deviceChangeCodeDesLabel = Add<UILabel>(Child(device, "deviceChangeCodeDesLabel"));
			BuildDeviceChange(device);
			// BuildDeviceChange must leave a child named DeviceChangeCode under device. Otherwise
			// transform.Find returns null and reading .gameObject throws, so both code buttons
			// below depend on it being built first.
			GameObject deviceChange = device.transform.Find("DeviceChangeCode").gameObject;
			SettingsButton(device, "issueCodeButton", deviceChange, "DeviceLoadChangeCode");
			SettingsButton(device, "enterCodeButton", deviceChange, "OpenChangeWindow");
			GameObject policy = SettingsRow(setting, body, "policyRow", false);
			SettingsButton(policy, "policyButton", settingObject, "OpenPlivacyPolicy");
			// The close button is a direct child of body, not a row, so it takes no slot in
			// contentsList; its closeLabel passes button true, so it follows the button language.
			SettingsText(SettingsButton(body, "closeButton", settingObject, "Close").gameObject, "closeLabel", "閉じる", "Close", true);

			BuildMyPage(parent);
			BuildGroupRanking(parent);

			// The LINE talk button: a share today within the limit gives a chance.
			var line = Add<LineSendMessageButtonCustom>(Child(parent, "lineButton"));
			line.message = "BINGOで遊びませんか？";
			Set(line, "limit", 3);
			line.buttonLabel = Add<UILabel>(Child(line.gameObject, "buttonLabel"));
			// The error window hangs off parent, not off the LINE button, and errorLabel is a
			// child of its body.
			line.errorWindow = ClosedWindow(parent, "lineErrorWindow");
			line.errorLabel = Add<UILabel>(Child(line.errorWindow.window, "errorLabel"));
		}

		/// <summary>
		/// Builds the closed name window under its own object. randomNameButton and okButton send
		/// RandomName and SaveUserName to that object, and the component is returned so the caller
		/// can store it as setting.nameInputWindow.
		/// </summary>
		static NameInputWindow BuildNameInput(GameObject parent, HelpManager help)
		{
			GameObject go = Child(parent, "NameInputWindow");
			var nameInput = Add<NameInputWindow>(go);
			nameInput.window = ClosedWindow(go, "nameWindow");
			nameInput.catHelpManager = help;
			GameObject body = nameInput.window.window;
			nameInput.titleText = Add<UILabel>(Child(body, "titleText"));
			nameInput.avaterIcon = Add<UISprite>(Child(body, "avaterIcon"));
			nameInput.inputName = Add<UIInput>(Child(body, "inputName"));
			nameInput.inputName.label = Add<UILabel>(Child(nameInput.inputName.gameObject, "label"));
			// Only the random-name button's GameObject is kept; okButton is wired but not stored.
			nameInput.randomNameButton = SettingsButton(body, "randomNameButton", go, "RandomName").gameObject;
			SettingsButton(body, "okButton", go, "SaveUserName");
			return nameInput;
		}

		/// <summary>Two tabs of help pages (the pages are placeholder images in player/Resources).</summary>
		static HelpManager BuildHelp(GameObject parent)
		{
			GameObject go = Child(parent, "HelpManager");
			var help = Add<HelpManager>(go);
			// Everything the help shows hangs off helpPaper, so the tabs, page buttons and labels
			// below are its children.
			help.helpPaper = Hidden(go, "helpPaper");
			GameObject paper = Child(help.helpPaper, "paper");
			help.resourcesBytesLoader = Add<ResourcesBytesLoader>(paper);
			help.resourcesBytesLoader.material = new Material();
			Add<Renderer>(paper);
			help.endPanel = Add<UIPanel>(help.helpPaper);
			help.pageIndexLabel = Add<UILabel>(Child(help.helpPaper, "pageIndexLabel"));
			help.prevPaperButton = Add<UISprite>(SettingsButton(help.helpPaper, "prevPaperButton", go, "PrevPaper").gameObject);
			help.nextPaperButton = Add<UISprite>(SettingsButton(help.helpPaper, "nextPaperButton", go, "NextPaper").gameObject);
			help.endObject = SettingsButton(help.helpPaper, "endObject", go, "EndPaper").gameObject;
			help.endLabel = Add<UILabel>(Child(help.endObject, "endLabel"));
			// These are four parallel arrays indexed by tab. The loop runs over tabJp.Length, so
			// each array needs at least that many entries, or indexing throws. Tab 0 has 8 pages
			// and tab 1 has 3.
			string[] tabJp = { "あそびかた", "わんこ" };
			string[] tabEn = { "How to play", "Dogs" };
			string[] pages = { "help_", "help_dog_" };
			int[] pageCount = { 8, 3 };
			for (int i = 0; i < tabJp.Length; i++)
			{
				var tab = SettingsButton(help.helpPaper, "tab" + i, go, "ChangeHelp");
				// Tab i sends ChangeHelp with the string "0" or "1". This relies on Message having
				// given the TouchMessage at least one sendObjects entry.
				tab.sendObjects[0].stringParam = i.ToString();
				// Each sprite name is the prefix plus a language part: tab 1 gives "help_dog_jp_"
				// and "help_dog_en_", with paperMax 3. Each tab's button object is also its single
				// tab sprite and has one tabLabel child.
				help.helpStatusList.Add(new HelpManager.HelpStatus {
					tabSpriteList = new List<UISprite> { Add<UISprite>(tab.gameObject) },
					tabLabelList = new List<UILabel> { Add<UILabel>(Child(tab.gameObject, "tabLabel")) },
					tabTextJp = tabJp[i], tabTextEn = tabEn[i],
					spriteNameJp = pages[i] + "jp_", spriteNameEn = pages[i] + "en_", paperMax = pageCount[i],
				});
			}
			// tabColorOff is mid grey at full alpha, set through Set by name.
			Set(help, "tabColorOff", new Color(0.5f, 0.5f, 0.5f, 1f));
			return help;
		}

		static MessageWindow BuildContact(GameObject parent)
		{
			// The contact window's body holds a ContactManager child, whose fields are filled
			// through Set by name from the controls built beside it.
			MessageWindow window = ClosedWindow(parent, "contactWindow");
			GameObject body = window.window;
			var contact = Add<ContactManager>(Child(body, "ContactManager"));
			var popupList = Add<UIPopupList>(Child(body, "popupList"));
			Set(contact, "popupList", popupList);
			popupList.textLabel = Add<UILabel>(Child(popupList.gameObject, "popupLabel"));
			Set(contact, "popupLabel", popupList.textLabel);
			var gmailInput = Add<UIInput>(Child(body, "gmailInput"));
			gmailInput.label = Add<UILabel>(Child(gmailInput.gameObject, "gmailLabel"));
			// The hint text is chosen once, when the scene is built, by
			// MainManager.Japanese(true).
			gmailInput.label.text = MainManager.Japanese(true) ? "例：etc@gmail.com" : "e.g.：etc@gmail.com";
			Set(contact, "gmailInput", gmailInput);
			Set(contact, "gmailLabel", gmailInput.label);
			Set(contact, "desLabel", Add<UILabel>(Child(body, "desLabel")));
			var errorLabel = Add<UILabel>(Child(body, "errorLabel"));
			Set(contact, "errorLabel", errorLabel);
			Set(contact, "errorTween", Add<TweenScale>(errorLabel.gameObject));
			// yesButton sends OpenMailer to the ContactManager, and its collider is handed over as
			// yesCollider; closeButton closes the whole window instead.
			GameObject yes = SettingsButton(body, "yesButton", contact.gameObject, "OpenMailer").gameObject;
			Set(contact, "yesCollider", Add<BoxCollider>(yes));
			SettingsButton(body, "closeButton", window.gameObject, "Close");
			return window;
		}

		static void BuildMyPage(GameObject parent)
		{
			MessageWindow window = ClosedWindow(parent, "myPageWindow");
			var myPage = Add<MyPage>(Child(window.window, "MyPage"));
			// myprofile is set true only here; the group ranking's profile and the challenge
			// menu's profile are built without setting it.
			myPage.myprofile = true;
			SettingsProfile(myPage);
			myPage.avatarIconList = new List<AvatarIcon>();
			// Twelve avatars numbered 1 to 12; each num matches its sprite name "Avatar_" + i.
			for (int i = 1; i <= 12; i++)
			{
				var icon = Add<AvatarIcon>(Child(myPage.gameObject, "avatar" + i));
				icon.num = i;
				icon.iconSprite = Add<UISprite>(icon.gameObject);
				icon.iconSprite.spriteName = "Avatar_" + i;
				icon.check = Child(icon.gameObject, "check");
				icon.newLabel = Child(icon.gameObject, "newLabel");
				// With a null name, the icon itself gets the collider and sends AvatarChange to
				// itself.
				SettingsButton(icon.gameObject, null, icon.gameObject, "AvatarChange");
				// The icons form two rows of six, 100 apart: i = 1 sits at (-250, -300), i = 6 at
				// (250, -300), i = 7 wraps to (-250, -400), and i = 12 ends at (250, -400).
				icon.transform.localPosition = new Vector3(-250 + 100 * ((i - 1) % 6), -300 - 100 * ((i - 1) / 6), 0);
				myPage.avatarIconList.Add(icon);
			}
			// A tap on myPageButton sends Open to the window, and Send adds OpenMypage for the
			// MyPage object to the same TouchMessage.
			TouchMessage open = SettingsButton(parent, "myPageButton", window.gameObject, "Open");
			Send(open, myPage.gameObject, "OpenMypage");
			SettingsButton(window.window, "closeButton", window.gameObject, "Close");
		}

		/// <summary>
		/// The group event's ranking: GroupManager copies the row rankingbase for each player; a row's
		/// tap loads that player's profile into the shared profile window.
		/// </summary>
		static void BuildGroupRanking(GameObject parent)
		{
			GameObject go = Child(parent, "GroupManager");
			var group = Add<GroupManager>(go);
			// GroupManager's fields are all set through Set by name. The button on parent opens
			// groupWindow, and its timeLimit label is a child of that button.
			MessageWindow window = ClosedWindow(parent, "groupWindow");
			GameObject button = SettingsButton(parent, "groupButton", window.gameObject, "Open").gameObject;
			Set(group, "buttonObj", button);
			Set(group, "timeLimit", Add<UILabel>(Child(button, "timeLimit")));
			Set(group, "timeLimit2", Add<UILabel>(Child(window.window, "timeLimit2")));
			Set(group, "notparticipathong", Add<UILabel>(Child(window.window, "notparticipathong")));
			var panel = Add<UIPanel>(Child(window.window, "dragPanel"));
			Set(group, "dragPanel", panel);

			// One profile window and one error window are built here and handed to the template
			// row as its profileWindow and errorWindow.
			MessageWindow profileWindow = ClosedWindow(parent, "profileWindow");
			var profile = Add<MyPage>(Child(profileWindow.window, "profile"));
			SettingsProfile(profile);
			SettingsButton(profileWindow.window, "closeButton", profileWindow.gameObject, "Close");
			MessageWindow errorWindow = ClosedWindow(parent, "profileErrorWindow");

			// The template row sits under dragPanel and is given to GroupManager as rankingbase.
			var row = Add<GroupRankingIndex>(Child(panel.gameObject, "rankingbase"));
			row.avatarIcon = Add<UISprite>(Child(row.gameObject, "avatarIcon"));
			row.countryIcon = Add<UISprite>(Child(row.gameObject, "countryIcon"));
			row.nameLabel = Add<UILabel>(Child(row.gameObject, "nameLabel"));
			row.rankingLabel = Add<UILabel>(Child(row.gameObject, "rankingLabel"));
			row.sheetLabel = Add<UILabel>(Child(row.gameObject, "sheetLabel"));
			row.timeLabel = Add<UILabel>(Child(row.gameObject, "timeLabel"));
			row.myFrame = Hidden(row.gameObject, "myFrame");
			row.profile = profile;
			row.profileWindow = profileWindow;
			row.errorWindow = errorWindow;
			SettingsButton(row.gameObject, null, row.gameObject, "LoadProfile");
			Set(group, "rankingbase", row);
		}

		/// <summary>The profile's labels, in the window that shows it.</summary>
		static void SettingsProfile(MyPage page)
		{
			page.avatar = Add<UISprite>(Child(page.gameObject, "avatar"));
			page.nationalFlag = Add<UISprite>(Child(page.gameObject, "nationalFlag"));
			// Every public field of MyPage whose declared type is exactly UILabel gets a new child
			// named after the field. A new field of that type therefore gets its label here with
			// no other change; fields typed as a UILabel subclass are skipped.
			foreach (var f in typeof(MyPage).GetFields())
				if (f.FieldType == typeof(UILabel)) f.SetValue(page, Add<UILabel>(Child(page.gameObject, f.Name)));
		}

		/// <summary>One row of the list, placed below the row before it.</summary>
		static GameObject SettingsRow(Setting setting, GameObject body, string name, bool catOnly)
		{
			GameObject row = Child(body, name);
			// The row's y comes from how many rows the list already holds: the first sits at 300,
			// the fifth at 300 - 80 * 4 = -20. catOnly is stored with the row for the Setting.
			row.transform.localPosition = new Vector3(0, 300 - 80 * setting.contentsList.Count, 0);
			setting.contentsList.Add(new Setting.Contents { col = row, catOnly = catOnly });
			return row;
		}

		static UISprite SettingsSprite(GameObject parent, string name, string spriteName)
		{
			var sprite = Add<UISprite>(Child(parent, name));
			sprite.spriteName = spriteName;
			return sprite;
		}

		static UISprite SettingsCheck(GameObject parent, string name)
		{
			return SettingsSprite(parent, name, "check");
		}

		/// <summary>A label that follows the language (of the buttons, with button).</summary>
		static void SettingsText(GameObject parent, string name, string japanese, string english, bool button)
		{
			// The UILabel and the localization component share one new child; button true marks
			// the text as following the button language.
			GameObject go = Child(parent, name);
			Add<UILabel>(go);
			var text = Add<Cross.NGUILabelLocalization>(go);
			text.japanese = japanese;
			text.english = english;
			text.button = button;
		}

		/// <summary>A tappable button that sends method to target (a new child, or parent itself without a name).</summary>
		static TouchMessage SettingsButton(GameObject parent, string name, GameObject target, string method)
		{
			// With a null name the parent itself becomes the button and no child is made;
			// otherwise a new child named name is created under parent.
			GameObject button = name == null ? parent : Child(parent, name);
			// The collider is added before Message wires the target, and the TouchMessage is
			// returned so callers can reach its object or its sendObjects.
			Add<BoxCollider>(button);
			return Message(button, target, method);
		}
	}
}
