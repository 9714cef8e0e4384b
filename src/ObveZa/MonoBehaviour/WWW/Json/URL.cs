/*
 * Builds endpoint addresses as compile-time constants, where Main is the base and every other
 * member is Main followed by a path. The compiler joins const strings, so each member is a
 * complete literal, and editing Main moves every endpoint once dependent code recompiles. The
 * paths fall into groups by their first segment, such as user, battle, history, device, friend,
 * group and party. There are no methods and no state.
 */
using UnityEngine;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	/// <summary>
		/// Http.
		/// </summary>
		public static class URL
		{
			/// <summary>
			/// Main has no trailing slash and every path starts with one, so each URL gets exactly
			/// one separator; a slash added to Main would double it.
			/// </summary>
			public const string Main									= "https://game-api.example";
			public const string UpdateUserStatus						= Main + "/user/updateUserStatus";
			public const string InsertUserScore							= Main + "/battle/insertUserScore";
			public const string LoadRankingList							= Main + "/battle/loadRankingList";
			public const string InsertUserLogin							= Main + "/history/insertUserLogin";
			public const string InsertUserAction						= Main + "/history/insertUserAction";
			/// <summary>
			/// InsertUserAction, InsertUserAction_2, InsertUserAction2 and InsertUserAction2_2 are
			/// four distinct paths, and each member name matches its final segment, so the suffix
			/// picks the endpoint.
			/// </summary>
			public const string InsertUserAction_2						= Main + "/history/insertUserAction_2";
			public const string InsertUserAction2						= Main + "/history/insertUserAction2";
			public const string InsertUserAction2_2						= Main + "/history/insertUserAction2_2";
			public const string LoadAdStatus							= Main + "/user/loadAdStatus";
			public const string LoadAdStatusById						= Main + "/user/loadAdStatusById";
			public const string LoadIncentiveFlgResource				= Main + "/user/loadIncentiveFlgResource";
			/// <summary>
			/// UtilFlags does not share its path's name; it resolves to /user/checkUtil2.
			/// </summary>
			public const string UtilFlags								= Main + "/user/checkUtil2";
			public const string InsertUserPurchase						= Main + "/history/insertUserPurchase";
			public const string InsertUserItems							= Main + "/history/insertUserItems";
			public const string LoadStarRankingList						= Main + "/battle/loadStarRankingList";
			public const string RequestPresentList						= Main + "/user/requestPresentList";
			public const string RequestPresentHistory					= Main + "/user/requestPresentHistory";
			public const string RequestPresentItem						= Main + "/user/requestPresentItem";
			public const string LoadDateTime							= Main + "/battle/loadDateTime";
			/// <summary>
			/// These three paths start their last segment with a capital letter, unlike their
			/// neighbours, and the strings keep that case.
			/// </summary>
			public const string LoadCurrentEvent						= Main + "/battle/LoadCurrentEvent";
			public const string LoadEventRewards						= Main + "/battle/LoadEventRewards";
			public const string LoadEventUserRank						= Main + "/battle/LoadEventUserRank";
			public const string InsertEventUserScore					= Main + "/battle/insertEventUserScore";

			/// <summary>
			/// The member names end in an upper-case letter but the paths end in lower case, e.g.
			/// LoadUserStatusJewel12B resolves to /user/loadUserStatusJewel12b.
			/// </summary>
			public const string LoadUserStatusJewel12B					= Main + "/user/loadUserStatusJewel12b";
			public const string LoadUserStatusJewel12C					= Main + "/user/loadUserStatusJewel12c";
			public const string LoadUserStatusJewel12D					= Main + "/user/loadUserStatusJewel12d";

			/// <summary>
			/// There are twelve /user/update…Status endpoints, and UpdateCatStatus3 carries the 3
			/// in both its name and its path.
			/// </summary>
			public const string UpdateCatStatus3                        = Main + "/user/updateCatStatus3";
			public const string UpdateHouseStatus                       = Main + "/user/updateHouseStatus";
			public const string UpdateBowlStatus                        = Main + "/user/updateBowlStatus";
			public const string UpdateFroolStatus                       = Main + "/user/updateFroolStatus";
			public const string UpdateTrimStatus                        = Main + "/user/updateTrimStatus";
			public const string UpdateCurtainStatus                     = Main + "/user/updateCurtainStatus";
			public const string UpdateFoodStatus                        = Main + "/user/updateFoodStatus";
			public const string UpdateWallStatus                        = Main + "/user/updateWallStatus";
			public const string UpdateWindowStatus                      = Main + "/user/updateWindowStatus";
			public const string UpdateMatStatus                         = Main + "/user/updateMatStatus";
			public const string UpdateDangleStatus                      = Main + "/user/updateDangleStatus";
			public const string UpdateToyStatus                         = Main + "/user/updateToyStatus";

			public const string DeviceLoadChangeCode                    = Main + "/device/loadChangeCode";
			public const string DeviceExecuteDeviceChange               = Main + "/device/executeDeviceChange";

			public const string LoadProductInfo                         = Main + "/user/loadProductInfo";

			public const string LoadAdReferrerType                      = Main + "/referrer/loadAdReferrerType";
			public const string InsertFacebook							= Main + "/facebook/insertFacebook";
			public const string UpdateFacebookUser						= Main + "/facebook/updateFacebookUser";
			/// <summary>
			/// GetFBAlreadyInvitedIds, InsertFBInvitation and InsertDeviceToken sit under /user,
			/// not /facebook, and the last one resolves to updateDeviceTokenStatus.
			/// </summary>
			public const string GetFBAlreadyInvitedIds					= Main + "/user/getFBInvitedFriendIdList";
			public const string InsertFBInvitation						= Main + "/user/insertUserFBInvitation";
			public const string InsertDeviceToken						= Main + "/user/updateDeviceTokenStatus";

			public const string CheckNgPurchase 						= Main + "/user/check_ng";

			/// <summary>
			/// The W-prefixed members all live under /battle_3; WLoadEventInfo resolves to
			/// loadEventInfo2, and the others resolve to paths matching their names.
			/// </summary>
			public const string WLoadEventInfo 							= Main + "/battle_3/loadEventInfo2";
			public const string WLoadEventRewards 						= Main + "/battle_3/loadEventRewards";
			public const string WLoadEventUserRank 						= Main + "/battle_3/loadEventUserRank";
			public const string WInsertUserScore 						= Main + "/battle_3/insertUserScore";
			public const string WLoadDateTime 							= Main + "/battle_3/loadDateTime";
			public const string WGetReward								= Main + "/battle_3/getReward";

			public const string UpdateUserScore2						= Main + "/battle/updateUserScore2";
			public const string LoadUserRank2							= Main + "/battle/loadUserRank2";

			public const string UpdateUserOuchiInfo						= Main + "/friend/updateUserOuchiInfo";
			public const string LoadUserOuchiInfo						= Main + "/friend/loadUserOuchiInfo";
			public const string LoadOuchiUserList						= Main + "/friend/loadOuchiUserList";

			public const string LoadNadeEsaRank	 						= Main + "/battle/loadNadeEsaRank";

			public const string GetAdId				 					= Main + "/user/getAdId";

			/// <summary>
			/// loadUserProfile keeps a lower-case member name, while UpdateUserProfile resolves to
			/// /user/UpdateUserProfile2.
			/// </summary>
			public const string loadUserProfile							= Main + "/user/loadUserProfile";
			public const string UpdateUserProfile						= Main + "/user/UpdateUserProfile2";
			public const string LoadPartyBattleUser						= Main + "/battle/loadPartyBattleUser";
			public const string UpdateHardStar							= Main + "/user/UpdateHardStar";

			/// <summary>
			/// LoadSale resolves to /sale/loadSale2.
			/// </summary>
			public const string LoadSale								= Main + "/sale/loadSale2";

			/// <summary>
			/// The Group and NewParty members parallel each other under /group and /party, and
			/// GroupGetReward and NewPartyGetReward both end in lower-case getreward.
			/// </summary>
			public const string GroupLoadGroupInfo						= Main + "/group/loadGroupInfo";
			public const string GroupUpdateUserData						= Main + "/group/UpdateUserData";
			public const string GroupUpdateUserDataPoint				= Main + "/group/updateUserDataPoint";
			public const string GroupGetReward 							= Main + "/group/getreward";

			public const string NewPartyLoadPartyInfo					= Main + "/party/loadPartyInfo";
			public const string NewPartyGetRanking						= Main + "/party/GetRanking";
			public const string NewPartyUpdateUserDataPoint				= Main + "/party/updateUserDataPoint";
			public const string NewPartyGetReward 						= Main + "/party/getreward";
			public const string NewPartyGetBattleUser					= Main + "/party/GetBattleUser";

			/// <summary>
			/// GetInfomation and its path share the spelling infomation.
			/// </summary>
			public const string GetInfomation							= Main + "/infomation/getinfomation";

			/// <summary>
			/// This path is entirely lower case, loadbegginermissionincentive, although the member
			/// name is mixed case.
			/// </summary>
			public const string LoadBegginerMissionIncentive			= Main + "/user/loadbegginermissionincentive";
		}
}
