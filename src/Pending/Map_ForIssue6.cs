// Stand-in until the stage branch (issue 6) brings NewStageModeManager.cs into the build: only what the map uses; delete this file then.
public class NewStageModeManager : UnityEngine.MonoBehaviour
{
	public static bool DoubleSheat = false;
	public static int firstRivalFlag;
	public static int nextRivalstage;
	public static bool dailyMission = false;
	public static int dailyMissionStageNo = 0;
	public static int stageVIPFlag;
}
