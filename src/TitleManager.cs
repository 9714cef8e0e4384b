/*
 * Start sends this device's id to the beginner mission reward service, and the success callback
 * stores the returned rows in BegginerMissionManager.missionIncentiveList. When GetJson gives
 * null, the list keeps what it held before.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// The title screen: a tap anywhere goes on to the stage map.
/// </summary>
public class TitleManager : MonoBehaviour
{
	void OnClick()
	{
		SceneManager2.instance.Load("StageSelect000");
	}

	[Serializable]
	public class BegginerMissionIncentiveJson
	{
		[Serializable]
		public class BegginerMissionIncentiveDto
		{
			public int mission_id;
			public int item_type;
			public int item_value;
		}

		public List<BegginerMissionIncentiveDto> begginerMissionIncentiveList = new List<BegginerMissionIncentiveDto>();
	}

	// 初心者ミッションの報酬は、マップより先にタイトルで読んでおく
	void Start()
	{
		JsonManager.Create(URL.LoadBegginerMissionIncentive, LoadBegginerMissionIncentiveSuccess, "device_id", Global.deviceId).Start();
	}

	void LoadBegginerMissionIncentiveSuccess(JsonOperation jo)
	{
		BegginerMissionIncentiveJson json = jo.GetJson<BegginerMissionIncentiveJson>();
		if(json != null)
		{
			BegginerMissionManager.missionIncentiveList = json.begginerMissionIncentiveList;
		}
	}
}
