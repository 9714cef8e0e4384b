/*
 * A share button that hides itself unless the language is Japanese, shows an error when the
 * messaging app is missing and otherwise hands the click to the base class. LineResult reports the
 * send with this button's type, and the count in the reply decides whether a reward is given.
 */
using UnityEngine;
using Cross;
using Cross.Android;

public class LineSendMessageButtonCustom : LineSendMessageButton {

  [SerializeField] private int limit;
  [SerializeField] private int type;
  public UILabel buttonLabel;

  public MessageWindow errorWindow;
  public UILabel errorLabel;

  void Start()
  {
    // The Application.isPlaying guards keep each method from acting outside play mode.
    if (!Application.isPlaying) {
      return;
    }

    if (!MainManager.instance.GetLanguageIsJapanese ())  {
      this.gameObject.SetActive (false);
    }
  }
    
  void Update()
  {
    if (!Application.isPlaying) {
      return;
    }

    buttonLabel.text = MainManager.instance.GetLanguageIsJapanese () ? "トーク" : "Talk";
  }

  private void OnClick () {

    if (!Application.isPlaying) {
      return;
    }

    if (!LineManager.IsExistApplication) {
      errorLabel.text = MainManager.instance.GetLanguageIsJapanese () ? "インストールしてないよ！" : "Not installed!";
      // Sets openFlag rather than calling Open, and skips the base click.
      errorWindow.openFlag = true;
      return;
    }

    base.OnClick ();
  }
    
  private void LineResult(string result)
  {
    Cross.LineService.SendMessage (Global.deviceId, type, LineSuccess, null, null);
  }
    
  private void LineSuccess(Cross.JsonOperation jo)
  {
    if (jo == null) {
      return;
    }

    Cross.UtilityJsonObject json = jo.GetJson<Cross.UtilityJsonObject> ();
    if (json == null) {
      return;
    }

    // A reward needs a count from 1 to limit; with limit 3, counts 1 to 3 give the reward and 0 or
    // 4 do not.
    if (json.count <= limit && json.count >= 1) {
      PresentIncentive ();
    }
  }

  private void PresentIncentive()
  {
    // Only type 0 has a reward: one chance point, saved at once.
    int setting = this.type;
    switch (setting) {
      case 0:
        SaveData.instance.data.chancePoint++;
        SaveData.instance.Save ();
        break;
      default:
        break;
    }
  }
}
