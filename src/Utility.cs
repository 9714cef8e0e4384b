using UnityEngine;

/// <summary>
/// Facts about this device that the service calls send.
/// </summary>
public static class Utility
{
	public static string DeviceId { get { return Global.deviceId; } }
	public static string CountryCodeSim { get { return Cross.Android.UserData.CountryCode; } }
	public static int VersionCode { get { return ObveZa.MonoBehaviour.WWW.Json.Post.AppVerCode; } }
	public static string DeviceModel { get { return SystemInfo.deviceModel; } }
	public static bool Japanese { get { return Application.systemLanguage == SystemLanguage.Japanese; } }
}
