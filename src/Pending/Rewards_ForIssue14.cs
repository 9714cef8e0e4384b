// Stand-in until the stage or sharing branch (issue 6 or 14) brings NormalTweetButton.cs into the build: only what the roulette uses; delete this file then.
public class NormalTweetButton : UnityEngine.MonoBehaviour
{
	public string text;
}
