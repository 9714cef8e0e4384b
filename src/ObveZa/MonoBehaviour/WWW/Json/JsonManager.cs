using System;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	/// <summary>
	/// Makes game-server requests. The arguments after the url (and callbacks) alternate key and
	/// value; the operation is sent when its Start is called.
	/// </summary>
	public static class JsonManager
	{
		public static JsonOperation Create(string url, params object[] keyValues)
		{
			return new JsonOperation(url, keyValues, null, null, null);
		}

		public static JsonOperation Create(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally = null, params object[] keyValues)
		{
			return new JsonOperation(url, keyValues, success, failure, @finally);
		}

		// Without it a lone success callback would be taken as the first key.
		public static JsonOperation Create(string url, Action<JsonOperation> success, params object[] keyValues)
		{
			return new JsonOperation(url, keyValues, success, null, null);
		}
	}
}
