using UnityEngine;

/// <summary>
/// A cell's time gauge. The battle's cells hold one and do not use it.
/// </summary>
public class TimeGauge : MonoBehaviour
{
}
