namespace Cross.WebService
{
	/// <summary>
	/// The service's user as its answers give it.
	/// </summary>
	public class User
	{
		public string deviceId;
		public string countryCode;
		public string userName;
		public string resisteredId;

		public User()
		{
		}

		public User(string deviceId, string countryCode, string userName, string resisteredId)
		{
			this.deviceId = deviceId;
			this.countryCode = countryCode;
			this.userName = userName;
			this.resisteredId = resisteredId;
		}
	}
}
