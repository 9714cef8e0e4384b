public class Block : UnityEngine.MonoBehaviour
{
	// Mutes the cells' sounds.
	public static bool muteFlag;
}
