/*
 * Wraps server endpoints. Each method joins Global.BASE_URI and a path, passes flat name/value
 * string pairs to JsonManager.Create, starts the operation at once and returns it. Results reach
 * callers through the success, failure and finally callbacks when a method takes them;
 * InsertFacebook takes none. Every value is sent as a string.
 */
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;

public static class Service
{
    /// <summary>
    /// Sends the full user status to user/updateUserStatus. The user_stateNN keys follow the
    /// numbered comments below, and user_state06 is not sent. user_state09 and the begginer_mission
    /// keys are read from SaveData instead of parameters, so SaveData.instance must be loaded
    /// first.
    /// </summary>
    public static JsonOperation UpdateUserStatus(
        Action<JsonOperation> success,
        Action<JsonOperation> failure,
        Action<JsonOperation> @finally,
        //※追加：アプリバージョン
        string appVer,
        //deviceID
        string deviceId,
        //国コード
        string country,
        //ユーザ名
        string userName,
        //userState01 : 現在のステージ情報
        int stage,
        //userState02 : プレイ時間
        double playTime,
        //userState03 : イベントユーザーランク
        int eventstar,
        //userState04 : 総ユーザーランク
        int star,
        //userState05 : 現在のレベル
        int level,
        //userState07 : 現在のタップ
        int tapPoints,
        //userState08 : 最後に遊んでたイベントID
        int eventId,
        //ダイヤモンド所持数
        int diamondNum,
		//コイン所持数
		int coinNum,
        //実績の達成状況 : user_achieve
        string userAchieve,
        //イベント種類ごとの実績の達成状況 : user_event
        string userEvent,
		//裏・最終 : user_difficult
		string userDifficult,
        //道具使用数 : user_items
        string userItems,
        //プッシュフラグ
        bool notificationFlag,
		//意思表明
		string comment,
		//選択中のネコ
		int catId,
		//選択中のベット
		int bedId)
	{
		// The list alternates key, value, key, value; each pair of Add calls must stay together
		// because the array is passed to JsonManager.Create in this order.
		List<string> parameters = new List<string>();
		
		parameters.Add("app_ver");
		parameters.Add(appVer);
		
		parameters.Add("device_id");
		parameters.Add(deviceId);

		parameters.Add("country_code");
		parameters.Add(country);

		// Optional keys: user_name is sent only when non-empty, user_state08 only for an event id
		// above 0, and icon_id and user_level only for ids above 0.
		if (!string.IsNullOrEmpty(userName))
		{
			parameters.Add("user_name");
			parameters.Add(userName);
		}

		parameters.Add("user_state01");
		parameters.Add(stage.ToString());
		parameters.Add("user_state02");
		// Play time is truncated, not rounded: 123.9 is sent as "123".
		parameters.Add(((int)playTime).ToString());
		parameters.Add("user_state03");
		parameters.Add(eventstar.ToString());
		parameters.Add("user_state04");
		parameters.Add(star.ToString());
		parameters.Add("user_state05");
		parameters.Add(level.ToString());
		parameters.Add("user_state07");
		parameters.Add(tapPoints.ToString());
		if (eventId > 0)
		{
			parameters.Add("user_state08");
			parameters.Add(eventId.ToString());
		}

		//チュート完了フラグ
		parameters.Add("user_state09");
		parameters.Add(SaveData.instance.data.tutorialSkip.ToString());

		parameters.Add("user_state10");
		parameters.Add(diamondNum.ToString());

		parameters.Add("user_state11");
		parameters.Add(coinNum.ToString());

		parameters.Add("user_achieve");
		parameters.Add(userAchieve);
		parameters.Add("user_event");
		parameters.Add(userEvent);
		parameters.Add("user_difficult");
		parameters.Add(userDifficult);
		parameters.Add("user_items");
		parameters.Add(userItems);
		
		parameters.Add("push_flag");
		// push_flag is sent as "1" or "0", not as the text of a bool.
		parameters.Add(notificationFlag ? "1" : "0");

		parameters.Add("comment");
		parameters.Add(comment);

		parameters.Add("model");
		parameters.Add(SystemInfo.deviceModel);

		if(catId > 0)
		{
			parameters.Add("icon_id");
			parameters.Add(catId.ToString());
		}

		if(bedId > 0)
		{
			// bedId is sent under the key user_level.
			parameters.Add("user_level");
			parameters.Add(bedId.ToString());
		}

		parameters.Add("begginer_mission_1");
		parameters.Add(SaveData.instance.data.begginer_mission1.ToString());
		parameters.Add("begginer_mission_2");
		parameters.Add(SaveData.instance.data.begginer_mission2.ToString());
		parameters.Add("begginer_mission_3");
		parameters.Add(SaveData.instance.data.begginer_mission3.ToString());
		parameters.Add("begginer_mission_4");
		parameters.Add(SaveData.instance.data.begginer_mission4.ToString());
		parameters.Add("begginer_mission_5");
		parameters.Add(SaveData.instance.data.begginer_mission5.ToString());
		parameters.Add("begginer_mission_6");
		parameters.Add(SaveData.instance.data.begginer_mission6.ToString());
		parameters.Add("begginer_mission_7");
		parameters.Add(SaveData.instance.data.begginer_mission7.ToString());
		
		// The request starts before the method returns; the returned operation is for the caller
		// to track.
		var op = JsonManager.Create(Global.BASE_URI + "user/updateUserStatus", success, failure, @finally, parameters.ToArray());
		op.Start();
		return op;
	}

