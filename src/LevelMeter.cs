using System;
using UnityEngine;

/// <summary>
/// The player's level meter on a result. Only what the battle's result uses is here so far:
/// AddHaveStar adds stars to the meter and then calls callMethod.
/// </summary>
public class LevelMeter : MonoBehaviour
{
	[Serializable]
	public class Callback
	{
		public GameObject target;
		public string methodName;
	}

	public Callback callMethod = new Callback();
	public int haveStar;

	public void AddHaveStar(int num)
	{
		haveStar += num;
		if (callMethod.target != null && !string.IsNullOrEmpty(callMethod.methodName))
		{
			callMethod.target.SendMessage(callMethod.methodName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
