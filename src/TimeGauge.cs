using UnityEngine;

/// <summary>
/// The time gauge of a stage; the cards only hold a reference to it.
/// </summary>
public class TimeGauge : MonoBehaviour
{
}
