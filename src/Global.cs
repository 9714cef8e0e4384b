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
}
