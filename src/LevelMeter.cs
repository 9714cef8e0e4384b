using UnityEngine;

/// <summary>
/// The level meter of the result window: the stars held toward the next level, and the call made
/// when its animation ends.
/// </summary>
public class LevelMeter : MonoBehaviour
{
	public LevelMeterCall callMethod = new LevelMeterCall();
	public int haveStar;

	public void AddHaveStar(int star)
	{
		haveStar += star;
		callMethod.Send();
	}

	[System.Serializable]
	public class LevelMeterCall
	{
		public GameObject target;
		public string methodName;

		public void Send()
		{
			if (target != null && !string.IsNullOrEmpty(methodName))
			{
				target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
