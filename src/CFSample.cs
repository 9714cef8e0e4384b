/*
 * On start, registers a user when no generated id exists; otherwise logs in and prints the
 * returned user id and server time.
 */
using UnityEngine;
using CF.User;

public class CFSample : MonoBehaviour
{
	void Start ()
	{
		if (string.IsNullOrEmpty(UserManager.GenerateId)) {
			UserManager.Register (null, null);
		} else {
			UserManager.Login (delegate(UserJson json) {
				Debug.Log (json.user.GenerateId);
				Debug.Log (json.serverDateTime);
				System.DateTime serverTime = System.DateTime.Parse (json.serverDateTime);
				Debug.Log ("aaaaa" + serverTime.ToString ());
			}, null);
		}
	}
}
