/*
 * Defines a second set of string key constants on a static class, mostly matching Post's strings
 * under the same member names. It adds keys that Post lacks, such as user_value06, user_value07,
 * login_datetime and battle_category, and omits many of Post's members, including the UNITY_
 * values and AppVerCode. Both classes live in one namespace, so callers choose a set by class
 * name.
 */
using UnityEngine;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	/// <summary>
		/// Http.
		/// </summary>
		public static class Post2
		{
			public const string DeviceID        	= "device_id";
			public const string CountryCode     	= "country_code";
			public const string UserName        	= "user_name";
			/// <summary>
			/// UserValue01 to UserValue04 share strings with UserValue1 to UserValue4 below, so
			/// each pair names the same key.
			/// </summary>
			public const string UserValue01     	= "user_value01";
			public const string UserValue02     	= "user_value02";
			public const string UserValue03     	= "user_value03";
			public const string UserValue04     	= "user_value04";
			public const string Period          	= "period";
			public const string SortType        	= "sort_type";
			public const string TotalPlaytime   	= "total_playtime";
			/// <summary>
			/// Only UserState1 to UserState5 exist here, against eleven in Post.
			/// </summary>
			public const string UserState1      	= "user_state01";
			public const string UserState2      	= "user_state02";
			public const string UserState3      	= "user_state03";
			public const string UserState4      	= "user_state04";
			public const string UserState5      	= "user_state05";

			public const string ActionCategory		= "action_category";
			public const string ActionState01		= "action_state01";
			public const string ActionState02		= "action_state02";
			public const string ActionState03		= "action_state03";

			public const string DispType			= "disp_type";

			public const string AppVerStr       	= "app_ver";
			/// <summary>
			/// AppVer is a value, the string 2, equal to Post.AppVer; this class has no AppVerCode.
			/// </summary>
			public const string AppVer          	= "2";

			public const string ItemCategory		= "item_category";
			public const string ItemRank			= "item_rank";
			public const string ItemBefore			= "item_before";
			public const string ItemAfter			= "item_after";

			public const string CompleteStatus		= "complete_status";
			public const string PruductId			= "pruduct_id";
			public const string CashValue			= "cash_value";
			public const string OrderNumber			= "order_number";
			public const string Id					= "id";

			public const string ItemId				= "item_id";

			public const string CoinType			= "coin_type";
			public const string CoinUsage			= "coin_usage";
			public const string CoinBefore			= "coin_before";
			public const string CoinAfter			= "coin_after";

			public const string PresentId			= "present_id";
			public const string EventId				= "event_id";
			public const string TypeId				= "type_id";

			public const string UserValue1			= "user_value01";
			public const string UserValue2			= "user_value02";
			public const string UserValue3			= "user_value03";
			public const string UserValue4			= "user_value04";
			public const string UserValue5			= "user_value05";
			/// <summary>
			/// UserValue6 and UserValue7 give user_value06 and user_value07, keys that Post does
			/// not define.
			/// </summary>
			public const string UserValue6			= "user_value06";
			public const string UserValue7			= "user_value07";

			/// <summary>
			/// LoginDateTime and Battle_category exist only in this class, not in Post.
			/// </summary>
			public const string LoginDateTime		= "login_datetime";

			public const string Battle_category     = "battle_category";
		}
}
