/*
 * Runs the beginner mission list in this scene. On start it promotes saved mission states whose
 * goals are now met, decides whether to show the mission button and its notification, and gives
 * each BegginerMissionIndex row its reward from the static incentive list before calling Init.
 * Every frame it moves the button to fit around the arena and sale buttons, sets the notification
 * by whether any reward is waiting, and hides the button once all seven missions are claimed.
 * CheckLogin repeats the login-day promotion during the scene, and OpenFinish starts a half-second
 * delay after which the first waiting reward is claimed through that row's OnClick. All of this
 * reads and writes the shared SaveData.instance.data fields begginer_mission1 to
 * begginer_mission7.
 */
using UnityEngine;
using System.Collections.Generic;

public class BegginerMissionManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it refers to whichever manager started most recently.
    /// </summary>
    public static BegginerMissionManager instance;

    public List<BegginerMissionIndex> indexList;

    public GameObject arenaButton;
    public GameObject saleButton;

    public GameObject missionButton;

    public GameObject missionNotification;

    public MessageWindow missionWindow;

    /// <summary>
    /// openFlag and delaytimer form a one-shot timer: OpenFinish sets the flag, and Update adds
    /// frame time until the total passes 0.5 seconds.
    /// </summary>
    private bool openFlag = false;
    private float delaytimer = 0;

    /// <summary>
    /// Start and CheckLogin act only when this list holds exactly seven entries; each entry's
    /// mission_id is matched against a row's missionID.
    /// </summary>
    public static List<TitleManager.BegginerMissionIncentiveJson.BegginerMissionIncentiveDto> missionIncentiveList = null;

	// Use this for initialization
    void Start()
    {
        instance = this;
        // The button is hidden first, so it stays hidden if the incentive list is missing or the
        // wrong size, or if every mission is already claimed.
        missionButton.SetActive(false);
        if (missionIncentiveList != null && missionIncentiveList.Count == 7)
        {
            // States only move forward here. A mission is promoted from 0 when its goal holds in
            // save data, and missions 2, 4 and 5 can also be promoted from 1. The claimed states 2
            // and 4 are never changed.
            if (SaveData.instance.data.begginer_mission1 == 0)
            {
                if (SaveData.instance.data.stageStars.Count >= 2)
                {
                    SaveData.instance.data.begginer_mission1 = 1;
                }
            }
            // For missions 2, 4 and 5 the numeric goal leads to state 3 even from state 1, so a
            // reward waiting as 1 becomes one waiting as 3.
            if (SaveData.instance.data.begginer_mission2 == 0 || SaveData.instance.data.begginer_mission2 == 1)
            {
                if (SaveData.instance.data.stage_bingoCount >= 10)
                {
                    SaveData.instance.data.begginer_mission2 = 3;
                }
            }
            if (SaveData.instance.data.begginer_mission3 == 0)
            {
                if (SaveData.instance.data.stageStars.Count >= 4)
                {
                    SaveData.instance.data.begginer_mission3 = 1;
                }
            }
            if (SaveData.instance.data.begginer_mission4 == 0 || SaveData.instance.data.begginer_mission4 == 1)
            {
                if (WorldManager.getStageStarsNumAll() >= 15)
                {
                    SaveData.instance.data.begginer_mission4 = 3;
                }
            }
            if (SaveData.instance.data.begginer_mission5 == 0 || SaveData.instance.data.begginer_mission5 == 1)
            {
                if (SaveData.instance.data.level >= 5)
                {
                    SaveData.instance.data.begginer_mission5 = 3;
                }
            }
            if (SaveData.instance.data.begginer_mission6 == 0)
            {
                if (SaveData.instance.data.totalLoginDay >= 2)
                {
                    SaveData.instance.data.begginer_mission6 = 1;
                }
            }
            // This check runs after the six promotions above, so changes made earlier in this same
            // Start count. Any state above 0, waiting or claimed, meets the test. For example,
            // missions 1 to 6 at 2, 4, 1, 3, 3, 1 move mission 7 from 0 to 1.
            if (SaveData.instance.data.begginer_mission7 == 0)
            {
                if (SaveData.instance.data.begginer_mission1 > 0 &&
                    SaveData.instance.data.begginer_mission2 > 0 &&
                    SaveData.instance.data.begginer_mission3 > 0 &&
                    SaveData.instance.data.begginer_mission4 > 0 &&
                    SaveData.instance.data.begginer_mission5 > 0 &&
                    SaveData.instance.data.begginer_mission6 > 0)
                {
                    SaveData.instance.data.begginer_mission7 = 1;
                }
            }

            // States 0, 1 and 3 mean a mission is not yet claimed. Missions 1, 3, 6 and 7 are only
            // ever given 0 or 1 here, so state 3 is tested only for missions 2, 4 and 5.
            if (SaveData.instance.data.begginer_mission1 == 0 || SaveData.instance.data.begginer_mission1 == 1 ||
                SaveData.instance.data.begginer_mission2 == 0 || SaveData.instance.data.begginer_mission2 == 1 || SaveData.instance.data.begginer_mission2 == 3 || 
                SaveData.instance.data.begginer_mission3 == 0 || SaveData.instance.data.begginer_mission3 == 1 ||
                SaveData.instance.data.begginer_mission4 == 0 || SaveData.instance.data.begginer_mission4 == 1 || SaveData.instance.data.begginer_mission4 == 3 ||
                SaveData.instance.data.begginer_mission5 == 0 || SaveData.instance.data.begginer_mission5 == 1 || SaveData.instance.data.begginer_mission5 == 3 ||
                SaveData.instance.data.begginer_mission6 == 0 || SaveData.instance.data.begginer_mission6 == 1 ||
                SaveData.instance.data.begginer_mission7 == 0 || SaveData.instance.data.begginer_mission7 == 1)
            {
                missionButton.SetActive(true);
                // Any waiting reward lights the notification and opens the mission window at once;
                // for missions 2, 4 and 5 a waiting reward can be either state 1 or state 3.
                if (SaveData.instance.data.begginer_mission1 == 1 ||
                    SaveData.instance.data.begginer_mission2 == 1 || SaveData.instance.data.begginer_mission2 == 3 ||
                    SaveData.instance.data.begginer_mission3 == 1 ||
                    SaveData.instance.data.begginer_mission4 == 1 || SaveData.instance.data.begginer_mission4 == 3 ||
                    SaveData.instance.data.begginer_mission5 == 1 || SaveData.instance.data.begginer_mission5 == 3 ||
                    SaveData.instance.data.begginer_mission6 == 1 ||
                    SaveData.instance.data.begginer_mission7 == 1)
                {
                    missionNotification.SetActive(true);
                    missionWindow.Open();
                }
                else
                {
                    missionNotification.SetActive(false);
                }

                // Rows are filled and initialised only when the button is shown. Each row takes
                // the first list entry whose mission_id matches its missionID. A row with no
                // matching entry keeps its old fields and is not initialised.
                for (int i = 0; i < indexList.Count; i++)
                {
                    for (int j = 0; j < missionIncentiveList.Count; j++)
                    {
                        if (indexList[i].missionID == missionIncentiveList[j].mission_id)
                        {
                            // The entry's item_type integer is cast directly to the category enum
                            // without any range check.
                            indexList[i].incentiveType = (BuyDiamondWindow.Category)(missionIncentiveList[j].item_type);
                            indexList[i].incentiveValue = missionIncentiveList[j].item_value;
                            indexList[i].Init();

                            break;
                        }
                    }
                }
            }
        }
    }

    void Update()
    {
        // The button's height follows how many of the arena and sale buttons are showing: both
        // give y 128, one gives 220, and none gives 335. The x and z values stay at -195 and
        // -1000, and the position is set again every frame.
        if (arenaButton.activeSelf && saleButton.activeSelf)
        {
            missionButton.transform.localPosition = new Vector3(-195.0f, 128.0f, -1000.0f);
        }
        else if (arenaButton.activeSelf || saleButton.activeSelf)
        {
            missionButton.transform.localPosition = new Vector3(-195.0f, 220.0f, -1000.0f);
        }
        else
        {
            missionButton.transform.localPosition = new Vector3(-195.0f, 335.0f, -1000.0f);
        }

        // Runs the same waiting-reward test as Start each frame, so the notification follows
        // claims made by the rows and by checkMission.
        if (SaveData.instance.data.begginer_mission1 == 1 ||
            SaveData.instance.data.begginer_mission2 == 1 || SaveData.instance.data.begginer_mission2 == 3 ||
            SaveData.instance.data.begginer_mission3 == 1 ||
            SaveData.instance.data.begginer_mission4 == 1 || SaveData.instance.data.begginer_mission4 == 3 ||
            SaveData.instance.data.begginer_mission5 == 1 || SaveData.instance.data.begginer_mission5 == 3 ||
            SaveData.instance.data.begginer_mission6 == 1 ||
            SaveData.instance.data.begginer_mission7 == 1)
        {
            missionNotification.SetActive(true);
        }
        else
        {
            // Reached only when no reward is waiting. The button is hidden only when every mission
            // is in a claimed state: 2 for missions 1, 3, 6 and 7, and 2 or 4 for missions 2, 4
            // and 5.
            bool allFinished = false;
            if (SaveData.instance.data.begginer_mission1 == 2)
            {
                if (SaveData.instance.data.begginer_mission2 == 2 || SaveData.instance.data.begginer_mission2 == 4)
                {
                    if (SaveData.instance.data.begginer_mission3 == 2)
                    {
                        if (SaveData.instance.data.begginer_mission4 == 2 || SaveData.instance.data.begginer_mission4 == 4)
                        {
                            if (SaveData.instance.data.begginer_mission5 == 2 || SaveData.instance.data.begginer_mission5 == 4)
                            {
                                if (SaveData.instance.data.begginer_mission6 == 2 && SaveData.instance.data.begginer_mission7 == 2)
                                {
                                    missionButton.SetActive(false);
                                    allFinished = true;
                                }
                            }
                        }
                    }
                }
            }
            // When every mission is claimed, this leaves the notification as it was; otherwise it
            // is turned off.
            if (!allFinished)
            {
                missionNotification.SetActive(false);
            }
        }

        // The frame time adds up only while the flag is set. At a steady 0.02 seconds per frame,
        // the total passes 0.5 seconds by the 26th frame, at 0.52 seconds.
        if (openFlag)
        {
            delaytimer += Time.deltaTime;
            if (delaytimer > 0.5f)
            {
                checkMission();
                // Clearing the flag and the timer means each OpenFinish call leads to at most one
                // claim.
                openFlag = false;
                delaytimer = 0;
            }
        }
    }

    /// <summary>
    /// This repeats the mission 6 and mission 7 checks from Start for a login that happens while
    /// the scene is running. It does nothing unless mission 6 has just moved from 0 to 1, and like
    /// Start it does nothing without a 7-entry incentive list.
    /// </summary>
    public void CheckLogin()
    {
        if (missionIncentiveList != null && missionIncentiveList.Count == 7 && SaveData.instance.data.begginer_mission6 == 0)
        {
            if (SaveData.instance.data.totalLoginDay >= 2)
            {
                // Setting mission 6 to 1 makes both button tests below true, so every call that
                // gets this far shows the button and notification and opens the window.
                SaveData.instance.data.begginer_mission6 = 1;
                // Same six-mission test as Start; mission 6 now counts because it was set just
                // above.
                if (SaveData.instance.data.begginer_mission7 == 0)
                {
                    if (SaveData.instance.data.begginer_mission1 > 0 &&
                        SaveData.instance.data.begginer_mission2 > 0 &&
                        SaveData.instance.data.begginer_mission3 > 0 &&
                        SaveData.instance.data.begginer_mission4 > 0 &&
                        SaveData.instance.data.begginer_mission5 > 0 &&
                        SaveData.instance.data.begginer_mission6 > 0)
                    {
                        SaveData.instance.data.begginer_mission7 = 1;
                    }
                }

                if (SaveData.instance.data.begginer_mission1 == 0 || SaveData.instance.data.begginer_mission1 == 1 ||
                    SaveData.instance.data.begginer_mission2 == 0 || SaveData.instance.data.begginer_mission2 == 1 || SaveData.instance.data.begginer_mission2 == 3 ||
                    SaveData.instance.data.begginer_mission3 == 0 || SaveData.instance.data.begginer_mission3 == 1 ||
                    SaveData.instance.data.begginer_mission4 == 0 || SaveData.instance.data.begginer_mission4 == 1 || SaveData.instance.data.begginer_mission4 == 3 ||
                    SaveData.instance.data.begginer_mission5 == 0 || SaveData.instance.data.begginer_mission5 == 1 || SaveData.instance.data.begginer_mission5 == 3 ||
                    SaveData.instance.data.begginer_mission6 == 0 || SaveData.instance.data.begginer_mission6 == 1 ||
                    SaveData.instance.data.begginer_mission7 == 0 || SaveData.instance.data.begginer_mission7 == 1)
                {
                    missionButton.SetActive(true);
                    if (SaveData.instance.data.begginer_mission1 == 1 ||
                        SaveData.instance.data.begginer_mission2 == 1 || SaveData.instance.data.begginer_mission2 == 3 ||
                        SaveData.instance.data.begginer_mission3 == 1 ||
                        SaveData.instance.data.begginer_mission4 == 1 || SaveData.instance.data.begginer_mission4 == 3 ||
                        SaveData.instance.data.begginer_mission5 == 1 || SaveData.instance.data.begginer_mission5 == 3 ||
                        SaveData.instance.data.begginer_mission6 == 1 ||
                        SaveData.instance.data.begginer_mission7 == 1)
                    {
                        missionNotification.SetActive(true);
                        missionWindow.Open();
                    }
                    else
                    {
                        missionNotification.SetActive(false);
                    }

                    // The rows are filled and initialised again so they show the new states;
                    // Init's look only adds markers and never removes them.
                    for (int i = 0; i < indexList.Count; i++)
                    {
                        for (int j = 0; j < missionIncentiveList.Count; j++)
                        {
                            if (indexList[i].missionID == missionIncentiveList[j].mission_id)
                            {
                                indexList[i].incentiveType = (BuyDiamondWindow.Category)(missionIncentiveList[j].item_type);
                                indexList[i].incentiveValue = missionIncentiveList[j].item_value;
                                indexList[i].Init();

                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only arms the timer; the claim itself happens later, in Update.
    /// </summary>
    void OpenFinish()
    {
        openFlag = true;
    }

    /// <summary>
    /// Claims at most one reward per call. It picks the lowest-numbered waiting mission (state 1,
    /// or 3 for missions 2, 4 and 5) and runs that row's OnClick, which grants the reward and moves
    /// the state to 2 or 4. For example, with mission 2 at 3 and mission 6 at 1, mission 2 is
    /// claimed and mission 6 stays waiting.
    /// </summary>
    private void checkMission()
    {
        // Stays 0 when nothing is waiting. Then no row with a missionID from 1 to 7 matches, and
        // OnClick does nothing for any other ID.
        int missonID = 0;
        if (SaveData.instance.data.begginer_mission1 == 1)
        {
            missonID = 1;
        }
        else if (SaveData.instance.data.begginer_mission2 == 1 || SaveData.instance.data.begginer_mission2 == 3)
        {
            missonID = 2;
        }
        else if (SaveData.instance.data.begginer_mission3 == 1)
        {
            missonID = 3;
        }
        else if (SaveData.instance.data.begginer_mission4 == 1 || SaveData.instance.data.begginer_mission4 == 3)
        {
            missonID = 4;
        }
        else if (SaveData.instance.data.begginer_mission5 == 1 || SaveData.instance.data.begginer_mission5 == 3)
        {
            missonID = 5;
        }
        else if (SaveData.instance.data.begginer_mission6 == 1)
        {
            missonID = 6;
        }
        else if (SaveData.instance.data.begginer_mission7 == 1)
        {
            missonID = 7;
        }

        // Only the first row with the chosen ID is clicked.
        for (int i = 0; i < indexList.Count; i++)
        {
            if (indexList[i].missionID == missonID)
            {
                indexList[i].OnClick();
                break;
            }
        }
    }
}
