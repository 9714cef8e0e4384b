using System.Collections.Generic;
using UnityEngine;
using SimpleSQL;

/// <summary>
/// The database of the older version's save (SaveData2): values, stage results and scores.
/// </summary>
public class ORMAccessOld : MonoBehaviour
{
	public SimpleSQLManager dbManager;

	public List<Tbl_Data_Int> GetDataInt()
	{
		return dbManager.Query<Tbl_Data_Int>("SELECT * FROM tbl_data_int;");
	}

	public List<Tbl_Data_Str> GetDataStr()
	{
		return dbManager.Query<Tbl_Data_Str>("SELECT * FROM tbl_data_str;");
	}

	public void UpdateDataInt(int id, int data)
	{
		dbManager.Execute("INSERT OR REPLACE INTO tbl_data_int (id, data) VALUES (?, ?);", id, data);
	}

	public void UpdateDataStr(int id, string data)
	{
		dbManager.Execute("INSERT OR REPLACE INTO tbl_data_str (id, data) VALUES (?, ?);", id, data);
	}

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
