/*
 * Drives one row of a seven-mission beginner list: it reads the row's saved progress state, sets
 * the row's button, labels and done markers from it, and on a click either sends the player toward
 * the mission or grants the reward and advances the state. BegginerMissionManager sets
 * incentiveType and incentiveValue and then calls Init, so those two fields must be filled first.
 * Saved states are 0 (goal not met, "Go"), 1 or 3 (reward waiting, "Get") and 2 or 4 (reward
 * taken, stamped). A click on 1 moves the state to 2, and a click on 3 moves it to 4.
 */
using UnityEngine;

public class BegginerMissionIndex : MonoBehaviour
{
    public MessageWindow missionwindow;
    public UISprite missionwindowSprite;

    public MessageWindow itemGetwindow;

    public TouchMessage battleOpen;
    public TouchMessage challengeOpen;
    public TouchMessage partyOpen;

    /// <summary>
    /// Selects which of the saved begginer_mission1 to begginer_mission7 fields this row reads in
    /// Init and writes in OnClick; values outside 1 to 7 fall to the default cases and do nothing.
    /// </summary>
    public int missionID;

    public UILabel incentiveValueLabel;

    public UISprite incentiveTypeSprite;

    public GameObject filter;
    public GameObject endStamp;
    public GameObject frameButton;

    public BoxCollider colider;

    public GameObject buttonobj;
    /// <summary>
    /// Shows Go or Get, except for mission 2, where Init replaces that text with bingo progress.
    /// </summary>
    public UILabel buttonLabel;

    public UILabel textLabel;

    /// <summary>
    /// BegginerMissionManager sets this together with incentiveValue before it calls Init; both the
    /// row's icon and the reward grant read them.
    /// </summary>
    public BuyDiamondWindow.Category incentiveType;

    public int incentiveValue;

