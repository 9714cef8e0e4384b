/*
 * Stores and reads one device id as row id 1 of tbl_device_id through the assigned
 * SimpleSQLManager, keeping the first instance alive across scene loads. Each method returns
 * early, or returns an empty string, when no manager is assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleSQL;

public class ORMAccessDeviceId : MonoBehaviour
{
	public SimpleSQLManager dbManager;
	private static bool objCreated = false;

	void Awake()
	{
		// The first Awake marks the static flag and persists; later copies destroy themselves.
		if(objCreated == false)
		{
			DontDestroyOnLoad(gameObject);
			objCreated = true;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void InsertDeviceId(string deviceId)
	{
		if(dbManager == null)
		{
			return;
		}

		string query =  "insert into tbl_device_id (id, device_id) values (1, ?);";
		dbManager.Execute(query, deviceId);
	}

	public void UpdateDeviceId(string deviceId)
	{
		if(dbManager == null)
		{
			return;
		}

		string query = " Update tbl_device_id set device_id = ? where id = 1;";
		dbManager.Execute(query, deviceId);
	}

	public string GetDeviceId()
	{
		if(dbManager == null)
		{
			return string.Empty;
		}

		string query = " SELECT * FROM tbl_device_id where id = 1;";
		List<tbl_device_id> list = dbManager.Query<tbl_device_id>(query);
		// An empty result, with no row 1 yet, falls through to string.Empty.
		if(list.Count >= 1)
		{
			return list[0].device_id;
		}

		return string.Empty;
	}
}
