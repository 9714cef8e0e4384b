using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stars a round has newly earned on the result. Only what the battle's result uses is here so
/// far: a battle earns no stars, so newStarFlag stays false there.
/// </summary>
public class StarManager : MonoBehaviour
{
	public bool newStarFlag;

	// Told when the new-star animation has finished.
	public List<CallMethod> tweenFinishMethodList = new List<CallMethod>();

	public void StartNewStarTween()
	{
		newStarFlag = false;
		for (int i = 0; i < tweenFinishMethodList.Count; i++)
		{
			tweenFinishMethodList[i].Send();
		}
	}
}
