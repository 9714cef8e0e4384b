namespace Cross
{
	/// <summary>
	/// Ad placements that scenes ask MainManager.PlaySpecialAd for.
	/// </summary>
	public static class AdSetting
	{
		// 画面切り替え時のインタースティシャル
		public const int ScreenSwitchingInterstitical = 1;
	}
}
