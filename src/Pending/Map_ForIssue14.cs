// Stand-in until the profile and help branch (issue 14) brings HelpManager.cs, NameInputWindow.cs, AndroidBackButtonCustom.cs and RankingManager into the build: only what the map uses; delete this file then.
using UnityEngine;

public class HelpManager : MonoBehaviour
{
	public string HelpFlagKey = "HelpFlagKey";

	public bool HelpFlag
	{
		get { return PlayerPrefs.GetInt(HelpFlagKey, 0) == 1; }
	}
}

public class NameInputWindow : MonoBehaviour
{
	public static bool AlreadyNameInputFlag
	{
		get
		{
			if(SaveData.instance != null && SaveData.instance.data != null && (!string.IsNullOrEmpty(SaveData.instance.data.userName)) && PlayerPrefs.GetInt(AlreadyNameInputFlag_SaveKey, 0) == 0)
			{
				PlayerPrefs.SetInt(AlreadyNameInputFlag_SaveKey, 1);
			}
			return PlayerPrefs.GetInt(AlreadyNameInputFlag_SaveKey, 0) == 1;
		}
	}
	private const string AlreadyNameInputFlag_SaveKey = "AlreadyNameInputFlag";
}

public class AndroidBackButtonCustom : UnityEngine.MonoBehaviour
{
	public static bool WeeklyEventRankingFlag = false;
	public static bool EventRankingFlag = false;
}
