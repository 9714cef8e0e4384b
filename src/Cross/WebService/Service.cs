/*
 * Wraps each endpoint of the game web service in static methods that build a request with
 * JsonManager.Create, start it at once and hand the running JsonOperation back to the caller. Most
 * endpoints come in up to three overloads: one taking an Action<User> that reads the reply, one
 * that fills the device id and other values from Utility, and one taking every value explicitly,
 * which is the only one that builds the request. Each request is given as a URL, then the success,
 * failure and finally callbacks, then alternating key and value arguments. The static User
 * property is the state these methods share: the Action<User> overloads replace it with a copy of
 * each user object the server returns.
 */
using System;

namespace Cross.WebService
{
    /// <summary>
    /// Holds no instance state; every member is static, so the User snapshot below is shared by all
    /// callers and is replaced by whichever Action&lt;User&gt; callback completes last.
    /// </summary>
    public class Service
    {
        /// <summary>
        /// 接続されたユーザー情報
        /// </summary>
        public static User User { get; private set; }

        /// <summary>
        /// Outcome of a stage play that AddStageHistoryPlay sends as its integer value. The members
        /// take the implicit values 0 through 3 in declaration order, so reordering them or
        /// inserting one in the middle changes the number the server receives for an existing
        /// outcome.
        /// </summary>
        public enum StageResultType
        {
            /// <summary>
            /// Sent as "0" when cast to int.
            /// </summary>
            None,
            /// <summary>
            /// Sent as "1".
            /// </summary>
            Success,
            /// <summary>
            /// Sent as "2".
            /// </summary>
            Failure,
            /// <summary>
            /// Sent as "3"; a member added after this one would be sent as "4".
            /// </summary>
            Interruption,
        }

        #region register

        /// <summary>
        /// ユーザー情報を登録する。
        /// </summary>
        public static JsonOperation UserRegister(Action<User> result)
        {
            // Passed below in the finally slot with no success or failure handler, so this single
            // delegate has to cope with every outcome it is given. A null operation, or a reply
            // that does not read as a User, leaves the stored User as it was and hands null to
            // result.
            Action<JsonOperation> callback = delegate(JsonOperation jo)
            {
                // Stays null unless the reply yields a User, so that null is what result receives
                // on any unreadable outcome.
                User tmp = null;
                if (jo != null)
                {
                    // GetJson<User> reads the reply as a User; only a null return is guarded
                    // against here, and what it yields for an empty or malformed body is decided
                    // inside JsonOperation.
                    tmp = jo.GetJson<User>();
                    if (tmp != null)
                    {
                        // Stores a new User built from the four parsed fields deviceId,
                        // countryCode, userName and resisteredId rather than the parsed object
                        // itself, so result receives tmp while Service.User holds a separate
                        // instance.
                        User = new User(tmp.deviceId, tmp.countryCode, tmp.userName, tmp.resisteredId);
                    }
                }
                // Runs after User has been assigned, so a handler that reads Service.User inside
                // result already sees the new value; a null result simply skips the notification.
                if (result != null) {
                    result(tmp);
                }
            };
            // Success and failure are both null, so the reply reaches the callback only through
            // the finally position.
            return UserRegister(null, null, callback);
        }

        /// <summary>
        /// ユーザー情報を登録する。
        /// </summary>
        public static JsonOperation UserRegister(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Takes the device id, SIM country code, version code and model from Utility and
            // registers with an empty user name; UpdateUserName is the call in this class that
            // later sends a name for the same device id.
            return UserRegister(Utility.DeviceId, Utility.CountryCodeSim, string.Empty, Utility.VersionCode, Utility.DeviceModel, success, failure, @finally);
        }