	/// <summary>
	/// Posts to the same user/updateUserStatus path with only device_id and delete_flg set to "0".
	/// </summary>
	public static JsonOperation UpdateUserStatusDeleteFlg(
		Action<JsonOperation> success,
		Action<JsonOperation> failure,
		Action<JsonOperation> @finally,
		//deviceID
		string deviceId)
	{
		var op = JsonManager.Create(Global.BASE_URI + "user/updateUserStatus", success, failure, @finally, 
		                            "device_id", deviceId,
		                            "delete_flg", "0");
		op.Start();
		return op;
	}
	
	/// <summary>
	/// Posts only device_id to user/loadUserStatusJewel12d; the response is handled in the
	/// callbacks.
	/// </summary>
	public static JsonOperation LoadUserStatusJewel12(
		Action<JsonOperation> success,
		Action<JsonOperation> failure,
		Action<JsonOperation> @finally,
		//deviceID
		string deviceId)
	{
		var op = JsonManager.Create(Global.BASE_URI + "user/loadUserStatusJewel12d", success, failure, @finally, "device_id", deviceId);
		op.Start();
		return op;
	}

	/// <summary>
	/// Sends five ints and five strings under int01–int05 and string01–string05. With no callbacks,
	/// the caller sees the outcome only through the returned operation.
	/// </summary>
	public static JsonOperation InsertFacebook
	(
		string facebookId,
		string requestId,
		int int01,
		int int02,
		int int03,
		int int04,
		int int05,
		string string01,
		string string02,
		string string03,
		string string04,
		string string05
	)
	{
		var op = JsonManager.Create(Global.BASE_URI + "facebook/insertFacebook",
		                            "facebook_id", facebookId,
		                            "request_id", requestId,
		                            "int01", int01.ToString(),
		                            "int02", int02.ToString(),
		                            "int03", int03.ToString(),
		                            "int04", int04.ToString(),
		                            "int05", int05.ToString(),
		                            "string01", string01,
		                            "string02", string02,
		                            "string03", string03,
		                            "string04", string04,
		                            "string05", string05);
		op.Start();
		return op;
	}

	/// <summary>
	/// Asks for a device's change code, sending device_id alone.
	/// </summary>
	public static JsonOperation DeviceLoadChangeCode
	(
		Action<JsonOperation> success,
		Action<JsonOperation> failure,
		Action<JsonOperation> @finally,
		string deviceId
	)
	{
		var op = JsonManager.Create(
			Global.BASE_URI + "device/loadChangeCode", success, failure, @finally,
			"device_id", deviceId);
		op.Start ();
		return op;
	}

	/// <summary>
	/// 引き継ぎを実行する
	/// </summary>
	/// <param name="deviceId">Device identifier.</param>
	/// <param name="invitationCode">Invitation code.</param>
	/// <param name="changeCode">Change code.</param>
	public static JsonOperation DeviceExecuteDeviceChange
		(
			Action<JsonOperation> success,
			Action<JsonOperation> failure,
			Action<JsonOperation> @finally,
			string deviceId,
			string invitationCode,
			string changeCode
		)
	{
		// Sends the device id with both codes in one request; the outcome reaches the caller
		// through the callbacks.
		var op = JsonManager.Create(
			Global.BASE_URI + "device/executeDeviceChange",
			success, failure, @finally,
			"device_id", deviceId,
			"invitation_code", invitationCode,
			"change_code", changeCode);
		op.Start ();
		return op;
	}
}
