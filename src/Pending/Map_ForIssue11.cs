// Stand-in until the rewards branch (issue 11) brings LoginBonus.cs into the build: only what the map uses; delete this file then.
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using UnityEngine;

public class LoginBonus : MonoBehaviour
{
	[Serializable]
	public class LoginBonusFlag
	{
		[Serializable]
		public class RivalUser
		{
			public int user_id;
			public string profile;
			public string user_name;
			public int current_stage;
		}
	}

	public const string rivalListKey = "rivalListKey";

	public static T DeserializeRivalList<T>()
	{
		string b64 = PlayerPrefs.GetString(rivalListKey, string.Empty);
		BinaryFormatter frm = new BinaryFormatter();
		MemoryStream ms = new MemoryStream(Convert.FromBase64String(b64));
		return (T)frm.Deserialize(ms);
	}
}