	// Use this for initialization
    public void Init()
    {
        // The reward icon and count are set first, from incentiveType and incentiveValue. For
        // example, a value of 50 shows "x50", and that text is later copied into the item window
        // when the reward is claimed.
        incentiveTypeSprite.spriteName = BuyDiamondWindow.SetSpriteName(incentiveTypeSprite, incentiveType, 1);
        incentiveValueLabel.text = "x" + incentiveValue;

        // Every case applies the saved state's look; missions 2, 4 and 5 also choose their text
        // here, because each of them has two goals.
        switch (missionID)
        {
            case 1:
                MissionConfirmation(SaveData.instance.data.begginer_mission1);
                break;
            case 2:
                MissionConfirmation(SaveData.instance.data.begginer_mission2);
                // States 0, 3 and 4 belong to the numeric goal of 10 bingos, so they show its
                // text; states 1 and 2 show the battle text.
                if (SaveData.instance.data.begginer_mission2 == 0 || SaveData.instance.data.begginer_mission2 == 3 || SaveData.instance.data.begginer_mission2 == 4)
                {
                    textLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "ステージでBINGOを10個作る" : "Make 10 bingo on normal stage";
                }
                else
                {
                    textLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "バトルに1回参加しよう" : "Battle mode playing.";
                }
                // Overwrites the Go or Get text set just above with unclamped progress: a bingo
                // count of 7 shows "7/10" and a count of 12 shows "12/10".
                buttonLabel.text = SaveData.instance.data.stage_bingoCount + "/10";
                break;
            case 3:
                MissionConfirmation(SaveData.instance.data.begginer_mission3);
                break;
            case 4:
                MissionConfirmation(SaveData.instance.data.begginer_mission4);
                if (SaveData.instance.data.begginer_mission4 == 0 || SaveData.instance.data.begginer_mission4 == 3 || SaveData.instance.data.begginer_mission4 == 4)
                {
                    textLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "星を15個獲得しよう" : "Let's earn 15 stars";
                }
                else
                {
                    textLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "チャレンジに1回参加しよう" : "Challenge mode playing.";
                }
                break;
            case 5:
                MissionConfirmation(SaveData.instance.data.begginer_mission5);
                if (SaveData.instance.data.begginer_mission5 == 0 || SaveData.instance.data.begginer_mission5 == 3 || SaveData.instance.data.begginer_mission5 == 4)
                {
                    textLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "レベル5になろう" : "Let's be level 5";
                }
                else
                {
                    textLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "パーティーを1回プレイしよう" : "Party mode playing.";
                }
                break;
            case 6:
                MissionConfirmation(SaveData.instance.data.begginer_mission6);
                break;
            case 7:
                MissionConfirmation(SaveData.instance.data.begginer_mission7);
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// Turns a saved state into the row's look. State 0 shows a Go button; 1 and 3 show a Get
    /// button with the frame and collider on; 2 and 4 hide the button and show the filter, frame
    /// and end stamp with the collider off. Other values change nothing, and no case turns the
    /// filter, frame or stamp back off.
    /// </summary>
    private void MissionConfirmation(int num)
    {
        switch (num)
        {
            // Only the button and its label change in this state; the frame and collider keep
            // whatever state they already had.
            case 0:
                buttonobj.SetActive(true);
                buttonLabel.text = MainManager.Japanese(true) ? "移動" : "Go";
                break;
            case 1:
                buttonobj.SetActive(true);
                buttonLabel.text = MainManager.Japanese(true) ? "受け取る" : "Get"; ;
                frameButton.SetActive(true);
                colider.enabled = true;
                break;
            case 2:
                buttonobj.SetActive(false);
                filter.SetActive(true);
                frameButton.SetActive(true);
                endStamp.SetActive(true);
                colider.enabled = false;
                break;
            case 3:
                buttonobj.SetActive(true);
                buttonLabel.text = MainManager.Japanese(true) ? "受け取る" : "Get"; ;
                frameButton.SetActive(true);
                colider.enabled = true;
                break;
            case 4:
                buttonobj.SetActive(false);
                filter.SetActive(true);
                frameButton.SetActive(true);
                endStamp.SetActive(true);
                colider.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Runs the click for this row's mission and writes the returned state back into the matching
    /// save field. BegginerMissionManager's checkMission also calls this to claim a waiting reward
    /// without a touch.
    /// </summary>
    public void OnClick()
    {
        switch (missionID)
        {
            case 1:
                SaveData.instance.data.begginer_mission1 = CheckItemGet(SaveData.instance.data.begginer_mission1);
                break;
            case 2:
                SaveData.instance.data.begginer_mission2 = CheckItemGet(SaveData.instance.data.begginer_mission2);
                break;
            case 3:
                SaveData.instance.data.begginer_mission3 = CheckItemGet(SaveData.instance.data.begginer_mission3);
                break;
            case 4:
                SaveData.instance.data.begginer_mission4 = CheckItemGet(SaveData.instance.data.begginer_mission4);
                break;
            case 5:
                SaveData.instance.data.begginer_mission5 = CheckItemGet(SaveData.instance.data.begginer_mission5);
                break;
            case 6:
                SaveData.instance.data.begginer_mission6 = CheckItemGet(SaveData.instance.data.begginer_mission6);
                break;
            case 7:
                SaveData.instance.data.begginer_mission7 = CheckItemGet(SaveData.instance.data.begginer_mission7);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the mission's next state. State 0 stays 0 after the Go action; 1 becomes 2 and 3
    /// becomes 4 once the reward is granted; 2, 4 and any other value come back unchanged with no
    /// effect.
    /// </summary>
    private int CheckItemGet(int num)
    {
        switch (num)
        {
            case 0:
                // Go: a mission whose second goal is a mode opens it (2 battle, 4 challenge, 5
                // party). The others only close the window onto the map. The state stays 0.
                TouchMessage touhMess = missionID == 2 ? battleOpen : missionID == 4 ? challengeOpen : missionID == 5 ? partyOpen : null;
                missionwindow.Close();
                if (touhMess != null)
                {
                    for (int i = 0; i < touhMess.sendObjects.Count; i++)
                    {
                        if (touhMess.sendObjects[i].sendObject != null)
                        {
                            if (touhMess.sendObjectActivate)
                            {
                                if (!touhMess.sendObjects[i].sendObject.activeSelf) touhMess.sendObjects[i].sendObject.SetActive(true);
                            }
                            try
                            {
                                // Exceptions are swallowed so that one bad receiver does not stop
                                // the others.
                                touhMess.sendObjects[i].sendObject.SendMessage(touhMess.sendObjects[i].methodName, touhMess.sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                return 0;
            case 1:
                // Grants the reward before filling the window: the title is the mission text with
                // line breaks removed, and the body is the "x" count label.
                BuyDiamondWindow.GetItem(incentiveType, 0, incentiveValue, 0, true);
                itemGetwindow.titleLabel.text = textLabel.text.Replace("\n", string.Empty);
                itemGetwindow.textMesh.text = incentiveValueLabel.text;
                missionwindowSprite.spriteName = incentiveTypeSprite.spriteName;
                itemGetwindow.Open();
                // Updates the row's look at once, instead of waiting for Init to run again.
                MissionConfirmation(2);
                return 2;
            // Already claimed, so nothing is granted a second time.
            case 2:
                return 2;
            case 3:
                // Same grant as state 1, but the claimed state becomes 4, so Init keeps showing
                // the numeric goal's text for missions 2, 4 and 5.
                BuyDiamondWindow.GetItem(incentiveType, 0, incentiveValue, 0, true);
                itemGetwindow.titleLabel.text = textLabel.text.Replace("\n", string.Empty);
                itemGetwindow.textMesh.text = incentiveValueLabel.text;
                missionwindowSprite.spriteName = incentiveTypeSprite.spriteName;
                itemGetwindow.Open();
                MissionConfirmation(4);
                return 4;
            case 4:
                return 4;
            default:
                return num;
        }
    }
}
