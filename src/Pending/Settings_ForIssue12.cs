// Stand-in until the rewarded-video branch (issue 12) brings UnityAdsButton.cs into the build: only what the back key uses; delete this file then.
public class UnityAdsButton : UnityEngine.MonoBehaviour
{
	public static bool AnimationFlag;
}
