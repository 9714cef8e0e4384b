namespace Cross {
	/// <summary>
	/// The answer of line/sendMessage and twitter/tweet: how many times today this share was made.
	/// </summary>
	[System.Serializable]
	public class UtilityJsonObject {
		public int count;
	}
}
