using System;
using System.Collections.Generic;

/// <summary>
/// The older party mode's shared state: the key of its daily free play, and the room's players
/// that its battle plays against.
/// </summary>
public static class PartyInfoManager
{
	public const string PartyDailyFreeKey = "PartyDailyFreeKey";

	public static UserStatusItems userStatusItems = new UserStatusItems();

	[Serializable]
	public class UserStatusItems
	{
		public List<UserStatusItem> UserList = new List<UserStatusItem>();
	}

	[Serializable]
	public class UserStatusItem
	{
		public string userName;
		public string countryCode;
		public string profile;
		public int battle_open_time_ave;
	}
}
