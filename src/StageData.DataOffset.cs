/// <summary>
/// The column offsets of StageData.Get and DifficultStageData.Get.
/// </summary>
public partial class StageData
{
	/// <summary>
	/// Each stage row holds 9 columns in this order: Blocks is the 5x5 board as 25 characters, row by
	/// row, and the star columns are a condition type and its value for each of the three stars.
	/// </summary>
	public enum DataOffset
	{
		Level,
		TouchTotal,
		Star1Type,
		Star1Value,
		Star2Type,
		Star2Value,
		Star3Type,
		Star3Value,
		Blocks,
	}
}
