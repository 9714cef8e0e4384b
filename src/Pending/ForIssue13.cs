// Stand-in until the cage branch (issue 13) brings in CatSelectWindow: delete this file then.
using UnityEngine;

public class CatSelectWindow : MonoBehaviour
{
	public static bool CatSelectOpenFlag;
}
