/*
 * Each tap walks sendObjects in list order, skipping entries with no target and, when
 * sendObjectActivate is set, activating an inactive target first. It sends that target its method
 * name with its string parameter, and only after every message has gone does it load
 * nextSceneName.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A button's tap: sends each listed message, then loads nextSceneName if one is set.
/// </summary>
public class TouchMessage : MonoBehaviour
{
	// 送信先を送信前にアクティブにするか
	public bool sendObjectActivate;

	// 送信先リスト
	public List<SendObject> sendObjects = new List<SendObject>();

	// タップで移動するシーン名
	public string nextSceneName;

	private void OnClick()
	{
		for(int i = 0; i < this.sendObjects.Count; ++i)
		{
			if(this.sendObjects[i].sendObject == null)
			{
				continue;
			}

			// Activating first matters because Unity does not deliver SendMessage to inactive
			// objects.
			if(this.sendObjectActivate && !this.sendObjects[i].sendObject.activeSelf)
			{
				this.sendObjects[i].sendObject.SetActive(true);
			}

			// A target without that method is passed over without an error.
			this.sendObjects[i].sendObject.SendMessage(this.sendObjects[i].methodName
			                                           , this.sendObjects[i].stringParam
			                                           , SendMessageOptions.DontRequireReceiver);
		}

		if(!string.IsNullOrEmpty(this.nextSceneName))
		{
			SceneManager2.instance.Load(this.nextSceneName);
		}
	}

	[System.Serializable]
	public class SendObject
	{
		// 送信先
		public GameObject sendObject;

		// メソッド名
		public string methodName;

		// 文字列パラメータ
		public string stringParam;
	}
}
