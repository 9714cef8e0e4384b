/*
 * Shows one ranking entry and, when its profile is requested, fills a shared profile page with
 * that user's stats. LoadProfile first resets the page's labels to defaults and then sends the
 * user id to the server. The reply arrives in success, which decodes an underscore-separated
 * profile string into collection, avatar, party and trophy labels. It then copies this entry's own
 * name and flag, formats the numeric battle fields and opens the profile window. A reply with no
 * profile string opens the error window instead.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW;
using ObveZa.MonoBehaviour.WWW.Json;

public class ChallengeRankingIndex : MonoBehaviour {
    [System.Serializable]
    public class UserProfile {
        /// <summary>
        /// An underscore-separated string that success decodes by position. The integer fields
        /// below are formatted for display there.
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

    public UISprite avatarIcon;
    public UISprite countryIcon;
    public UILabel nameLabel;
    public UILabel rankingLabel;
    public UILabel sheetLabel;
    public UILabel timeLabel;

    /// <summary>
    /// Sent as user_id when the profile is requested.
    /// </summary>
    public int userid;

    /// <summary>
    /// Shared profile page: LoadProfile resets its labels and success fills them.
    /// </summary>
    public MyPage profile;
    public MessageWindow profileWindow;
    public MessageWindow errorWindow;

    private void LoadProfile()
    {
        // Defaults are written first because success sets a label only when the profile string has
        // a field at that index. A short or empty string therefore shows these values rather than
        // those of the previously shown user.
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

        // A flat name/value array: the parameter name, then its value.
        string[] parameters = new string[] { "user_id", userid.ToString() };
        JsonOperation op = JsonManager.Create("https://api.example/user/loadUserProfile", success, failed, null, parameters);
        op.Start();
    }

    private void success(JsonOperation json)
    {
        UserProfile userProfile = json.GetJson<UserProfile>();
        // Only a null profile counts as an error. An empty string skips decoding but still fills
        // the battle stats and opens the window with the defaults from LoadProfile.
        if (userProfile.profile != null)
        {
            if (!string.IsNullOrEmpty(userProfile.profile))
            {
                // For example, "12_3_2_x_40" gives index 0 a collection count of "12", index 1 the
                // sprite "Avatar_3", index 2 a party rank of "2" and index 4 a party count of
                // "40". Index 3 and any index above 14 fall to default and are ignored.
                string[] profileStrs = userProfile.profile.Split('_');
                for (int j = 0, m = profileStrs.Length; j < m; j++)
                {
                    switch (j)
                    {
                        // コレクション数
                        case 0:
                            profile.collectionNumLabel.text = profileStrs[j];
                            break;
                        // アバター画像
                        case 1:
                            profile.avatar.spriteName = "Avatar_" + profileStrs[j];
                            // An avatar number with no matching sprite falls back to Avatar_1.
                            if (!MainManager.IsValidSpriteName(profile.avatar))
                            {
                                profile.avatar.spriteName = "Avatar_1";
                            }
                            break;
                        // パーティ順位
                        case 2:
                            profile.partyRanking1NumLabel.text = profileStrs[j].ToString();
                            break;
                        // パーティ人数
                        case 4:
                            profile.partyNumLabel.text = profileStrs[j].ToString();
                            break;
                        // 挑戦モード金大会
                        case 5:
                            profile.challengeGoldBigTrophyLabel.text = profileStrs[j].ToString();
                            break;
                        case 6:
                            profile.challengeGoldMiddleTrophyLabel.text = profileStrs[j].ToString();
                            break;
                        case 7:
                            profile.challengeGoldSmallTrophyLabel.text = profileStrs[j].ToString();
                            break;
                        // 挑戦モード銀大会
                        case 8:
                            profile.challengeSilverBigTrophyLabel.text = profileStrs[j].ToString();
                            break;
                        case 9:
                            profile.challengeSilverMiddleTrophyLabel.text = profileStrs[j].ToString();
                            break;
                        case 10:
                            profile.challengeSilverSmallTrophyLabel.text = profileStrs[j].ToString();
                            break;
                        // 挑戦モード銅大会
                        case 11:
                            profile.challengeBronzeBigTrophyLabel.text = profileStrs[j].ToString();
                            break;
                        case 12:
                            profile.challengeBronzeMiddleTrophyLabel.text = profileStrs[j].ToString();
                            break;
                        case 13:
                            profile.challengeBronzeSmallTrophyLabel.text = profileStrs[j].ToString();
                            break;
                        // 挑戦モード最高到達枚数
                        case 14:
                            profile.challengeMaxSheetLabel.text = profileStrs[j].ToString();
                            break;
                        default:
                            break;
                    }
                }
            }
            // The name and flag come from this entry's own labels, not from the reply.
            profile.userName.text = nameLabel.text;
            profile.nationalFlag.spriteName = countryIcon.spriteName;
            profile.HardStageNumLabel.text = userProfile.hard_stage_star.ToString();
            profile.battleBingoNumLabel.text = userProfile.battle_bingo_count.ToString();
            profile.battleCardNumLabel.text = userProfile.battle_card_count.ToString();
            // For example, 75 shows as "75%".
            profile.battleBingoRateLabel.text = userProfile.battle_bingo_rate + "%";
            profile.battleNumLabel.text = userProfile.battle_count.ToString();
            // Scaled by 0.01: 1234 shows as 12.34 and 250 as 2.5, since the double's default
            // formatting drops trailing zeros.
            profile.partyRankingRateLabel.text = (userProfile.party_ranking_rate * 0.01).ToString();
            profileWindow.Open();
        }
        else
        {
            errorWindow.Open();
        }
    }

    private void failed(JsonOperation json)
    {
    }
}
