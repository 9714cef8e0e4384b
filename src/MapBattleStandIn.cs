// Stand-in for StageSelectManager.cs and StageMapManager.cs (issue 5) until they compile: only the statics the battle and LevelUpManager set; delete this file then.
public class StageSelectManager
{
	public static bool ReadyWindowStartOpen;
	public static bool BattleWindowOpen;
	public static bool levelUpFlag;
}

public class StageMapManager
{
	public static void SetNextStageMotion()
	{
	}
}
