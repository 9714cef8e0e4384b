using System;

namespace Cross
{
	/// <summary>
	/// The ObveZa operation under the name the Cross services use; callbacks receive it as this type.
	/// </summary>
	public class JsonOperation : ObveZa.MonoBehaviour.WWW.Json.JsonOperation
	{
		public JsonOperation(string url, object[] keyValues, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
			: base(url, keyValues, Pass(success), Pass(failure), Pass(@finally))
		{
		}

		private static Action<ObveZa.MonoBehaviour.WWW.Json.JsonOperation> Pass(Action<JsonOperation> action)
		{
			if(action == null) return null;
			return jo => action((JsonOperation)jo);
		}
	}
}
