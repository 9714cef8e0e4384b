/// <summary>
/// A cell of the older stage cards. Only the sound switch that the battle reads is here so far.
/// </summary>
public class Block
{
	// Mutes the cells' sounds.
	public static bool muteFlag;
}
