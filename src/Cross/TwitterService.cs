using System;

namespace Cross {
    public static class TwitterService {
        public static JsonOperation Tweet(string deviceId, int type, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally) {
            // Pairs alternate key then value, sending the device id as generate_id and the type as
            // its decimal string.
            var operation = JsonManager.Create("https://bingo.game-server.example/twitter/tweet", success, failure, @finally,
                "generate_id", deviceId,
                "type", type.ToString());
            // Started before returning, so callers receive an operation already in flight.
            operation.Start();

            return operation;
        }
    }
}
