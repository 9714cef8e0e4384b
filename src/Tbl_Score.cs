/// <summary>
/// A row of tbl_score: one score kept by the older game modes.
/// </summary>
public class Tbl_Score
{
	public int id { get; set; }
	public int score { get; set; }
}
