// Stand-in for src/StageMapManager.cs (the map's stage icons) while that file is out of the build; Bingo.csproj drops this file once it is in.
public class StageMapManager
{
	public static void SetNextStageMotion() { }
}
