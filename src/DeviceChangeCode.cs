/*
 * Issues and redeems account takeover codes through two server flows that share this component's
 * labels and windows. Fetching a code first saves the user status, then asks Service for a code;
 * when the reply holds both the code and its expiration, they are shown with the stored registered
 * id in the code window. Redeeming sends the device id plus the two typed codes and, on success,
 * forces a data reload. The load and execute flags block a second tap until the running request
 * calls back.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class DeviceChangeCode : MonoBehaviour
{
  public UIInput uiInputChangeCode;
  public UIInput uiInputInvitationCode;

  public MessageWindow changeWindow;
  public MessageWindow codeWindow;
  public MessageWindow errorWindow;

  public UILabel changeCodeLabel;
  public UILabel invitationCodeLabel;
  public UILabel expirationDateLabel;
  public UILabel errorLabel;

  public List<UILabel> changeDesLabelList;
  public List<UILabel> invitaionDesLabelList;

  public UILabel exampleChangeLabel;
  public UILabel exampleInvitationLabel;

  public UILabel expirationDateDesLabel;

  private bool load;
  private bool execute;

  /// <summary>
  /// Sets every description label to Japanese or English text according to MainManager's language
  /// setting; the two example labels show sample codes in the matching language.
  /// </summary>
  void Start ()
  {

    expirationDateDesLabel.text = MainManager.instance.GetLanguageIsJapanese () ? "有効期限" : "Expiration date";

    for(int i = 0, max = changeDesLabelList.Count ; i < max; ++i)
    {
      changeDesLabelList[i].text = MainManager.instance.GetLanguageIsJapanese () ? "引き継ぎコード" : "Takeover code";
    }

    for(int i = 0, max = invitaionDesLabelList.Count ; i < max; ++i)
    {
      invitaionDesLabelList[i].text = MainManager.instance.GetLanguageIsJapanese () ? "招待コード" : "Invitation Code";
    }

    exampleChangeLabel.text = MainManager.instance.GetLanguageIsJapanese () ? "例：123456789" : "e.g.：123456789";
    exampleInvitationLabel.text = MainManager.instance.GetLanguageIsJapanese () ? "例：987654321" : "e.g.：987654321";
  }

  private void OpenChangeWindow()
  {
    changeWindow.Open ();
  }

  private void OpenCodeWindow()
  {
    codeWindow.Open ();
  }
    
  public void DeviceLoadChangeCode()
  {
    // Returns at once while a fetch is running. The flag is cleared by whichever callback ends the
    // chain, so a save failure, a fetch failure or a fetch success each let the player tap again.
    if (load) {
      return;
    }

    load = true;
    MainManager.instance.SaveUserStatus (SaveUserStatusSuccess, SaveUserStatusFailure);
  }

  private void SaveUserStatusSuccess(JsonOperation jo)
  {
    MainManager.instance.SaveUserStatusFinish(jo);
    // Runs only after the save succeeds, so the code is requested against freshly saved status.
    Service.DeviceLoadChangeCode (DeviceLoadChangeCodeSuccess, DeviceLoadChangeCodeFailure, null, Global.deviceId);
  }

  /// <summary>
  /// The load flag is cleared here, so after a failed save the player can tap again.
  /// </summary>
  private void SaveUserStatusFailure(JsonOperation jo) {

    MainManager.instance.SaveUserStatusFailure(jo);
    Debug.Log ("セーブ失敗");
    load = false;
  }

  private void DeviceLoadChangeCodeSuccess (JsonOperation jo)
  {
    ChangeCode code = jo.GetJson<ChangeCode> ();

    // Both strings must be non-empty; a reply with a code but no expiration is handled exactly
    // like a request failure.
    if (code != null && !string.IsNullOrEmpty (code.newDeviceChangeCode) && !string.IsNullOrEmpty (code.expirationDatetime)) {
      Debug.Log ("引き継ぎコード取得成功 = ");
      Debug.Log ("有効期限 = " + code.expirationDatetime);

      changeCodeLabel.text = code.newDeviceChangeCode;
      invitationCodeLabel.text = SaveData.instance.data.resisteredId;
      expirationDateLabel.text = code.expirationDatetime;

      codeWindow.Open ();

    } else {
      // Reuses the failure path, so the player sees the same error text; that path clears load
      // too, and the later assignment repeats it.
      DeviceLoadChangeCodeFailure (jo);
    }

    load = false;
  }

  private void DeviceLoadChangeCodeFailure (JsonOperation jo)
  {
    Debug.Log ("引き継ぎコード取得失敗");

    errorLabel.text = MainManager.instance.GetLanguageIsJapanese () ? "引き継ぎコード取得に失敗しました。" : "Code acquisition failure.";
    errorWindow.Open();

    load = false;
  }

  public void DeviceExecuteDeviceChange()
  {
    if (execute) {
      return;
    }

    // Empty or unassigned inputs end the call without setting execute, so no request goes out and
    // nothing is shown.
    if (uiInputInvitationCode == null || string.IsNullOrEmpty (uiInputInvitationCode.text) ||
      uiInputChangeCode ==  null || string.IsNullOrEmpty (uiInputChangeCode.text)) {
      return;
    }

    execute = true;

    Service.DeviceExecuteDeviceChange (DeviceExecuteDeviceChangeSuccess, DeviceExecuteDeviceChangeFailure, null, Global.deviceId, uiInputInvitationCode.text, uiInputChangeCode.text);
  }

  private void DeviceExecuteDeviceChangeSuccess(JsonOperation jo)
  {
    IsComplete b = jo.GetJson<IsComplete> ();

    // Success needs isComplete set and errorCode zero or below; for example, isComplete true with
    // errorCode 3 goes to the error branch.
    if (b != null && b.isComplete && b.errorCode <= 0) {

      Debug.Log ("き引継ぎ成功");
      MainManager.instance.LoadDataForcing ();

    } else {
      Debug.Log ("引き継ぎ失敗");

      // A null reply is treated as code 0 and so falls to the invalid-code message; only code 2
      // gets the expired message.
      switch (b != null ? b.errorCode : 0) {
        case 2:
          errorLabel.text = MainManager.instance.GetLanguageIsJapanese () ? "期限の過ぎたコードです。" : "The code expired.";
          break;
        default:
          errorLabel.text = MainManager.instance.GetLanguageIsJapanese () ? "無効なコードです。" : "Invalid code.";
          break;
      }

      errorWindow.Open();
    }

    execute = false;
  }

  /// <summary>
  /// Only logs and clears the flag; no error window is opened for a transport failure.
  /// </summary>
  private void DeviceExecuteDeviceChangeFailure(JsonOperation jo)
  {
    Debug.Log ("引き継ぎ失敗");
    execute = false;
  }

  public class ChangeCode
  {
    public string newDeviceChangeCode;
    public string expirationDatetime;
    public bool eof;
  }

  public class IsComplete
  {
    public bool isComplete;
    public int errorCode;
    public bool eof;
  }
}
