using System.Globalization;

namespace Cross.Android
{
	/// <summary>
	/// What the device tells about its user.
	/// </summary>
	public static class UserData
	{
		/// <summary>
		/// The device's country as two capital letters ("JP"); "US" when the system names none.
		/// </summary>
		public static string CountryCode
		{
			get
			{
				try
				{
					string code = RegionInfo.CurrentRegion.TwoLetterISORegionName;
					if (code.Length == 2 && code != "IV")
					{
						return code.ToUpperInvariant();
					}
				}
				catch (System.ArgumentException)
				{
				}
				return "US";
			}
		}
	}
}
