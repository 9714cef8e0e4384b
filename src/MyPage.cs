/*
 * Shows the player's profile page. Start shows or hides four new-content markers depending on a
 * first-visit flag in PlayerPrefs. When myprofile is set, OnEnable fills the battle, party,
 * collection and challenge statistics from SaveData, and Update keeps the avatar and name current
 * each frame. OpenMypage refreshes everything and records the first visit, so later calls to Start
 * hide the markers. NewSet shows a marker on the avatar button when any avatar icon reports
 * something new.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MyPage : MonoBehaviour
{
    public UISprite avatar;
    public UISprite nationalFlag;
    public UILabel userName;
    public UILabel HardStageNumLabel;
    public UILabel battleNumLabel;
    public UILabel battleCardNumLabel;
    public UILabel battleBingoNumLabel;
    public UILabel battleBingoRateLabel;
    public UILabel collectionNumLabel;
    public UILabel partyNumLabel;
    public UILabel partyRanking1NumLabel;
    public UILabel partyRankingRateLabel;
    public UILabel challengeGoldBigTrophyLabel;
    public UILabel challengeGoldMiddleTrophyLabel;
    public UILabel challengeGoldSmallTrophyLabel;
    public UILabel challengeSilverBigTrophyLabel;
    public UILabel challengeSilverMiddleTrophyLabel;
    public UILabel challengeSilverSmallTrophyLabel;
    public UILabel challengeBronzeBigTrophyLabel;
    public UILabel challengeBronzeMiddleTrophyLabel;
    public UILabel challengeBronzeSmallTrophyLabel;
    public UILabel challengeMaxSheetLabel;

    /// <summary>
    /// Statistics, avatar, name and the avatar marker are filled in only when this is true;
    /// otherwise the page only handles the first-visit markers.
    /// </summary>
    public bool myprofile;

    void Start()
    {
        // A stored value of 0 means OpenMypage has never run; each marker is checked for null
        // because any of them may be left unassigned.
        if (PlayerPrefs.GetInt(FirstMyPageKey, 0) == 0) {
            if (newtext) {
                newtext.SetActive(true);
            }
            if (newtext2) {
                newtext2.SetActive(true);
            }
            if (newtext3) {
                newtext3.SetActive(true);
            }
            if (newtext4) {
                newtext4.SetActive(true);
            }

        } else {
            if (newtext) {
                newtext.SetActive(false);
            }
            if (newtext2) {
                newtext2.SetActive(false);
            }
            if (newtext3) {
                newtext3.SetActive(false);
            }
            if (newtext4) {
                newtext4.SetActive(false);
            }
        }
    }

    public GameObject newtext;
    public GameObject newtext2;
    public GameObject newtext3;
    public GameObject newtext4;

    const string FirstMyPageKey = "First_Mypage";

    void OnEnable()
    {
        if (myprofile) {

            nationalFlag.spriteName = Global.country.ToUpper();

            HardStageNumLabel.text = WorldManager.getStageStarsNum(WorldManager.Mode.Difficult).ToString();
            battleNumLabel.text = SaveData.instance.data.my_BattleNum.ToString();
            battleCardNumLabel.text = SaveData.instance.data.my_BattleCardNum.ToString();
            battleBingoNumLabel.text = SaveData.instance.data.my_BattleBingoNum.ToString();
            // The rate is an integer percentage with truncation, so 7 bingos from 20 cards gives
            // 35% and 1 from 3 gives 33%; both counts must be positive so that the division never
            // divides by zero.
            if (SaveData.instance.data.my_BattleBingoNum > 0 && SaveData.instance.data.my_BattleCardNum > 0) {
                battleBingoRateLabel.text = (SaveData.instance.data.my_BattleBingoNum * 100 /
                    SaveData.instance.data.my_BattleCardNum) + "%";
            } else {
                battleBingoRateLabel.text = "0%";
            }
            partyNumLabel.text = SaveData.instance.data.my_PartyCount.ToString();
            partyRanking1NumLabel.text = SaveData.instance.data.my_Party1st.ToString();
            // The ratio is rounded to three decimals, away from zero, so 2 of 3 gives 0.667.
            if (SaveData.instance.data.my_PartyRankingCount > 0 && SaveData.instance.data.my_PartyCount > 0) {
                partyRankingRateLabel.text = (Math.Round((float)SaveData.instance.data.my_PartyRankingCount /
                    (float)SaveData.instance.data.my_PartyCount, 3, MidpointRounding.AwayFromZero)).ToString();
            } else {
                partyRankingRateLabel.text = "0";
            }
            collectionNumLabel.text = SaveData.instance.oRMAccess.GetCollection().Count.ToString();
            challengeMaxSheetLabel.text = SaveData.instance.data.my_ChallengeMAXSheet.ToString();
        }
        NewSet();
    }

    void OpenMypage()
    {
        // Refreshes the page, then stores the first-visit key so that Start hides the markers next
        // time; only the first three markers are hidden here.
        OnEnable();
        PlayerPrefs.SetInt(FirstMyPageKey, 1);
        newtext.SetActive(false);
        newtext2.SetActive(false);
        newtext3.SetActive(false);
    }

    void Update()
    {
        if (myprofile) {
            avatar.spriteName = "Avatar_" + SaveData.instance.data.my_Avatar;
            // Falls back to Avatar_1 when the stored avatar number has no matching sprite.
            if (!MainManager.IsValidSpriteName(avatar)) {
                avatar.spriteName = "Avatar_1";
            }

            userName.text = SaveData.instance.data.userName;
        }
    }
    public List<AvatarIcon> avatarIconList;
    public GameObject avatarNewText;
    void NewSet()
    {
        if (myprofile) {
            // Stops at the first icon with a new flag; the marker is hidden only when no icon has
            // one.
            for (int i = 0; i < avatarIconList.Count; i++) {
                if (avatarIconList[i].GetNewFlag()) {
                    avatarNewText.SetActive(true);
                    return;
                }
            }
            avatarNewText.SetActive(false);
        }
    }
}
