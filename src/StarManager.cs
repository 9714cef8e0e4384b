using UnityEngine;

/// <summary>
/// The result window's stars. A party battle earns no stars, so no new star is ever shown there.
/// </summary>
public class StarManager : MonoBehaviour
{
	public bool newStarFlag;

	public void StartNewStarTween()
	{
	}
}
