using UnityEngine;

/// <summary>
/// The gauge of the time left for the ball on show.
/// </summary>
public class TimeGauge : MonoBehaviour {

	public UISprite gauge;
}
