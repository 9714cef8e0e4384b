// Stand-in for the CF.User sign-in library: registration and login go to the game server's stand-in at GAME_SERVER_URL (the library is not available here).
using System;
using System.Collections;
using System.Text.Json;
using UnityEngine;

namespace CF.User
{
	public class UserInfo
	{
		public string GenerateId;
	}

	public class UserJson
	{
		public UserInfo user;
		public string serverDateTime;
	}

	public static class UserManager
	{
		const string GenerateIdKey = "CF.User.GenerateId";
		const string Url = "https://cf-user.example/cf/user/";

		static Runner runner;

		/// <summary>
		/// The id the server gave at registration, kept on the device; empty before registration.
		/// </summary>
		public static string GenerateId
		{
			get { return PlayerPrefs.GetString(GenerateIdKey, string.Empty); }
		}

		public static void Register(Action<UserJson> success, Action<string> failure)
		{
			WWWForm form = new WWWForm();
			form.AddField("model", SystemInfo.deviceModel);
			Send("register", form, success, failure);
		}

		public static void Login(Action<UserJson> success, Action<string> failure)
		{
			WWWForm form = new WWWForm();
			form.AddField("generate_id", GenerateId);
			Send("login", form, success, failure);
		}

		static void Send(string path, WWWForm form, Action<UserJson> success, Action<string> failure)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("CF.User.UserManager");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<Runner>();
			}
			runner.StartCoroutine(Request(new WWW(Url + path, form), success, failure));
		}

		static IEnumerator Request(WWW www, Action<UserJson> success, Action<string> failure)
		{
			yield return www;
			string error = www.error;
			UserJson json = null;
			if (string.IsNullOrEmpty(error))
			{
				json = Parse(www.text, out error);
			}
			if (json == null)
			{
				Debug.Log("CF.User " + www.url + " : " + error);
				if (failure != null) failure(error);
				yield break;
			}
			PlayerPrefs.SetString(GenerateIdKey, json.user.GenerateId);
			PlayerPrefs.Save();
			if (success != null) success(json);
		}

		static UserJson Parse(string text, out string error)
		{
			error = null;
			try
			{
				JsonElement root = JsonDocument.Parse(text).RootElement;
				if (!root.GetProperty("result").GetBoolean())
				{
					error = root.GetProperty("error").GetString();
					return null;
				}
				JsonElement user = root.GetProperty("user");
				return new UserJson
				{
					user = new UserInfo { GenerateId = user.GetProperty("GenerateId").GetString() },
					serverDateTime = root.GetProperty("serverDateTime").GetString(),
				};
			}
			catch (Exception e)
			{
				error = e.Message;
				return null;
			}
		}

		class Runner : MonoBehaviour
		{
		}
	}
}
