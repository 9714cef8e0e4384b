/*
 * Builds and starts a JSON request to the line sendMessage endpoint, handing back the running
 * operation so callers can track it.
 */
namespace Cross
{
    using System;
    using UnityEngine;
    using LitJson;

    public static class LineService
	{
        public static JsonOperation SendMessage (string deviceId, int type, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally) 
		{
            // The object array alternates field names and values, and the type goes out as a
            // decimal string.
            var operation = JsonManager.Create ("https://game-server.example/line/sendMessage", success, failure, @finally, new object[] { "generate_id", deviceId, "type", type.ToString () });
			operation.Start ();
			return operation;
		}
	}
}
