/*
 * Shows a countdown icon and a list of up to three rivals while the saved rival challenge timer is
 * positive, and lets the player claim each rival's rewards by watching a rewarded video. Start
 * loads the rival list from save data, and Update redraws the icon, the timer and each row every
 * frame. OpenConfirmationWindow stores the chosen slot in selectNum and fills the reward preview.
 * GetMediationReward runs as the video callback: it grants that slot's rewards, saves the list and
 * reloads it. selectNum is shared between these calls, so the confirmation window must be opened
 * before the video plays.
 */
using System.Collections.Generic;
using UnityEngine;

public class RivalEventManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, which runs again after each claim, so it points at the instance that most
	/// recently ran Start.
	/// </summary>
	public static RivalEventManager instance;

	[SerializeField]
	MessageWindow loadWindow;

	public MessageWindow confirmationWindow;
	public MessageWindow getWindow;
	public MessageWindow rivalListWindow;
	public UILabel timer;

	public GameObject rivalIcon;
	public RivalIndex rival_1Index;
	public RivalIndex rival_2Index;
	public RivalIndex rival_3Index;

	public UILabel geItemNumLabel1;
	public UILabel geItemNumLabel2;
	public UILabel geItemNumLabel3;

	public UISprite geItemIcon1;
	public UISprite geItemIcon2;
	public UISprite geItemIcon3;

	public UILabel geItemNumLabel1_2;
	public UILabel geItemNumLabel2_2;
	public UILabel geItemNumLabel3_2;

	public UISprite geItemIcon1_2;
	public UISprite geItemIcon2_2;
	public UISprite geItemIcon3_2;

	public UISprite boxImage;
	public UISprite boxImage2;

	public GameObject movieButton;
	public GameObject noMovieButton;

	public GameObject noticeIcon;


	/// <summary>
	/// Stays null when the timer was not positive at Start; in that case Update draws no rows and
	/// leaves the notice icon as it was.
	/// </summary>
	List<LoginBonus.LoginBonusFlag.RivalUser> rivalList;

	/// <summary>
	/// Zero-based slot chosen in OpenConfirmationWindow and read later by GetMediationReward once
	/// the video finishes.
	/// </summary>
	int selectNum;
	public void Start()
	{
		instance = this;

		// The list is loaded only while a challenge is running, so a call made after the timer
		// reaches zero keeps the previous list.
		if (SaveData.instance.data.rivalChallengeTimer > 0)
		{
			rivalList = LoginBonus.DeserializeRivalList<List<LoginBonus.LoginBonusFlag.RivalUser>>();
		}
	}

	void Update()
	{
		if (SaveData.instance.data.rivalChallengeTimer > 0)
		{
			rivalIcon.SetActive(true);

			// Formats seconds as hh:mm:ss, e.g. 3725 gives 3725/60/60 = 1, (3725/60)%60 = 2 and
			// 3725%60 = 5, so 01:02:05; hours are not wrapped, so 100 hours shows as 100.
			string t = ((int)(SaveData.instance.data.rivalChallengeTimer / 60 / 60)).ToString("00") + ":" + ((int)(SaveData.instance.data.rivalChallengeTimer / 60) % 60).ToString("00") + ":" + ((int)(SaveData.instance.data.rivalChallengeTimer) % 60).ToString("00");
			timer.text = t;

			// A lower position is used when the sale timer is also positive.
			if (SaveData.instance.data.salePlayTimer > 0)
			{
				rivalIcon.transform.localPosition = new Vector3(-195f, 220f, -1000f);
			}
			else {
				rivalIcon.transform.localPosition = new Vector3(-195f, 320f, -1000f);
			}

			if (rivalList != null)
			{
				// Set when any row has a reachable, unclaimed reward, and drives the notice badge
				// after the loop.
				bool red = false; 

				for (int i = 0; i < rivalList.Count; i++)
				{
					// Default avatar; the second underscore-separated part of profile replaces the
					// number, so "x_7" gives Avatar_7, while a profile with no underscore keeps
					// Avatar_1.
					string sprite = "Avatar_1";
					if (!string.IsNullOrEmpty(rivalList[i].profile))
					{
						foreach (var (s, index) in rivalList[i].profile.Split('_').WithIndex())
						{
							if (index == 1)
							{
								sprite = "Avatar_" + s;
							}
						}
					}

					// Only the first three rivals have rows, and later entries fall through the
					// switch. Each row takes the first matching state: stage not reached yet,
					// reachable and unclaimed, or already claimed.
					switch (i)
					{
						case 0:

							rival_1Index.userName.text = rivalList[i].user_name;
							rival_1Index.avatarsprite.spriteName = sprite;

							// The count of stageStars entries serves as the player's progress;
							// e.g. current_stage 12 against 9 entries shows 3 more stages and
							// turns off the row's collider so it cannot be tapped.
							if (rivalList[i].current_stage > SaveData.instance.data.stageStars.Count)
							{
								rival_1Index.stageNum.text = MainManager.instance.GetLanguageIsJapanese() ? "あと\n" + (rivalList[i].current_stage - SaveData.instance.data.stageStars.Count) + "Stage" : rivalList[i].current_stage - SaveData.instance.data.stageStars.Count + "\nmore stages";
								rival_1Index.collider.enabled = false;
								rival_1Index.buttonsprite.spriteName = "TreasureChest_1_1";
							}
							else if (!rivalList[i].getFlag)
							{
								rival_1Index.stageNum.text = MainManager.instance.GetLanguageIsJapanese() ? "獲得できます" : "You can earn";
								rival_1Index.collider.enabled = true;
								rival_1Index.buttonsprite.spriteName = "TreasureChest_1_2";
								red = true;
							}
							else
							{
								// Claimed rows stay tappable, so their confirmation window can
								// still open, but it shows the no-movie button there.
								rival_1Index.stageNum.text = MainManager.instance.GetLanguageIsJapanese() ? "獲得済み" : "This has already been earned";
								rival_1Index.collider.enabled = true;
								rival_1Index.buttonsprite.spriteName = "TreasureChest_1_3";
							}

							break;

						case 1:
							rival_2Index.userName.text = rivalList[i].user_name;
							rival_2Index.avatarsprite.spriteName = sprite;
							if (rivalList[i].current_stage > SaveData.instance.data.stageStars.Count)
							{
								rival_2Index.stageNum.text = MainManager.instance.GetLanguageIsJapanese() ? "あと\n" + (rivalList[i].current_stage - SaveData.instance.data.stageStars.Count) + "Stage" : rivalList[i].current_stage - SaveData.instance.data.stageStars.Count + "\nmore stages";
								rival_2Index.collider.enabled = false;
								rival_2Index.buttonsprite.spriteName = "TreasureChest_2_1";
							}
							else if (!rivalList[i].getFlag)
							{
								rival_2Index.stageNum.text = MainManager.instance.GetLanguageIsJapanese() ? "獲得できます" : "You can earn";
								rival_2Index.collider.enabled = true;
								rival_2Index.buttonsprite.spriteName = "TreasureChest_2_2";
								red = true;
							}
							else
							{
								rival_2Index.stageNum.text = MainManager.instance.GetLanguageIsJapanese() ? "獲得済み" : "This has already been earned";
								rival_2Index.collider.enabled = true;
								rival_2Index.buttonsprite.spriteName = "TreasureChest_2_3";
							}

							break;

						case 2:

							rival_3Index.userName.text = rivalList[i].user_name;
							rival_3Index.avatarsprite.spriteName = sprite;
							if (rivalList[i].current_stage > SaveData.instance.data.stageStars.Count)
							{
								rival_3Index.stageNum.text = MainManager.instance.GetLanguageIsJapanese() ? "あと\n" + (rivalList[i].current_stage - SaveData.instance.data.stageStars.Count) + "Stage" : rivalList[i].current_stage - SaveData.instance.data.stageStars.Count + "\nmore stages";
								rival_3Index.collider.enabled = false;
								rival_3Index.buttonsprite.spriteName = "TreasureChest_3_1";
							}
							else if (!rivalList[i].getFlag)
							{
								rival_3Index.stageNum.text = MainManager.instance.GetLanguageIsJapanese() ? "獲得できます" : "You can earn";
								rival_3Index.collider.enabled = true;
								rival_3Index.buttonsprite.spriteName = "TreasureChest_3_2";
								red = true;
							}
							else
							{
								rival_3Index.stageNum.text = MainManager.instance.GetLanguageIsJapanese() ? "獲得済み" : "This has already been earned";
								rival_3Index.collider.enabled = true;
								rival_3Index.buttonsprite.spriteName = "TreasureChest_3_3";
							}

							break;
					}


				}

				// The badge is shown only while at least one row is claimable.
				noticeIcon.SetActive(red);

			}


		}
		else
		{
			// With no running challenge, the icon is hidden and the list window is closed on every
			// frame.
			rivalIcon.SetActive(false);
			rivalListWindow.Close();
		}
	}


	void OpenRivalList()
	{
		rivalListWindow.Open();
	}

	/// <summary>
	/// num is the 1-based slot as text, so "2" selects index 1; int.Parse throws on non-numeric
	/// text, and rivalList must be loaded for the indexing below.
	/// </summary>
	void OpenConfirmationWindow(string num)
	{
		selectNum = int.Parse(num) - 1;
		// The reward count picks the visible slots: one reward uses slot 1, two use slots 2 and 3
		// with slot 1 hidden, and three fill all slots. Any other count leaves the slots as the
		// last opening set them.
		switch (rivalList[selectNum].incentive_list.Count)
		{
			case 1:
				geItemIcon1.gameObject.SetActive(true);
				geItemNumLabel1.gameObject.SetActive(true);
				BuyDiamondWindow.SetSpriteName(geItemIcon1, (BuyDiamondWindow.Category)rivalList[selectNum].incentive_list[0].incentive_type, 0);
				geItemNumLabel1.text = "x" + rivalList[selectNum].incentive_list[0].incentive_volume;

				geItemIcon2.gameObject.SetActive(false);
				geItemNumLabel2.gameObject.SetActive(false);
				geItemIcon3.gameObject.SetActive(false);
				geItemNumLabel3.gameObject.SetActive(false);
				break;
			case 2:
				geItemIcon1.gameObject.SetActive(false);
				geItemNumLabel1.gameObject.SetActive(false);
				geItemIcon2.gameObject.SetActive(true);
				geItemNumLabel2.gameObject.SetActive(true);
				geItemIcon3.gameObject.SetActive(true);
				geItemNumLabel3.gameObject.SetActive(true);
				BuyDiamondWindow.SetSpriteName(geItemIcon2, (BuyDiamondWindow.Category)rivalList[selectNum].incentive_list[0].incentive_type, 0);
				geItemNumLabel2.text = "x" + rivalList[selectNum].incentive_list[0].incentive_volume;
				BuyDiamondWindow.SetSpriteName(geItemIcon3, (BuyDiamondWindow.Category)rivalList[selectNum].incentive_list[1].incentive_type, 0);
				geItemNumLabel3.text = "x" + rivalList[selectNum].incentive_list[1].incentive_volume;
				break;
			case 3:
				geItemIcon1.gameObject.SetActive(true);
				geItemNumLabel1.gameObject.SetActive(true);
				geItemIcon2.gameObject.SetActive(true);
				geItemNumLabel2.gameObject.SetActive(true);
				geItemIcon3.gameObject.SetActive(true);
				geItemNumLabel3.gameObject.SetActive(true);
				BuyDiamondWindow.SetSpriteName(geItemIcon1, (BuyDiamondWindow.Category)rivalList[selectNum].incentive_list[0].incentive_type, 0);
				geItemNumLabel1.text = "x" + rivalList[selectNum].incentive_list[0].incentive_volume;
				BuyDiamondWindow.SetSpriteName(geItemIcon2, (BuyDiamondWindow.Category)rivalList[selectNum].incentive_list[1].incentive_type, 0);
				geItemNumLabel2.text = "x" + rivalList[selectNum].incentive_list[1].incentive_volume;
				BuyDiamondWindow.SetSpriteName(geItemIcon3, (BuyDiamondWindow.Category)rivalList[selectNum].incentive_list[2].incentive_type, 0);
				geItemNumLabel3.text = "x" + rivalList[selectNum].incentive_list[2].incentive_volume;
				break;
		}

		// The preview chest uses the slot's sprite with the _3 suffix, the same one a claimed row
		// shows.
		switch (selectNum)
		{
			case 0:
				boxImage.spriteName = "TreasureChest_1_3";
				boxImage2.spriteName = "TreasureChest_1_3";
				break;
			case 1:
				boxImage.spriteName = "TreasureChest_2_3";
				boxImage2.spriteName = "TreasureChest_2_3";
				break;
			case 2:
				boxImage.spriteName = "TreasureChest_3_3";
				boxImage2.spriteName = "TreasureChest_3_3";
				break;
		}

		// A claimed reward hides the video button, so it cannot be earned again from this window.
		if (rivalList[selectNum].getFlag)
		{
			movieButton.SetActive(false);
			noMovieButton.SetActive(true);
		}
		else
		{
			movieButton.SetActive(true);
			noMovieButton.SetActive(false);
		}

		// Copies visibility, text and sprite from the first icon set into the second set so both
		// show the same rewards; this must run after the switch above has filled the first set.
		geItemIcon1_2.gameObject.SetActive(geItemIcon1.gameObject.activeSelf);
		geItemIcon2_2.gameObject.SetActive(geItemIcon2.gameObject.activeSelf);
		geItemIcon3_2.gameObject.SetActive(geItemIcon3.gameObject.activeSelf);

		geItemNumLabel1_2.gameObject.SetActive(geItemNumLabel1.gameObject.activeSelf);
		geItemNumLabel2_2.gameObject.SetActive(geItemNumLabel2.gameObject.activeSelf);
		geItemNumLabel3_2.gameObject.SetActive(geItemNumLabel3.gameObject.activeSelf);

		geItemNumLabel1_2.text = geItemNumLabel1.text;
		geItemNumLabel2_2.text = geItemNumLabel2.text;
		geItemNumLabel3_2.text = geItemNumLabel3.text;
		geItemIcon1_2.spriteName = geItemIcon1.spriteName;
		geItemIcon2_2.spriteName = geItemIcon2.spriteName;
		geItemIcon3_2.spriteName = geItemIcon3.spriteName;

		confirmationWindow.Open();
	}
	void PlayVideo()
	{
		// The callback is registered before the ad is shown, so GetMediationReward runs when the
		// video completes.
		MainManager.instance.admobVideoManager.SetAction(GetMediationReward);
		Show();
	}
	void Show()
	{
		MainManager.instance.admobVideoManager.Show();
	}
	void GetMediationReward()
	{
		// Grants every incentive of the selected rival, casting incentive_type to a category and
		// passing its volume.
		for (int i = 0; i < rivalList[selectNum].incentive_list.Count; i++)
		{
			BuyDiamondWindow.GetItem((BuyDiamondWindow.Category)rivalList[selectNum].incentive_list[i].incentive_type, 0, rivalList[selectNum].incentive_list[i].incentive_volume);
		}

		rivalList[selectNum].getFlag = true;
		// Counts claimed rivals; once all are claimed the timer becomes zero, and the next Update
		// then hides the icon and closes the list window.
		int bingoFlag = 0;
		for (int i = 0; i < rivalList.Count; i++)
		{
			if (rivalList[i].getFlag)
			{
				bingoFlag++;
			}
		}

		if (bingoFlag == rivalList.Count)
		{
			SaveData.instance.data.rivalChallengeTimer = 0;
		}


		// Saved before Start runs again because Start reloads the list from this saved form; in
		// the other order the reload would bring back the old flags.
		LoginBonus.SerializeRivalList(rivalList);
		getWindow.Open();
		confirmationWindow.Close();
		// Reloads the list only while the timer is still positive, so after the last claim the
		// current list stays in use.
		Start();
		// Logs the claim with the device id, a stage value read from PlayerPrefs, the 1-based slot
		// and the rival's current stage, read from the list as it stands after the reload above.
		ObveZa.MonoBehaviour.WWW.Json.JsonOperation webH = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create("https://api.example/history/insertUserAction", new string[]{
                "device_id", Global.deviceId,
                "action_state01", PlayerPrefs.GetInt("RivalStartStageLey", 0).ToString(),
                "action_state02", (selectNum+1).ToString(),
                "action_state03", rivalList[selectNum].current_stage.ToString(),
                "action_category", "125",
                "app_ver", "2",
            });
		// Starts the request; its response is not read here.
		webH.Start();
	}
}