        /// <summary>
        /// ユーザー情報を登録する。
        /// </summary>
        /// <param name="deviceId">デバイスID</param>
        /// <param name="countryCode">国コード</param>
        /// <param name="userName">ユーザー名</param>
        /// <param name="appVer">アプリバージョンコード</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UserRegister(string deviceId, string countryCode, string userName, int appVer, string model, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Sends five fields. appVer is converted to its decimal string, so a version code of
            // 42 goes out as "42", while deviceId, countryCode, userName and model are passed
            // through as they are.
            var ret = JsonManager.Create("https://game-service.example/user/register", success, failure, @finally,
                    "deviceId", deviceId,
                    "countryCode", countryCode,
                    "userName", userName,
                    "appVer", appVer.ToString(),
                    "model", model);
            // The request is launched here rather than by the caller, so the returned operation is
            // already running when the method returns.
            ret.Start();
            // Returned so the caller can keep hold of the running operation; the callbacks given
            // above are what receive its outcome.
            return ret;
        }
        #endregion

        #region login

        /// <summary>
        /// 指定したデバイスにユーザー情報をログインさせる。
        /// </summary>
        public static JsonOperation UserLogin(Action<User> result)
        {
            // Handles the login reply the same way as the registration callback: a parsed User is
            // copied into Service.User before result runs, and a missing or unreadable reply
            // yields null without touching the stored User.
            Action<JsonOperation> callback = delegate(JsonOperation jo)
            {
                User tmp = null;
                if (jo != null)
                {
                    tmp = jo.GetJson<User>();
                    if (tmp != null)
                    {
                        // Login replaces the stored user just as registration does, so after a
                        // successful login Service.User reflects what the server returned rather
                        // than anything held locally.
                        User = new User(tmp.deviceId, tmp.countryCode, tmp.userName, tmp.resisteredId);
                    }
                }
                if (result != null) {
                    result(tmp);
                }
            };
            // Only the finally callback is supplied; success and failure stay null.
            return UserLogin(null, null, callback);
        }

        /// <summary>
        /// 指定したデバイスにユーザー情報をログインさせる。
        /// </summary>
        public static JsonOperation UserLogin(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Login sends only the device id and version code taken from Utility; country code,
            // name and model are not part of this request.
            return UserLogin(Utility.DeviceId, Utility.VersionCode, success, failure, @finally);
        }

