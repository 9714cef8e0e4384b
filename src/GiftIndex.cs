using System;
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// One row of the gift window. Its button receives the present from the server, which hands each
/// present out once; the row then leaves the list and the present is granted.
/// </summary>
public class GiftIndex : MonoBehaviour
{
	public UILabel textLabel;
	public UILabel insertTimeLabel;
	public UILabel getTimeLabel;
	public UILabel getCountLabel;
	public UISprite icon;
	public GameObject getButton;

	// 受け取ったときのウィンドウ
	public MessageWindow getWindow;

	public int id;
	public int presentType;
	public int elementId;
	public int elementVolume;

	// 受け取り済み（受け取り中も含む）
	public bool getFlag;

	[Serializable]
	public class ReceiveJson
	{
		public bool result;
		public string presentGetTime;
	}

	/// <summary>
	/// A history row: already received, so it has no button.
	/// </summary>
	public void Hide()
	{
		getFlag = true;
		if(getButton != null)
		{
			getButton.SetActive(false);
		}
	}

	void ClickGetButton()
	{
		if(getFlag) return;
		getFlag = true;
		getButton.SetActive(false);
		JsonManager.Create("https://server.example/user/requestPresentItem", GetSuccess, GetFailure, null, "device_id", Global.deviceId, "present_id", id.ToString()).Start();
	}

	void GetSuccess(JsonOperation jo)
	{
		ReceiveJson json = jo.GetJson<ReceiveJson>();
		if(this == null) return;
		// result false: the server no longer holds it (received before), so nothing is granted.
		if(json != null && json.result)
		{
			BuyDiamondWindow.GetItem((BuyDiamondWindow.Category)presentType, elementId, elementVolume);
			getTimeLabel.text = json.presentGetTime;
			if(getWindow != null)
			{
				getWindow.text = "x" + elementVolume;
				getWindow.Open();
			}
		}
		gameObject.SetActive(false);
	}

	void GetFailure(JsonOperation jo)
	{
		if(this == null) return;
		getFlag = false;
		getButton.SetActive(true);
	}
}
