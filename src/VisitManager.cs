/// <summary>
/// Whether the cage on screen is another player's. No screen here starts a visit, so it stays false.
/// </summary>
public static class VisitManager
{
	public static bool VisitMode;
}
