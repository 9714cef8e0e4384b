/*
 * Holds the widgets of one group ranking row. LoadProfile fetches the profile of that row's user
 * by userid and fills the MyPage panel with it. The success callback splits the profile string on
 * underscores and assigns each field by its position. It then copies the numeric reply fields and
 * opens profileWindow, or opens errorWindow when the reply has no profile string.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

public class GroupRankingIndex : MonoBehaviour {
    public UISprite avatarIcon;
    public UISprite countryIcon;
    public UILabel nameLabel;
    public UILabel rankingLabel;
    public UILabel sheetLabel;
    public UILabel timeLabel;
    /// <summary>
    /// Set by GroupManager when the row is built; the player's own extra row uses the saved
    /// user_id.
    /// </summary>
    public int userid = 0;
    public GameObject myFrame;

    public MyPage profile;

    public MessageWindow profileWindow;
    public MessageWindow errorWindow;

    /// <summary>
    /// Profile labels are reset first because the profile string may hold fewer fields and leave
    /// old values.
    /// </summary>
    void LoadProfile() {
        profile.challengeGoldBigTrophyLabel.text = "0";
        profile.challengeGoldMiddleTrophyLabel.text = "0";
        profile.challengeGoldSmallTrophyLabel.text = "0";
        profile.challengeSilverBigTrophyLabel.text = "0";
        profile.challengeSilverMiddleTrophyLabel.text = "0";
        profile.challengeSilverSmallTrophyLabel.text = "0";
        profile.challengeBronzeBigTrophyLabel.text = "0";
        profile.challengeBronzeMiddleTrophyLabel.text = "0";
        profile.challengeBronzeSmallTrophyLabel.text = "0";
        profile.challengeMaxSheetLabel.text = "0";
        profile.collectionNumLabel.text = "0";
        profile.avatar.spriteName = "Avatar_1";
        profile.partyRanking1NumLabel.text = "0";
        profile.partyNumLabel.text = "0";
	    // The request is keyed by this row's userid; the panel is filled only when success runs.
	    JsonOperation jo = JsonManager.Create("https://server.example/user/loadUserProfile", success, failed, null, "user_id", userid.ToString());
        jo.Start();
    }

    void success(JsonOperation json) {
        UserProfile userProfile = json.GetJson<UserProfile>();

        // A reply without a profile string opens errorWindow. An empty string still opens the
        // profile, showing the values reset in LoadProfile.
        if (userProfile.profile != null) {
            if (!string.IsNullOrEmpty(userProfile.profile)) {
                // Fields by position: 0 collectionNumLabel, 1 avatar id, 2 partyRanking1NumLabel,
                // 4 partyNumLabel, 5 to 13 the trophy labels in the gold, silver, bronze order
                // with big, middle, small each, 14 challengeMaxSheetLabel. Index 3 and anything
                // past 14 have no case and are skipped. E.g. "12_3_0_9_7" sets collection 12,
                // Avatar_3, partyRanking1 0 and party 7, and leaves the trophies at 0.
                string[] data = userProfile.profile.Split('_');
                for (int i = 0, max = data.Length; i < max; i++) {
                    switch (i) {
                        case 0:
                            profile.collectionNumLabel.text = data[i];
                            break;
                        case 1:
                            profile.avatar.spriteName = "Avatar_" + data[i];
                            // An invalid avatar id falls back to Avatar_1, the same default
                            // LoadProfile sets.
                            if (!MainManager.IsValidSpriteName(profile.avatar)) {
                                profile.avatar.spriteName = "Avatar_1";
                            }
                            break;
                        case 2:
                            profile.partyRanking1NumLabel.text = data[i].ToString();
                            break;
                        case 4:
                            profile.partyNumLabel.text = data[i].ToString();
                            break;
                        case 5:
                            profile.challengeGoldBigTrophyLabel.text = data[i].ToString();
                            break;
                        case 6:
                            profile.challengeGoldMiddleTrophyLabel.text = data[i].ToString();
                            break;
                        case 7:
                            profile.challengeGoldSmallTrophyLabel.text = data[i].ToString();
                            break;
                        case 8:
                            profile.challengeSilverBigTrophyLabel.text = data[i].ToString();
                            break;
                        case 9:
                            profile.challengeSilverMiddleTrophyLabel.text = data[i].ToString();
                            break;
                        case 10:
                            profile.challengeSilverSmallTrophyLabel.text = data[i].ToString();
                            break;
                        case 11:
                            profile.challengeBronzeBigTrophyLabel.text = data[i].ToString();
                            break;
                        case 12:
                            profile.challengeBronzeMiddleTrophyLabel.text = data[i].ToString();
                            break;
                        case 13:
                            profile.challengeBronzeSmallTrophyLabel.text = data[i].ToString();
                            break;
                        case 14:
                            profile.challengeMaxSheetLabel.text = data[i].ToString();
                            break;
                    }
                }
            }

            // The name comes from this row's label, not from the reply.
            profile.userName.text = nameLabel.text;
            profile.nationalFlag.enabled = false;
            profile.HardStageNumLabel.text = userProfile.hard_stage_star.ToString();
            profile.battleBingoNumLabel.text = userProfile.battle_bingo_count.ToString();
            profile.battleCardNumLabel.text = userProfile.battle_card_count.ToString();
            // battle_bingo_rate is shown as given with a percent sign, while party_ranking_rate is
            // divided by 100, e.g. 1234 becomes 12.34.
            profile.battleBingoRateLabel.text = userProfile.battle_bingo_rate + "%";
            profile.battleNumLabel.text = userProfile.battle_count.ToString();
            profile.partyRankingRateLabel.text = (userProfile.party_ranking_rate * 0.01).ToString();

            profileWindow.Open();
        }
        else {
            errorWindow.Open();
        }
    }

    /// <summary>
    /// Failed requests are ignored, so no window opens.
    /// </summary>
    void failed(JsonOperation json) {
    }

    [System.Serializable]
    public class UserProfile {
        /// <summary>
        /// Underscore-separated string that success reads by position.
        /// </summary>
        public string profile;
        public int battle_count;
        public int battle_card_count;
        public int battle_bingo_rate;
        public int battle_bingo_count;
        public int battle_open_time_ave;
        public int party_ranking_rate;
        public int hard_stage_star;
    }
}
