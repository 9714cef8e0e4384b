using System.Collections.Generic;

/// <summary>
/// What the old party's lobby leaves for the battle: the rivals it matched.
/// </summary>
public static class PartyInfoManager
{
	public class UserStatus
	{
		public string userName;
		public string countryCode;
		// '_'-separated; the second field is the avatar number
		public string profile;
		// ミリ秒
		public int battle_open_time_ave;
	}

	public class UserStatusItems
	{
		public List<UserStatus> UserList = new List<UserStatus>();
	}

	public static UserStatusItems userStatusItems;
}
