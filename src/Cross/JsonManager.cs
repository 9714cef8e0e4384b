using System;

namespace Cross
{
	/// <summary>
	/// ObveZa's JsonManager for the Cross services.
	/// </summary>
	public static class JsonManager
	{
		public static JsonOperation Create(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params object[] keyValues)
		{
			return new JsonOperation(url, keyValues, success, failure, @finally);
		}
	}
}
