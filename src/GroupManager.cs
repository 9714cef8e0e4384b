/*
 * Loads the group event ranking once at startup, but only for players with at least six entries in
 * stageStars. When the server reports the event as active, it shows the event button and builds
 * one row per ranked user by cloning rankingbase. It adds a row for the player when unranked or
 * beyond rank 100, scrolls the list toward the player's entry and shows the time left. Rows are
 * laid out 70 units apart, going down from the template. When the event id differs from the saved
 * one, the saved second-difficulty stars are reset. Update moves the button every frame depending
 * on whether saleObj is shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class GroupManager : MonoBehaviour {
    [SerializeField]
    private GameObject saleObj;
    [SerializeField]
    private GameObject buttonObj;
    [SerializeField]
    private GroupRankingIndex rankingbase;
    [SerializeField]
    private UILabel timeLimit;
    [SerializeField]
    private UILabel timeLimit2;
    [SerializeField]
    private UILabel notparticipathong;
    [SerializeField]
    private UIPanel dragPanel;

    List<GroupRankingIndex> rankingList = new List<GroupRankingIndex>();
    /// <summary>
    /// Vertical step between rows, negative so each row sits below the previous one, e.g. row i = 2
    /// sits 140 below the template.
    /// </summary>
    int blockOffsetY = -70;

    /// <summary>
    /// Sent as the new_user form value with the load request.
    /// </summary>
    public static int newUser = 0;

    /// <summary>
    /// Field names must match the keys of the loadGroupInfo reply; ServerTime and eventEndDatetime
    /// are parsed with the MM-dd HH:mm format.
    /// </summary>
    [Serializable]
    public class GroupRankingJson {
        public string ServerTime;
        public string eventEndDatetime;
        public bool active;
        public int eventId;

        public GroupUserRankDto selfRankDto = new GroupUserRankDto();
        public List<GroupDataDto> eventRankList = new List<GroupDataDto>();

        [Serializable]
        public class GroupUserRankDto {
            public int point;
            public int rank;
            public int group_category;
            public int reward_flag;
        }


        [Serializable]
        public class GroupDataDto {
            public int event_id;
            public int user_id;
            public int group_category;
            public int be_stage_no;
            public int af_stage_no;
            public int be_hard_stage_no;
            public int af_hard_stage_no;
            public int point;
            public int reward_flag;
            public int set_avatar_id;
            public string user_name;
        }
    }

    void Start() {
        buttonObj.SetActive(false);
        // With fewer than six entries no request is made and the button stays hidden.
        if (SaveData.instance.data.stageStars.Count >= 6) {
	        JsonOperation jo = JsonManager.Create("https://server.example/group/loadGroupInfo", CheckEventSuccess, CheckEventFailure, null, "device_id", Global.deviceId, "new_user", newUser.ToString());
	        jo.Start();
        }
    }

    void Update() {
        // While saleObj is visible the button is placed at y 220 instead of 320, 100 units lower.
        if (saleObj.activeSelf) {
            buttonObj.transform.localPosition = new Vector3(-195, 220, -1000);
        }
        else {
            buttonObj.transform.localPosition = new Vector3(-195, 320, -1000);
        }
    }

    void CheckEventSuccess(JsonOperation jo) {
        GroupRankingJson grjson = jo.GetJson<GroupRankingJson>();

        // The button's visibility follows the server's active flag; when it is false no rows are
        // built.
        buttonObj.SetActive(grjson.active);

        if (grjson.active == true) {
            for (int i = 0; i < grjson.eventRankList.Count; i++) {
                GroupRankingIndex _base = Instantiate(rankingbase.gameObject).GetComponent<GroupRankingIndex>();
                _base.transform.parent = rankingbase.transform.parent;
                _base.transform.localScale = Vector3.one;
                Vector3 pos = rankingbase.transform.localPosition;
                pos.y += blockOffsetY * i;
                _base.transform.localPosition = pos;

                // If MainManager.IsValidSpriteName rejects the avatar id, Avatar_1 is used
                // instead.
                _base.avatarIcon.spriteName = "Avatar_" + grjson.eventRankList[i].set_avatar_id;
                if (!MainManager.IsValidSpriteName(_base.avatarIcon)) {
                    _base.avatarIcon.spriteName = "Avatar_1";
                }

                _base.countryIcon.enabled = false;
                _base.nameLabel.text = grjson.eventRankList[i].user_name;
                // The rank comes from list order, i + 1, with the th suffix for every rank.
                _base.rankingLabel.text = (i + 1).ToString() + "th";
                _base.sheetLabel.text = grjson.eventRankList[i].point.ToString();
                _base.timeLabel.text = string.Empty;
                _base.userid = grjson.eventRankList[i].user_id;

                // selfRankDto.rank is 1-based, so the player's row is the one at index rank - 1
                // and gets myFrame.
                if (grjson.selfRankDto.rank == i + 1) {
                    _base.myFrame.SetActive(true);
                }

                rankingList.Add(_base);
            }
            notparticipathong.gameObject.SetActive(false);
            // A player with no points is not ranked. An extra row with the saved name and avatar
            // is appended directly under the last ranked row.
            if(grjson.selfRankDto.point <= 0) {
                GroupRankingIndex _base = Instantiate(rankingbase.gameObject).GetComponent<GroupRankingIndex>();
                _base.transform.parent = rankingbase.transform.parent;
                _base.transform.localScale = Vector3.one;
                Vector3 pos = rankingbase.transform.localPosition;
                pos.y += blockOffsetY * grjson.eventRankList.Count;
                _base.transform.localPosition = pos;
                _base.avatarIcon.spriteName = "Avatar_" + SaveData.instance.data.my_Avatar;

                if (!MainManager.IsValidSpriteName(_base.avatarIcon)) {
                    _base.avatarIcon.spriteName = "Avatar_1";
                }

                _base.countryIcon.enabled = false;
                _base.nameLabel.text = SaveData.instance.data.userName;
                _base.rankingLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "圏外" : "Not rank";
                _base.sheetLabel.text = grjson.selfRankDto.point.ToString();
                _base.timeLabel.text = string.Empty;
                _base.myFrame.SetActive(true);
                _base.userid = SaveData.instance.data.user_id;
                rankingList.Add(_base);
                // Scrolls toward the end of the list: e.g. 10 ranked users give (10 - 3) * 70 =
                // 490, fewer than four give 0, and the offset is capped at 6677.
                int offset = (grjson.eventRankList.Count - 3) * Math.Abs(blockOffsetY);
                if (offset < 0) {
                    offset = 0;
                }
                else if (offset > 6677) {
                    offset = 6677;
                }
                // The panel moves up by offset and clipOffset moves down by the same amount,
                // keeping the clip region over the shifted content.
                dragPanel.transform.localPosition = new Vector3(0, offset, -100);
                dragPanel.clipOffset = new Vector2(0, -offset);
            }
            else if(grjson.selfRankDto.rank > 100) {
                GroupRankingIndex _base = Instantiate(rankingbase.gameObject).GetComponent<GroupRankingIndex>();
                _base.transform.parent = rankingbase.transform.parent;
                _base.transform.localScale = Vector3.one;
                Vector3 pos = rankingbase.transform.localPosition;
                pos.y += blockOffsetY * 100;
                _base.transform.localPosition = pos;
                _base.avatarIcon.spriteName = "Avatar_" + SaveData.instance.data.my_Avatar;

                if (!MainManager.IsValidSpriteName(_base.avatarIcon)) {
                    _base.avatarIcon.spriteName = "Avatar_1";
                }

                _base.countryIcon.enabled = false;
                _base.nameLabel.text = SaveData.instance.data.userName;
                _base.rankingLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "圏外" : "Not rank";
                _base.sheetLabel.text = grjson.selfRankDto.point.ToString();
                _base.timeLabel.text = string.Empty;
                _base.myFrame.SetActive(true);
                _base.userid = SaveData.instance.data.user_id;
                rankingList.Add(_base);
                dragPanel.transform.localPosition = new Vector3(0, 6677, -100);
                dragPanel.clipOffset = new Vector2(0, -6677);
            }
            else {
                // A ranked player within 100 is scrolled so two rows remain above theirs: rank 5
                // gives (5 - 3) * 70 = 140, and ranks 1 to 3 give 0.
                int offset = (grjson.selfRankDto.rank - 3) * Math.Abs(blockOffsetY);
                if (offset < 0) {
                    offset = 0;
                }
                else if (offset > 6677) {
                    offset = 6677;
                }
                dragPanel.transform.localPosition = new Vector3(0, offset, -100);
                dragPanel.clipOffset = new Vector2(0, -offset);
            }

            // Both times lack a year, so both parse into the same year; an end in January seen
            // from December is moved into the next year.
            DateTime endTime = System.DateTime.ParseExact(grjson.eventEndDatetime, "MM-dd HH:mm", null);
            DateTime presentTime = System.DateTime.ParseExact(grjson.ServerTime, "MM-dd HH:mm", null);
            if (presentTime.Month == 12 && endTime.Month == 1) {
                endTime = endTime.AddYears(1);
            }
            TimeSpan remaining = endTime - presentTime;

            string limitTime = MainManager.instance.GetLanguageIsJapanese(false) ? "残り " : "Last ";

            // With a day or more left only whole days are shown, e.g. 1 day 5 hours gives "Last
            // 1day ". Otherwise hours and minutes are shown zero-padded, e.g. 2 hours 5 minutes
            // gives "Last 02:05".
            if (remaining.Days > 0) {
                limitTime += MainManager.instance.GetLanguageIsJapanese(false) ? remaining.Days + "日 " : remaining.Days + "day ";
            }
            else {
                limitTime += string.Format("{0:D2}", remaining.Hours) + ":" + string.Format("{0:D2}", remaining.Minutes); ;
            }

            // Both labels get the same text.
            timeLimit.text = limitTime;
            timeLimit2.text = limitTime;

            // On a new event id, the id is stored first and each in-memory difficult2 count is set
            // to 0. ResetDifficult2Stage is then called, so this happens once per event.
            if (SaveData.instance.data.groupEventId != grjson.eventId) {
                SaveData.instance.data.groupEventId = grjson.eventId;
                for (int i = 0; i < SaveData.instance.stageStarsData.difficult2.Count; i++) {
                    SaveData.instance.stageStarsData.difficult2[i] = 0;
                }
                SaveData.instance.oRMAccess.ResetDifficult2Stage();
            }
        }

        // The template is hidden only after cloning, so the clones made from it stay active; this
        // runs whether or not the event is active.
        rankingbase.gameObject.SetActive(false);
    }

    /// <summary>
    /// Failures are ignored; the button keeps the hidden state set in Start.
    /// </summary>
    void CheckEventFailure(JsonOperation jo) {
    }
}
