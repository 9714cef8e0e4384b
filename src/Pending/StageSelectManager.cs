// Stand-in for src/StageSelectManager.cs (the map's manager) while that file is out of the build; Bingo.csproj drops this file once it is in.
public class StageSelectManager
{
	public static bool ReadyWindowStartOpen;
	public static bool BattleWindowOpen;
}
