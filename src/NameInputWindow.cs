/*
 * Drives a naming dialog used both for the player's own name and for naming a dog, switched by
 * catNameFlag. Start opens it once, unprompted, for a player who has no saved name and has reached
 * the required stage. Open and OpenCatName reopen it with the current name. SaveUserName stores a
 * player name in save data, or a dog name through the ORM layer, then saves. When babyCatNameFlag
 * is set, it also reloads the scene so the selection window shows.
 */
using UnityEngine;

public class NameInputWindow : MonoBehaviour {

	public UIInput inputName;
	public UISprite avaterIcon;
	public MessageWindow window;
	public UILabel titleText;

	public bool catNameFlag = false;
	public bool babyCatNameFlag = false;

	public HelpManager catHelpManager;

	public GameObject randomNameButton;

	private int catNo = -1;
	private int identityNo = -1;

	/// <summary>
	/// Reading this also sets the stored flag: if save data already holds a user name but the
	/// PlayerPrefs key is still 0, the key is set to 1 before it is read, so any save with a name
	/// counts as named.
	/// </summary>
	public static bool AlreadyNameInputFlag
	{
		get
		{
			if(SaveData.instance != null && SaveData.instance.data != null && (!string.IsNullOrEmpty(SaveData.instance.data.userName)) && PlayerPrefs.GetInt(AlreadyNameInputFlag_SaveKey, 0) == 0)
			{
				PlayerPrefs.SetInt(AlreadyNameInputFlag_SaveKey, 1);
			}

			return PlayerPrefs.GetInt(AlreadyNameInputFlag_SaveKey, 0) == 1;
		}
		private set{}
	}
	private const string AlreadyNameInputFlag_SaveKey = "AlreadyNameInputFlag";

	private string[] englishName = 
	{
		"Lucas",
		"Noah",
		"Harry",
		"Davi",
		"Miguel",
		"Emma",
		"Chloe",
		"Isabella",
		"Laura",
		"Maria",
	};
	private string[] japaneseName = 
	{
		"パンダ",
		"ヒマワリ",
		"ハムスター",
		"アゲハ",
		"斎藤",
		"カタリナ",
		"エレン",
		"ペガサス",
		"タイタン",
		"アテナ",
	};

	/// <summary>
	/// Holds the text the window opened with; SaveUserName compares the entry against it to skip
	/// saving an unchanged name.
	/// </summary>
	string nameWork;
	/// <summary>
	/// Set only on the automatic first open, so a successful save afterwards shows the sign-up
	/// dialog.
	/// </summary>
	bool firstOpenFlg = false;

	// Use this for initialization
	void Start () 
	{

		if(!catNameFlag)
		{
			if(AlreadyNameInputFlag && !string.IsNullOrEmpty (SaveData.instance.data.userName))
				return;
			
			// Waits for progress: with nameInputStage 5, the prompt appears only once stageStars
			// holds at least 4 entries.
			if(SaveData.instance.data.stageStars.Count < DiamondShop.nameInputStage -1)
				return;
			
			nameWork = string.Empty;
			inputName.text = nameWork;
			inputName.defaultText = MainManager.instance.GetLanguageIsJapanese() ? "10文字以内で入力してください" : "in 10 characters or less.";
			firstOpenFlg = true;
			window.openFlag = true;
		}
		else
		{
			nameWork = string.Empty;
			inputName.text = nameWork;
		}
		InitText ();

	}

	public void NameInputCheck()
	{
		if(AlreadyNameInputFlag && !string.IsNullOrEmpty (SaveData.instance.data.userName))
			return;

		nameWork = string.Empty;
		inputName.text = nameWork;
		inputName.defaultText = MainManager.instance.GetLanguageIsJapanese() ? "10文字以内で入力してください" : "in 10 characters or less.";
		firstOpenFlg = true;
		window.openFlag = true;
	}
		
	void Update()
	{
		// Refreshed every frame so the icon follows avatar changes made while the window is open.
		avaterIcon.spriteName = "Avatar_"+SaveData.instance.data.my_Avatar;
	}

	void SaveUserName()
	{

		if(!catNameFlag)
		{
			// A player name made only of ASCII or full-width spaces is refused and the window
			// stays open; dog names skip this check.
			if(inputName.text == string.Empty || inputName.text.Trim(new char[] { ' ', '　' }) == string.Empty)
				return;
		}

		window.Close ();

		if(firstOpenFlg)
		{
			MainManager.instance.infomanager.SignUpDialog ();
		}
		// Unchanged text saves nothing, but the baby flow still reloads the scene so selection
		// continues.
		if (nameWork == inputName.text)
		{
			if(babyCatNameFlag)
			{
				CatSelectWindow.CatSelectOpenFlag = true;
				SceneManager2.instance.Load (Application.loadedLevelName);
			}
			return;

		}

		if(!catNameFlag)
		{
			SaveData.instance.data.userName = inputName.text;
			MainManager.instance.InitUserStatus ();
			PlayerPrefs.SetInt(AlreadyNameInputFlag_SaveKey,1);
		}
		else
		{
			// catNo and identityNo come from the last OpenCatName call and stay -1 if it was never
			// called.
			SaveData.instance.oRMAccess.UpdateName(ORMAccess.CategoryType.Cat, catNo, identityNo, inputName.text);
		}
		SaveData.instance.Save ();



		if(babyCatNameFlag)
		{
			CatSelectWindow.CatSelectOpenFlag = true;
			SceneManager2.instance.Load (Application.loadedLevelName);
			
		}
	}

	void InitText()
	{
		if(!catNameFlag)
		{
			inputName.defaultText = MainManager.instance.GetLanguageIsJapanese() ? "10文字以内で入力してください" : "in 10 characters or less.";
			if(MainManager.instance.catFlag)
				titleText.text = MainManager.instance.GetLanguageIsJapanese() ? "お家の名前を決めましょう！" : "Please enter house name";
			else
				titleText.text = MainManager.instance.GetLanguageIsJapanese() ? "名前を決めましょう！" : "Please enter name";

		}
		else
		{
			inputName.defaultText = MainManager.instance.GetLanguageIsJapanese() ? "8文字以内で入力してください" : "in 8 characters or less.";
			if(babyCatNameFlag)
			{
				titleText.text = MainManager.instance.GetLanguageIsJapanese() ? "さっそく名前を決めましょう！" : "Please enter dog name";
				
			}
			else
				titleText.text = MainManager.instance.GetLanguageIsJapanese() ? "わんこの名前を決めましょう！" : "Please enter dog name";

		}
	}

	public void Open()
	{
			nameWork = SaveData.instance.data.userName;
			inputName.text = nameWork;
		InitText ();
		window.Open ();

	}

	public void OpenCatName(string name, int catNo, int identityNo)
	{
		this.catNo = catNo;
		this.identityNo = identityNo;
		nameWork = name;
		inputName.text = nameWork;
		InitText ();
		window.Open ();
	}

	public void RandomName()
	{
		// The upper bound is exclusive, giving 0 to 9, one index for each of the ten names in
		// either list.
		int index = Random.Range(0,10);
		inputName.text = MainManager.instance.GetLanguageIsJapanese() ? japaneseName[index] : englishName[index] ;
		// Writes straight into save data without calling Save, so the name reaches disk only when
		// something else saves.
		SaveData.instance.data.userName = inputName.text;
	}
}