        /// <summary>
        /// 指定したデバイスにユーザー情報をログインさせる。
        /// </summary>
        /// <param name="deviceId">ログインしたデバイスID</param>
        /// <param name="appVer">アプリケーションバージョン</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UserLogin(string deviceId, int appVer, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Two fields are sent: the device id as given and appVer converted to a decimal
            // string, e.g. 7 becomes "7".
            var ret = JsonManager.Create("https://game-service.example/user/login", success, failure, @finally,
                    "deviceId", deviceId,
                    "appVer", appVer.ToString());
            // Started before returning, like every other request in this class.
            ret.Start();
            return ret;
        }

        #endregion

        #region updateUserName

        /// <summary>
        /// ユーザー名を更新する。
        /// </summary>
        public static JsonOperation UpdateUserName(string userName, Action<User> result)
        {
            // Wraps result so that a successful rename also refreshes Service.User; the name
            // stored afterwards is the one in the server's reply, not the userName argument passed
            // in.
            Action<JsonOperation> callback = delegate(JsonOperation jo)
            {
                User tmp = null;
                if (jo != null)
                {
                    tmp = jo.GetJson<User>();
                    if (tmp != null)
                    {
                        // Copies the returned fields into a new stored User, so the name in
                        // Service.User changes only once the server has answered with a readable
                        // user.
                        User = new User(tmp.deviceId, tmp.countryCode, tmp.userName, tmp.resisteredId);
                    }
                }
                if (result != null) {
                    result(tmp);
                }
            };
            // userName is forwarded unchanged; success and failure are null and the wrapper above
            // runs in the finally position.
            return UpdateUserName(userName, null, null, callback);
        }

        /// <summary>
        /// ユーザー名を更新する。
        /// </summary>
        /// <param name="userName">ユーザー名</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateUserName(string userName, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Fills in the current device id from Utility, so the rename applies to the device the
            // app is running on.
            return UpdateUserName(Utility.DeviceId, userName, success, failure, @finally);
        }

        /// <summary>
        /// ユーザー名を更新する。
        /// </summary>
        /// <param name="deviceId">デバイスID</param>
        /// <param name="userName">ユーザー名</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateUserName(string deviceId, string userName, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Sends the device id and the new name as they are; nothing here checks userName for
            // null, empty or length, so any such rule is left to the server.
            var ret = JsonManager.Create("https://game-service.example/user/updateUserName", success, failure, @finally,
                    "deviceId", deviceId,
                    "userName", userName);
            // The operation is started immediately and the caller gets the running instance.
            ret.Start();
            return ret;
        }
        #endregion

        #region HistoryInsertCommonHistory

        /// <summary>
        /// 汎用履歴に登録する。
        /// </summary>
        /// <param name="type">種類(Nullable)</param>
        /// <param name="string01">文字列項目01(Nullable)</param>
        /// <param name="string02">文字列項目02(Nullable)</param>
        /// <param name="string03">文字列項目03(Nullable)</param>
        /// <param name="int01">数値項目01(Nullable)</param>
        /// <param name="int02">数値項目02(Nullable)</param>
        /// <param name="int03">数値項目03(Nullable)</param>
        /// <param name="int04">数値項目04(Nullable)</param>
        /// <param name="int05">数値項目05(Nullable)</param>
        /// <param name="int06">数値項目06(Nullable)</param>
        /// <param name="int07">数値項目07(Nullable)</param>
        /// <param name="int08">数値項目08(Nullable)</param>
        /// <param name="int09">数値項目09(Nullable)</param>
        /// <param name="int10">数値項目10(Nullable)</param>
        /// <param name="int11">数値項目11(Nullable)</param>
        /// <param name="int12">数値項目12(Nullable)</param>
        /// <param name="int13">数値項目13(Nullable)</param>
        /// <param name="int14">数値項目14(Nullable)</param>
        /// <param name="int15">数値項目15(Nullable)</param>
        /// <param name="int16">数値項目16(Nullable)</param>
        /// <param name="int17">数値項目17(Nullable)</param>
        /// <param name="int18">数値項目18(Nullable)</param>
        /// <param name="int19">数値項目19(Nullable)</param>
        /// <param name="int20">数値項目20(Nullable)</param>
        /// <param name="int21">数値項目21(Nullable)</param>
        /// <param name="int22">数値項目22(Nullable)</param>
        /// <param name="int23">数値項目23(Nullable)</param>
        /// <param name="int24">数値項目24(Nullable)</param>
        /// <param name="int25">数値項目25(Nullable)</param>
        /// <param name="int26">数値項目26(Nullable)</param>
        /// <param name="int27">数値項目27(Nullable)</param>
        /// <param name="int28">数値項目28(Nullable)</param>
        /// <param name="int29">数値項目29(Nullable)</param>
        /// <param name="int30">数値項目30(Nullable)</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation InsertCommonHistory(int? type, string string01, string string02, string string03, int? int01, int? int02, int? int03, int? int04, int? int05, int? int06, int? int07, int? int08, int? int09, int? int10, int? int11, int? int12, int? int13, int? int14, int? int15, int? int16, int? int17, int? int18, int? int19, int? int20, int? int21, int? int22, int? int23, int? int24, int? int25, int? int26, int? int27, int? int28, int? int29, int? int30, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Unlike the other requests, these values are passed without ToString, so nullable
            // ints and null strings reach JsonManager.Create as they are and how a missing value
            // is written into the request is left to it. Thirty-four key/value pairs follow the
            // three callbacks: type, string01 to string03 and int01 to int30.
            var ret = JsonManager.Create("https://game-service.example/history/insertCommonHistory", success, failure, @finally, 
                    "type", type,
                    "string01", string01,
                    "string02", string02,
                    "string03", string03,
                    "int01", int01,
                    "int02", int02,
                    "int03", int03,
                    "int04", int04,
                    "int05", int05,
                    "int06", int06,
                    "int07", int07,
                    "int08", int08,
                    "int09", int09,
                    "int10", int10,
                    "int11", int11,
                    "int12", int12,
                    "int13", int13,
                    "int14", int14,
                    "int15", int15,
                    "int16", int16,
                    "int17", int17,
                    "int18", int18,
                    "int19", int19,
                    "int20", int20,
                    "int21", int21,
                    "int22", int22,
                    "int23", int23,
                    "int24", int24,
                    "int25", int25,
                    "int26", int26,
                    "int27", int27,
                    "int28", int28,
                    "int29", int29,
                    "int30", int30);
            // Started at once; there is no Action<User> overload for this call, so the stored User
            // is never updated by it.
            ret.Start();
            return ret;
        }
        #endregion

        #region historyAddStageHistoryPlay

        /// <summary>
        /// 指定したステージのプレイ履歴を追加登録する。
        /// </summary>
        /// <param name="stageId">ステージID</param>
        /// <param name="stageVer">ステージバージョン</param>
        /// <param name="playTime">プレイ時間</param>
        /// <param name="resultType">結果</param>
        /// <param name="int01">数値項目01(Nullable)</param>
        /// <param name="int02">数値項目02(Nullable)</param>
        /// <param name="int03">数値項目03(Nullable)</param>
        /// <param name="int04">数値項目04(Nullable)</param>
        /// <param name="int05">数値項目05(Nullable)</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation AddStageHistoryPlay(int stageId, int stageVer, int playTime, StageResultType resultType, int? int01, int? int02, int? int03, int? int04, int? int05, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Every value becomes a string here. Nullable<int>.ToString returns an empty string
            // when there is no value, so a null int01 is sent as "" while 7 is sent as "7".
            // resultType is cast to its integer before conversion, so StageResultType.Failure goes
            // out as "2" and Interruption as "3".
            var ret = JsonManager.Create("https://game-service.example/history/addStageHistoryPlay", success, failure, @finally, 
                    "stageId", stageId.ToString(),
                    "stageVer", stageVer.ToString(),
                    "playTime", playTime.ToString(),
                    "resultType", ((int)resultType).ToString(),
                    "int01", int01.ToString(),
                    "int02", int02.ToString(),
                    "int03", int03.ToString(),
                    "int04", int04.ToString(),
                    "int05", int05.ToString());
            // Started before returning; the caller observes the outcome only through the success,
            // failure and finally callbacks.
            ret.Start();
            return ret;
        }
        #endregion

        #region updateStageHistoryContinue
        /// <summary>
        /// 指定したステージにコンティニューを登録する。
        /// </summary>
        /// <param name="stageId">ステージID</param>
        /// <param name="stageVer">ステージバージョン</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateStageHistoryContinue(int stageId, int stageVer, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // The stage is identified only by id and version, each sent as a decimal string;
            // unlike the user calls, no device id is included in this request.
            var ret = JsonManager.Create("https://game-service.example/history/updateStageHistoryContinue", success, failure, @finally,
                    "stageId", stageId.ToString(),
                    "stageVer", stageVer.ToString());
            // The operation is already running when it is handed back.
            ret.Start();
            return ret;
        }
        #endregion

        #region updateUserDailyHistory
        /// <summary>
        /// 日次記録を繰り上げ。
        /// </summary>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateUserDailyHistory(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Supplies the current device id from Utility; this endpoint has no Action<User>
            // overload, so the stored User is not touched by it.
            return UpdateUserDailyHistory(Utility.DeviceId, success, failure, @finally);
        }

        /// <summary>
        /// 日次記録を繰り上げ。
        /// </summary>
        /// <param name="deviceId">デバイスID</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateUserDailyHistory(string deviceId, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Sends the device id as its only field.
            var ret = JsonManager.Create("https://game-service.example/history/updateUserDailyHistory", success, failure, @finally,
                    "deviceId", deviceId);
            // Launched here, so callers need only attach their callbacks through the arguments.
            ret.Start();
            return ret;
        }
        #endregion

        #region Int01

        /// <summary>
        /// ユーザーの最大コンボ数を更新する。
        /// </summary>
        public static JsonOperation UpdateInt01(int int01, Action<User> result)
        {
            // Same wrapper as for the user calls above: the returned user replaces Service.User
            // before result is called, and null is passed on when there is no readable reply.
            Action<JsonOperation> callback = delegate(JsonOperation jo)
            {
                User tmp = null;
                if (jo != null)
                {
                    tmp = jo.GetJson<User>();
                    if (tmp != null)
                    {
                        User = new User(tmp.deviceId, tmp.countryCode, tmp.userName, tmp.resisteredId);
                    }
                }
                if (result != null) {
                    result(tmp);
                }
            };
            // The value is forwarded positionally, and the wrapper is placed in the finally
            // position with success and failure left null.
            return UpdateInt01(int01, null, null, callback);
        }

        /// <summary>
        /// ユーザーの最大コンボ数を更新する。
        /// </summary>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt01(int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Uses the current device id from Utility, so the update targets the device the app
            // runs on.
            return UpdateInt01(Utility.DeviceId, int01, success, failure, @finally);
        }

        /// <summary>
        /// ユーザーの最大コンボ数を更新する。
        /// </summary>
        /// <param name="deviceId">デバイスID</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt01(string deviceId, int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // The value is sent under the key "int01" as its decimal string, e.g. 120 becomes
            // "120".
            var ret = JsonManager.Create("https://game-service.example/user/updateInt01", success, failure, @finally,
                    "deviceId", deviceId,
                    "int01", int01.ToString());
            // Started immediately; the returned operation is already in flight.
            ret.Start();
            return ret;
        }
        #endregion

        #region Int02

        /// <summary>
        /// ユーザーの最大プレイ時間を更新する。
        /// </summary>
        public static JsonOperation UpdateInt02(int int01, Action<User> result)
        {
            // Refreshes Service.User from the reply in the same way as the other Action<User>
            // overloads, then passes the parsed user, or null, to result.
            Action<JsonOperation> callback = delegate(JsonOperation jo)
            {
                User tmp = null;
                if (jo != null)
                {
                    tmp = jo.GetJson<User>();
                    if (tmp != null)
                    {
                        User = new User(tmp.deviceId, tmp.countryCode, tmp.userName, tmp.resisteredId);
                    }
                }
                if (result != null) {
                    result(tmp);
                }
            };
            // The parameter keeps the name int01 in every UpdateIntNN overload; only the key
            // chosen in the innermost overload decides which field the server updates.
            return UpdateInt02(int01, null, null, callback);
        }

        /// <summary>
        /// ユーザーの最大プレイ時間を更新する。
        /// </summary>
        /// <param name="int01">プレイ時間</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt02(int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Adds the device id from Utility and forwards the value unchanged.
            return UpdateInt02(Utility.DeviceId, int01, success, failure, @finally);
        }

        /// <summary>
        /// ユーザーの最大プレイ時間を更新する。
        /// </summary>
        /// <param name="deviceId">デバイスID</param>
        /// <param name="int01">プレイ時間</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt02(string deviceId, int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // The argument is named int01 but is sent under the key "int02"; for example
            // UpdateInt02(300, ...) sends int02 as "300".
            var ret = JsonManager.Create("https://game-service.example/user/updateInt02", success, failure, @finally, 
                    "deviceId", deviceId,
                    "int02", int01.ToString());
            // Launched before the operation is returned.
            ret.Start();
            return ret;
        }
        #endregion

        #region Int03

        /// <summary>
        /// ユーザーの協力、連携完了回数を更新する。
        /// </summary>
        public static JsonOperation UpdateInt03(int int01, Action<User> result)
        {
            // Wraps result so that a readable reply also replaces Service.User; a null or
            // unreadable reply leaves it unchanged and yields null.
            Action<JsonOperation> callback = delegate(JsonOperation jo)
            {
                User tmp = null;
                if (jo != null)
                {
                    tmp = jo.GetJson<User>();
                    if (tmp != null)
                    {
                        User = new User(tmp.deviceId, tmp.countryCode, tmp.userName, tmp.resisteredId);
                    }
                }
                if (result != null) {
                    result(tmp);
                }
            };
            // Passes the value through positionally, with only the finally position filled in.
            return UpdateInt03(int01, null, null, callback);
        }

        /// <summary>
        /// ユーザーの協力、連携完了回数を更新する。
        /// </summary>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt03(int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Fills in the device id from Utility.
            return UpdateInt03(Utility.DeviceId, int01, success, failure, @finally);
        }

        /// <summary>
        /// ユーザーの協力、連携完了回数を更新する。
        /// </summary>
        /// <param name="deviceId">デバイスID</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt03(string deviceId, int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // The value is sent under the key "int03", so UpdateInt03(5, ...) sends int03 as "5"
            // together with the device id.
            var ret = JsonManager.Create("https://game-service.example/user/updateInt03", success, failure, @finally,
                    "deviceId", deviceId,
                    "int03", int01.ToString());
            // Started here, like every request in this class.
            ret.Start();
            return ret;
        }
        #endregion

        #region Int04

        /// <summary>
        /// ユーザーの通報数を更新する。
        /// </summary>
        public static JsonOperation UpdateInt04(int int01, Action<User> result)
        {
            // As in the other wrappers, Service.User is updated before result is called, so result
            // can read the new stored user directly.
            Action<JsonOperation> callback = delegate(JsonOperation jo)
            {
                User tmp = null;
                if (jo != null)
                {
                    tmp = jo.GetJson<User>();
                    if (tmp != null)
                    {
                        User = new User(tmp.deviceId, tmp.countryCode, tmp.userName, tmp.resisteredId);
                    }
                }
                if (result != null) {
                    result(tmp);
                }
            };
            // Success and failure stay null; the reply is seen only by the wrapper in the finally
            // position.
            return UpdateInt04(int01, null, null, callback);
        }

        /// <summary>
        /// ユーザーの通報数を更新する。
        /// </summary>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt04(int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Uses the device id of the current device from Utility.
            return UpdateInt04(Utility.DeviceId, int01, success, failure, @finally);
        }

        /// <summary>
        /// ユーザーの通報数を更新する。
        /// </summary>
        /// <param name="deviceId">デバイスID</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt04(string deviceId, int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // The key is "int04" even though the parameter is named int01; a value of 2 goes out
            // as "2".
            var ret = JsonManager.Create("https://game-service.example/user/updateInt04", success, failure, @finally,
                    "deviceId", deviceId,
                    "int04", int01.ToString());
            // Already running when returned to the caller.
            ret.Start();
            return ret;
        }
        #endregion

        #region Int05

        /// <summary>
        /// ユーザーのランダム距離ゲット回数を更新する。
        /// </summary>
        public static JsonOperation UpdateInt05(int int01, Action<User> result)
        {
            // Replaces Service.User with a copy of a readable reply and reports the parsed user,
            // or null, to result.
            Action<JsonOperation> callback = delegate(JsonOperation jo)
            {
                User tmp = null;
                if (jo != null)
                {
                    tmp = jo.GetJson<User>();
                    if (tmp != null)
                    {
                        User = new User(tmp.deviceId, tmp.countryCode, tmp.userName, tmp.resisteredId);
                    }
                }
                if (result != null) {
                    result(tmp);
                }
            };
            // Forwards the value positionally to the overload that fills in the device id.
            return UpdateInt05(int01, null, null, callback);
        }

        /// <summary>
        /// ユーザーのランダム距離ゲット回数を更新する。
        /// </summary>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt05(int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Supplies the device id from Utility.
            return UpdateInt05(Utility.DeviceId, int01, success, failure, @finally);
        }

        /// <summary>
        /// ユーザーのランダム距離ゲット回数を更新する。
        /// </summary>
        /// <param name="deviceId">デバイスID</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt05(string deviceId, int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Sent under the key "int05" as a decimal string, e.g. 12 becomes "12".
            var ret = JsonManager.Create("https://game-service.example/user/updateInt05", success, failure, @finally,
                    "deviceId", deviceId,
                    "int05", int01.ToString());
            // Started before returning.
            ret.Start();
            return ret;
        }
        #endregion

        #region Int06

        /// <summary>
        /// ユーザーのじゃんけん対戦数を更新する。
        /// </summary>
        public static JsonOperation UpdateInt06(int int01, Action<User> result)
        {
            // Handles the reply like the other Action<User> wrappers: copy into Service.User
            // first, then notify result.
            Action<JsonOperation> callback = delegate(JsonOperation jo)
            {
                User tmp = null;
                if (jo != null)
                {
                    tmp = jo.GetJson<User>();
                    if (tmp != null)
                    {
                        User = new User(tmp.deviceId, tmp.countryCode, tmp.userName, tmp.resisteredId);
                    }
                }
                if (result != null) {
                    result(tmp);
                }
            };
            // Only the finally position receives the wrapper; success and failure are null.
            return UpdateInt06(int01, null, null, callback);
        }

        /// <summary>
        /// ユーザーのじゃんけん対戦数を更新する。
        /// </summary>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt06(int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Adds the device id from Utility and forwards the value.
            return UpdateInt06(Utility.DeviceId, int01, success, failure, @finally);
        }

        /// <summary>
        /// ユーザーのじゃんけん対戦数を更新する。
        /// </summary>
        /// <param name="deviceId">デバイスID</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt06(string deviceId, int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // The key here is "int06"; passing 9 sends int06 as "9".
            var ret = JsonManager.Create("https://game-service.example/user/updateInt06", success, failure, @finally,
                    "deviceId", deviceId,
                    "int06", int01.ToString());
            // The request is launched before it is handed back.
            ret.Start();
            return ret;
        }
        #endregion

        #region Int07

        /// <summary>
        /// ユーザーのお助け距離ゲット回数を更新する。
        /// </summary>
        public static JsonOperation UpdateInt07(int int01, Action<User> result)
        {
            // A readable reply replaces the stored user before result runs; otherwise result
            // receives null and Service.User keeps its earlier value.
            Action<JsonOperation> callback = delegate(JsonOperation jo)
            {
                User tmp = null;
                if (jo != null)
                {
                    tmp = jo.GetJson<User>();
                    if (tmp != null)
                    {
                        User = new User(tmp.deviceId, tmp.countryCode, tmp.userName, tmp.resisteredId);
                    }
                }
                if (result != null) {
                    result(tmp);
                }
            };
            // Forwards the value unchanged, with the wrapper placed in the finally position.
            return UpdateInt07(int01, null, null, callback);
        }

        /// <summary>
        /// ユーザーのお助け距離ゲット回数を更新する。
        /// </summary>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt07(int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Fills in the current device id from Utility.
            return UpdateInt07(Utility.DeviceId, int01, success, failure, @finally);
        }

        /// <summary>
        /// ユーザーのお助け距離ゲット回数を更新する。
        /// </summary>
        /// <param name="deviceId">デバイスID</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt07(string deviceId, int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Sent under the key "int07" as a decimal string, e.g. 4 becomes "4".
            var ret = JsonManager.Create("https://game-service.example/user/updateInt07", success, failure, @finally,
                    "deviceId", deviceId,
                    "int07", int01.ToString());
            // Started at once; callers get the running operation.
            ret.Start();
            return ret;
        }
        #endregion

        #region Int08

        /// <summary>
        /// ユーザーのお助け距離受取り回数を更新する。
        /// </summary>
        public static JsonOperation UpdateInt08(int int01, Action<User> result)
        {
            // Same pattern as the other wrappers: update Service.User from a readable reply, then
            // pass the parsed user or null on to result.
            Action<JsonOperation> callback = delegate(JsonOperation jo)
            {
                User tmp = null;
                if (jo != null)
                {
                    tmp = jo.GetJson<User>();
                    if (tmp != null)
                    {
                        User = new User(tmp.deviceId, tmp.countryCode, tmp.userName, tmp.resisteredId);
                    }
                }
                if (result != null) {
                    result(tmp);
                }
            };
            // Success and failure are null here as well.
            return UpdateInt08(int01, null, null, callback);
        }

        /// <summary>
        /// ユーザーのお助け距離受取り回数を更新する。
        /// </summary>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt08(int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Takes the device id from Utility.
            return UpdateInt08(Utility.DeviceId, int01, success, failure, @finally);
        }

        /// <summary>
        /// ユーザーのお助け距離受取り回数を更新する。
        /// </summary>
        /// <param name="deviceId">デバイスID</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt08(string deviceId, int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // The key is "int08" while the parameter is named int01; 6 is sent as "6".
            var ret = JsonManager.Create("https://game-service.example/user/updateInt08", success, failure, @finally, 
                    "deviceId", deviceId,
                    "int08", int01.ToString());
            // Launched here before returning.
            ret.Start();
            return ret;
        }
        #endregion

        #region Int09

        /// <summary>
        /// ユーザーのお助け距離使用回数を更新する。
        /// </summary>
        public static JsonOperation UpdateInt09(int int01, Action<User> result)
        {
            // Copies a readable reply into Service.User before calling result, so both see the
            // same server values.
            Action<JsonOperation> callback = delegate(JsonOperation jo)
            {
                User tmp = null;
                if (jo != null)
                {
                    tmp = jo.GetJson<User>();
                    if (tmp != null)
                    {
                        User = new User(tmp.deviceId, tmp.countryCode, tmp.userName, tmp.resisteredId);
                    }
                }
                if (result != null) {
                    result(tmp);
                }
            };
            // Forwards the value positionally; only the finally position is used.
            return UpdateInt09(int01, null, null, callback);
        }

        /// <summary>
        /// ユーザーのお助け距離使用回数を更新する。
        /// </summary>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt09(int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Adds the current device id from Utility.
            return UpdateInt09(Utility.DeviceId, int01, success, failure, @finally);
        }

        /// <summary>
        /// ユーザーのお助け距離使用回数を更新する。
        /// </summary>
        /// <param name="deviceId">デバイスID</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt09(string deviceId, int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Sent under the key "int09"; for example 15 goes out as "15".
            var ret = JsonManager.Create("https://game-service.example/user/updateInt09", success, failure, @finally,
                     "deviceId", deviceId,
                     "int09", int01.ToString());
            // Started before the operation is returned.
            ret.Start();
            return ret;
        }
        #endregion

        #region Int10

        /// <summary>
        /// ユーザーのRTS決着回数を更新する。
        /// </summary>
        public static JsonOperation UpdateInt10(int int01, Action<User> result)
        {
            // Like every Action<User> wrapper in this class, it updates Service.User only when the
            // reply reads as a User and always calls a non-null result, with null on any other
            // outcome.
            Action<JsonOperation> callback = delegate(JsonOperation jo)
            {
                User tmp = null;
                if (jo != null)
                {
                    tmp = jo.GetJson<User>();
                    if (tmp != null)
                    {
                        User = new User(tmp.deviceId, tmp.countryCode, tmp.userName, tmp.resisteredId);
                    }
                }
                if (result != null) {
                    result(tmp);
                }
            };
            // Success and failure are null; the wrapper sits in the finally position.
            return UpdateInt10(int01, null, null, callback);
        }

        /// <summary>
        /// ユーザーのRTS決着回数を更新する。
        /// </summary>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt10(int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Supplies the device id from Utility and forwards the value unchanged.
            return UpdateInt10(Utility.DeviceId, int01, success, failure, @finally);
        }

        /// <summary>
        /// ユーザーのRTS決着回数を更新する。
        /// </summary>
        /// <param name="deviceId">デバイスID</param>
        /// <param name="success">(JsonOperation)正常終了</param>
        /// <param name="failure">(JsonOperation)異常終了</param>
        /// <param name="finally">(JsonOperation)共通終了処理</param>
        public static JsonOperation UpdateInt10(string deviceId, int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // The value is sent under the key "int10" as its decimal string, so UpdateInt10(3,
            // ...) sends int10 as "3" with the device id.
            var ret = JsonManager.Create("https://game-service.example/user/updateInt10", success, failure, @finally,
                    "deviceId", deviceId,
                    "int10", int01.ToString());
            // Started immediately, so the caller receives an operation that is already running.
            ret.Start();
            return ret;
        }
        #endregion
    }
}
