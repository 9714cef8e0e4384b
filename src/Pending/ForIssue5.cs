// Stand-in until the map branch (issue 5) brings StageSelectManager.cs and StageMapManager.cs into the build: delete this file then.
using UnityEngine;

public class StageSelectManager : MonoBehaviour
{
	public static bool ReadyWindowStartOpen;
	public static bool StageEndSaleFlag;
	public static bool StageClearSaleFlag;
	public static bool levelUpFlag;
}

public class StageMapManager : MonoBehaviour
{
	public static bool autoNextStageOpen = false;

	public class StageMap
	{
		public int stageMax = 50;
	}

	public static StageMap CurrentStageMap = new StageMap();

	public static void SetNextStageMotion()
	{
		autoNextStageOpen = true;
	}
}
