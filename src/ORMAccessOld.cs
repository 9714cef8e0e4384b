using System.Collections.Generic;

/// <summary>
/// The database of the older version's save (SaveData2): values as in ORMAccess, stage results
/// and scores.
/// </summary>
public class ORMAccessOld : ORMAccess
{
	public void UpdateStage(int gameMode, int stage, int data)
	{
		dbManager.Execute("INSERT OR REPLACE INTO tbl_stage (mode, stage_no, star) VALUES (?, ?, ?);", gameMode, stage, data);
	}

	/// <summary>
	/// Keeps one more score.
	/// </summary>
	public void UpdateDataScore(int score)
	{
		dbManager.Execute("INSERT INTO tbl_score (score) VALUES (?);", score);
	}

	/// <summary>
	/// The kept scores, highest first.
	/// </summary>
	public List<Tbl_Score> GetDataScore()
	{
		return dbManager.Query<Tbl_Score>("SELECT * FROM tbl_score ORDER BY score DESC, id;");
	}
}
