namespace ObveZa.Enums
{
	/// <summary>
	/// The moments for which a scene may give an information dialog (MainManager.informationDialogList).
	/// </summary>
	public static class DialogNumber
	{
		public const int MINIGAME_COMPLETION = 4;
	}
}
