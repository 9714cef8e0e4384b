// Stand-in until the cage branch (issue 13) brings in CageManager, VisitManager and CatSelectWindow: only what the map uses; delete this file then.
using UnityEngine;

public class CageManager : MonoBehaviour
{
	// ケージにいるわんこの数
	public static int catNum;

	// ケージのチュートリアル中
	public static bool CatTutorialFlag;
}

public class VisitManager : MonoBehaviour
{
	// 他人の家を訪問中
	public static bool VisitMode;
}

public class CatSelectWindow : MonoBehaviour
{
	public static bool CatSelectOpenFlag;
}
