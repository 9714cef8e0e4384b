using UnityEngine;

/// <summary>
/// One message to send when something finishes, set up in a list by the scene: the object, the
/// method name and an optional string parameter.
/// </summary>
[System.Serializable]
public class CallMethod
{
	// 通知するゲームオブジェクト
	public GameObject sendObject;

	// 呼び出すメソッド名
	public string methodName;

	// メソッドに渡す文字列
	public string stringParam;

	/// <summary>
	/// 通知する
	/// </summary>
	public void Send()
	{
		if(this.sendObject == null || string.IsNullOrEmpty(this.methodName))
			return;

		if(string.IsNullOrEmpty(this.stringParam))
		{
			this.sendObject.SendMessage(this.methodName, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			this.sendObject.SendMessage(this.methodName, this.stringParam, SendMessageOptions.DontRequireReceiver);
		}
	}
}
