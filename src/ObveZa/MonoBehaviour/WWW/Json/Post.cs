/*
 * Defines string keys and a few fixed values as compile-time constants on a static class, with no
 * methods, no state and no call order. Most members pair a C# name with a lower-snake-case key
 * string, while the UNITY_ pair, AppVer and AppVerCode hold values rather than key names. C#
 * copies const values into each caller when that caller compiles, so an edit here takes effect in
 * other assemblies only after they are rebuilt.
 */
using UnityEngine;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	/// <summary>
		/// Post.
		/// </summary>
		public static class Post
		{
			/// <summary>
			/// UNITY_DEVICE_ID and UNITY_COUNTRY are plain literal values, not key names, so code
			/// that uses them receives exactly these strings.
			/// </summary>
			public const string UNITY_DEVICE_ID	= "_dog123456789_";
			public const string UNITY_COUNTRY	= "JP";

			/// <summary>
			/// A caller gets the string, not the C# name, so renaming a member only breaks source
			/// that refers to it, whereas editing a string changes the key for every caller.
			/// </summary>
			public const string DeviceID        = "device_id";
			public const string CountryCode     = "country_code";
			public const string UserName        = "user_name";
			/// <summary>
			/// UserValue01 has the same string as UserValue1 further down, so either name yields
			/// user_value01.
			/// </summary>
			public const string UserValue01     = "user_value01";
			public const string Period          = "period";
			public const string SortType        = "sort_type";
			public const string TotalPlaytime   = "total_playtime";
			/// <summary>
			/// The state keys use two-digit suffixes: UserState3 gives user_state03 and UserState11
			/// gives user_state11.
			/// </summary>
			public const string UserState1      = "user_state01";
			public const string UserState2      = "user_state02";
			public const string UserState3      = "user_state03";
			public const string UserState4      = "user_state04";
			public const string UserState5      = "user_state05";
			public const string UserState6      = "user_state06";
			public const string UserState7      = "user_state07";
			public const string UserState8      = "user_state08";
			public const string UserState9      = "user_state09";
			public const string UserState10     = "user_state10";
			public const string UserState11     = "user_state11";
			public const string UserAchieve     = "user_achieve";
			public const string UserEvent      	= "user_event";
			public const string UserDifficult   = "user_difficult";
			public const string UserItems		= "user_items";
			public const string PushFlag		= "push_flag";
			public const string Comment       	= "comment";

			public const string ActionCategory	= "action_category";
			public const string ActionState01	= "action_state01";
			public const string ActionState02	= "action_state02";
			public const string ActionState03	= "action_state03";

			public const string DispType		= "disp_type";

			/// <summary>
			/// AppVerStr is a key name, while AppVer and AppVerCode are values: AppVer is the
			/// string 2 and AppVerCode is the integer 151, so they differ in type and are not
			/// interchangeable.
			/// </summary>
			public const string AppVerStr       = "app_ver";
			public const string AppVer          = "2";
			public const int AppVerCode			= 151;

			public const string ItemCategory	= "item_category";
			public const string ItemRank		= "item_rank";
			public const string ItemBefore		= "item_before";
			public const string ItemAfter		= "item_after";

			public const string CompleteStatus	= "complete_status";
			/// <summary>
			/// The member name and its string share the spelling pruduct_id, and callers get the
			/// string exactly as written.
			/// </summary>
			public const string PruductId		= "pruduct_id";
			public const string CashValue		= "cash_value";
			public const string OrderNumber		= "order_number";
			public const string Id				= "id";

			public const string ItemId			= "item_id";

			public const string CoinType		= "coin_type";
			public const string CoinUsage		= "coin_usage";
			public const string CoinBefore		= "coin_before";
			public const string CoinAfter		= "coin_after";

			public const string PresentId		= "present_id";
			public const string EventId			= "event_id";
			public const string TypeId			= "type_id";

			/// <summary>
			/// UserValue1 repeats UserValue01's string; UserValue2 to UserValue5 give user_value02
			/// to user_value05.
			/// </summary>
			public const string UserValue1		= "user_value01";
			public const string UserValue2		= "user_value02";
			public const string UserValue3		= "user_value03";
			public const string UserValue4		= "user_value04";
			public const string UserValue5		= "user_value05";

			public const string InvitationCode	= "invitation_code";
			public const string ChangeCode		= "change_code";
			public const string DeleteFlg		= "delete_flg";

			public const string CatState		= "cat_state";

			public const string FacebookId		= "facebook_id";
			public const string RequestId		= "request_id";

			/// <summary>
			/// Int01 to Int05 and String01 to String05 are numbered keys whose names carry only a
			/// type and an index.
			/// </summary>
			public const string Int01			= "int01";
			public const string Int02			= "int02";
			public const string Int03			= "int03";
			public const string Int04			= "int04";
			public const string Int05			= "int05";

			public const string String01		= "string01";
			public const string String02		= "string02";
			public const string String03		= "string03";
			public const string String04		= "string04";
			public const string String05		= "string05";

			/// <summary>
			/// FBIdentity maps to friend_identity, which has no facebook_ prefix, unlike
			/// FacebookId.
			/// </summary>
			public const string FBIdentity		= "friend_identity";

			public const string DeviceToken		= "device_token";

			public const string CategoryId		= "category_id";

			public const string UserScore		= "user_score";
			public const string UserScore2		= "user_score2";

			public const string DateType		= "date_type";

			/// <summary>
			/// OuchiUserId is followed by twelve single-word keys, from Cats to Window, each equal
			/// to its member name in lower case.
			/// </summary>
			public const string OuchiUserId		= "ouchi_user_id";
			public const string Cats			= "cats";
			public const string Bowl			= "bowl";
			public const string Curtain			= "curtain";
			public const string Dangle			= "dangle";
			public const string Floor			= "floor";
			public const string Food			= "food";
			public const string House			= "house";
			public const string Mat				= "mat";
			public const string Toy				= "toy";
			public const string Trimmer			= "trimmer";
			public const string Wall			= "wall";
			public const string Window			= "window";

			public const string IconId			= "icon_id";
			public const string UserLevel		= "user_level";
			public const string UserId			= "user_id";
			public const string Profile			= "profile";

			/// <summary>
			/// In this group, SetAvatar is the only key whose string adds a suffix: set_avatar_id.
			/// </summary>
			public const string BattleCount		= "battle_count";
			public const string BattleCardCount	= "battle_card_count";
			public const string BattleBingoCount= "battle_bingo_count";
			public const string BattleBingoRate	= "battle_bingo_rate";
			public const string BattleOpenTimeAve= "battle_open_time_ave";
			public const string PartyRankingRate= "party_ranking_rate";
			public const string PartyOpenTimeAve= "party_open_time_ave";
			public const string SetAvatar		= "set_avatar_id";

			public const string HardStageStar	= "hard_stage_star";
			public const string HardStageStar2	= "hard_stage_star2";
			/// <summary>
			/// GetRival's string adds _flag, which gives get_rival_flag.
			/// </summary>
			public const string GetRival		= "get_rival_flag";
			public const string RivalEventId	= "rival_event_id";

			public const string Star			= "star";
			public const string StarData		= "star_data";
			public const string StarData2		= "star_data2";
			public const string NewUser 		= "new_user";

			public const string Point 			= "point";

			public const string CurrentStage 	= "current_stage";
			public const string CurrentHardStage= "current_hard_stage";

			public const string Model 			= "model";

			public const string LastWeek = "last_week";
			public const string Limit = "limit";

			/// <summary>
			/// There are seven mission keys, numbered 1 to 7, and each member name equals its
			/// string.
			/// </summary>
			public const string begginer_mission_1 = "begginer_mission_1";
			public const string begginer_mission_2 = "begginer_mission_2";
			public const string begginer_mission_3 = "begginer_mission_3";
			public const string begginer_mission_4 = "begginer_mission_4";
			public const string begginer_mission_5 = "begginer_mission_5";
			public const string begginer_mission_6 = "begginer_mission_6";
			public const string begginer_mission_7 = "begginer_mission_7";
		}
}
