using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds a map's stage icons in stage order; its scale is the map's zoom.
/// </summary>
public class StageIconManager : MonoBehaviour
{
	public List<StageIcon> stageIconList = new List<StageIcon>();
}
