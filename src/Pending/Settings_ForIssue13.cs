// Stand-in until the cage branch (issue 13) brings CatSelectWindow.cs into the build: only what the name window uses; delete this file then.
public class CatSelectWindow : UnityEngine.MonoBehaviour
{
	public static bool CatSelectOpenFlag;
}
