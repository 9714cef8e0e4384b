using UnityEngine;

/// <summary>
/// One dog of the cage. Only the image naming is here so far; the cage's own members come with
/// the cage screen.
/// </summary>
public class CatManager : MonoBehaviour
{
	public enum FlipType
	{
		Default,
	}

	/// <summary>
	/// The sprite of dog catNo in its own atlas, for example "dog_3_1" for dog 3.
	/// </summary>
	public static string GetImageName(int catNo, FlipType flipType)
	{
		return "dog_" + catNo + "_1";
	}
}
