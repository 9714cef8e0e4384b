using System.Collections.Generic;
using UnityEngine;
using SimpleSQL;

/// <summary>
/// The master database: levels and their rewards, dogs, skills and stage coins.
/// </summary>
public class ORMAccessMst : MonoBehaviour
{
	/// <summary>
	/// The reward kind of a level (mst_level.item_type).
	/// </summary>
	public enum ItemType : int
	{
		Coin = 1,
		Diamond = 2,
	}

	public SimpleSQLManager dbManager;

	/// <summary>
	/// The row of one level, or null past the last level.
	/// </summary>
	public Mst_Level GetLevel(int level)
	{
		List<Mst_Level> list = dbManager.Query<Mst_Level>("SELECT * FROM mst_level WHERE level = ?;", level);
		return list.Count > 0 ? list[0] : null;
	}

	public List<Mst_Cat> GetCatList()
	{
		return dbManager.Query<Mst_Cat>("SELECT * FROM mst_cat ORDER BY image_id;");
	}

	public List<Mst_Skill> GetSkillList()
	{
		return dbManager.Query<Mst_Skill>("SELECT * FROM mst_skill ORDER BY id;");
	}

	/// <summary>
	/// The coins for clearing a stage with a number of stars; 0 when no row applies.
	/// </summary>
	public int GetStageCoin(int stageNo, int star)
	{
		List<Mst_Stage_Coin> list = dbManager.Query<Mst_Stage_Coin>("SELECT * FROM mst_stage_coin WHERE stage_from <= ? AND star = ? ORDER BY stage_from DESC LIMIT 1;", stageNo, star);
		return list.Count > 0 ? list[0].coin : 0;
	}
}
