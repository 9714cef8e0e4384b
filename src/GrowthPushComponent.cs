/*
 * Sets up GrowthPush once per process: the static awake flag lets only the first component's Awake
 * initialize, record a Launch event, set device tags and clear the badge. Each instance then calls
 * ChangeNotificationFlag once, on its first LateUpdate.
 */
using UnityEngine;
using System;

public class GrowthPushComponent : MonoBehaviour
{
  private static bool awake = true;

  [SerializeField] private int applicationId;
  [SerializeField] private bool debug;
  [SerializeField] private string secret = string.Empty;
  [SerializeField] private string senderId = string.Empty;

  private bool lateUpdate = true;

  private void Awake ()
  {
    if (awake) {
      awake = false;
      // debug chooses the Development environment and is also passed as the library's own debug
      // switch.
      GrowthPush.Initialize (this.applicationId, this.secret,
        this.debug ? GrowthPush.Environment.Development : GrowthPush.Environment.Production, this.debug, this.senderId);
      GrowthPush.TrackEvent("Launch");
      GrowthPush.SetDeviceTags();
      GrowthPush.ClearBadge();
    }
  }
  private void LateUpdate ()
  {
    if (lateUpdate) {
      this.lateUpdate = false;
      ChangeNotificationFlag ();
    }
  }

  public static void ChangeNotificationFlag()
  {
    if (SaveData.instance == null) {
      return;
    }
  }
}
