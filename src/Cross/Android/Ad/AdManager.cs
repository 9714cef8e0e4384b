namespace Cross.Android.Ad
{
	/// <summary>
	/// State shared by the ad controllers.
	/// </summary>
	public static class AdManager
	{
		/// <summary>
		/// True once a controller has loaded an ad that has not been shown yet.
		/// </summary>
		public static bool IsLoaded { get; set; }
	}
}
