// Stand-in until the map (issue 5) brings StageSelectManager.cs and StageMapManager.cs into the build: delete this file then.
using UnityEngine;

public class StageSelectManager : MonoBehaviour
{
	public static bool ReadyWindowStartOpen;
	public static bool levelUpFlag;
}

public class StageMapManager : MonoBehaviour
{
	public static void SetNextStageMotion()
	{
	}
}
