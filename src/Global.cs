using UnityEngine;

/// <summary>
/// Process-wide statics, shared by every scene that reads them.
/// </summary>
public class Global : MonoBehaviour
{
  public static MonoBehaviour mono;
  public static SceneManager scene;
  public static string deviceId;
  public static string country;
  // The game server's base address; paths are appended to it ("user/updateUserStatus").
  public const string BASE_URI = ObveZa.MonoBehaviour.WWW.Json.URL.Main + "/";
}
