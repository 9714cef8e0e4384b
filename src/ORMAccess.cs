using System.Collections.Generic;
using UnityEngine;
using SimpleSQL;

/// <summary>
/// The player's own database: saved values, stage stars, owned items and the collection.
/// </summary>
public class ORMAccess : MonoBehaviour
{
	/// <summary>
	/// Owned item kinds. Cat is 1 and the furniture kinds follow it in the order of
	/// BuyDiamondWindow.Category (Bed 2 ... Hurdle 10), which callers cast from.
	/// </summary>
	public enum CategoryType : int
	{
		Cat = 1,
	}

	/// <summary>
	/// Where an owned item is: placed in the cage, or only owned.
	/// </summary>
	public enum UseFlagType : int
	{
		Cage1 = 0,
		Get = 1,
	}

	/// <summary>
	/// The world of a row of tbl_stage.
	/// </summary>
	public enum StageType : int
	{
		Normal = 0,
		Difficult,
		Difficult2,
		Event1,
		Saturday_Sunday,
		Monday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
	}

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

	/// <summary>
	/// The stars of one world, in stage order (index 0 is stage 1).
	/// </summary>
	public List<int> GetStageStars(StageType type)
	{
		List<Tbl_Stage> rows = dbManager.Query<Tbl_Stage>("SELECT * FROM tbl_stage WHERE mode = ? ORDER BY stage_no;", (int)type);
		List<int> stars = new List<int>();
		for (int i = 0; i < rows.Count; i++)
		{
			stars.Add(rows[i].star);
		}
		return stars;
	}

	/// <summary>
	/// Writes the stars of one world; rows past the end of the list are removed.
	/// </summary>
	public void UpdateStageStars(StageType type, List<int> stars)
	{
		for (int i = 0; i < stars.Count; i++)
		{
			dbManager.Execute("INSERT OR REPLACE INTO tbl_stage (mode, stage_no, star) VALUES (?, ?, ?);", (int)type, i + 1, stars[i]);
		}
		dbManager.Execute("DELETE FROM tbl_stage WHERE mode = ? AND stage_no > ?;", (int)type, stars.Count);
	}

	public void ResetDifficult2Stage()
	{
		dbManager.Execute("UPDATE tbl_stage SET star = 0 WHERE mode = ?;", (int)StageType.Difficult2);
	}

	public void BeginTransaction()
	{
		dbManager.BeginTransaction();
	}

	public void Commit()
	{
		dbManager.Commit();
	}

	public void Rollback()
	{
		dbManager.Rollback();
	}

	/// <summary>
	/// The collection pieces owned: item_id the piece, state02 its colour, state01 how many.
	/// </summary>
	public List<Tbl_User_Item> GetCollection()
	{
		return dbManager.Query<Tbl_User_Item>("SELECT item_id, color AS state02, num AS state01 FROM tbl_user_collection ORDER BY item_id, color;");
	}

	/// <summary>
	/// Adds one of a collection piece; true when it is the first of its kind and colour.
	/// </summary>
	public bool UpdateCollection(int itemNo, int itemColor)
	{
		int changed = dbManager.Execute("UPDATE tbl_user_collection SET num = num + 1 WHERE item_id = ? AND color = ?;", itemNo, itemColor);
		if (changed > 0)
		{
			return false;
		}
		dbManager.Execute("INSERT INTO tbl_user_collection (item_id, color, num) VALUES (?, ?, 1);", itemNo, itemColor);
		return true;
	}

	public List<Tbl_User_Item> GetDataItemList(CategoryType type)
	{
		return dbManager.Query<Tbl_User_Item>("SELECT * FROM tbl_user_item WHERE category = ? ORDER BY item_id, state03;", (int)type);
	}

	/// <summary>
	/// One owned item by kind and number (state03), or null when the player has none.
	/// </summary>
	public Tbl_User_Item GetDataItemOne(CategoryType type, int itemId, int identityNo)
	{
		List<Tbl_User_Item> list = dbManager.Query<Tbl_User_Item>("SELECT * FROM tbl_user_item WHERE category = ? AND item_id = ? AND state03 = ?;", (int)type, itemId, identityNo);
		return list.Count > 0 ? list[0] : null;
	}

	/// <summary>
	/// Adds an owned item; its number (state03) is the next free one of its kind. Returns the row.
	/// </summary>
	public Tbl_User_Item InsertDataItem(CategoryType type, int itemId, UseFlagType useFlag)
	{
		List<Tbl_User_Item> list = dbManager.Query<Tbl_User_Item>("SELECT * FROM tbl_user_item WHERE category = ? AND item_id = ? ORDER BY state03 DESC LIMIT 1;", (int)type, itemId);
		int identityNo = list.Count > 0 ? list[0].state03 + 1 : 0;
		dbManager.Execute("INSERT INTO tbl_user_item (category, item_id, use_flag, name, state03) VALUES (?, ?, ?, '', ?);", (int)type, itemId, (int)useFlag, identityNo);
		return GetDataItemOne(type, itemId, identityNo);
	}

	public void UpdateName(CategoryType type, int itemId, int identityNo, string name)
	{
		dbManager.Execute("UPDATE tbl_user_item SET name = ? WHERE category = ? AND item_id = ? AND state03 = ?;", name, (int)type, itemId, identityNo);
	}

	public void UpdateItemUseFlag(CategoryType type, int itemId, int identityNo, UseFlagType useFlag)
	{
		dbManager.Execute("UPDATE tbl_user_item SET use_flag = ? WHERE category = ? AND item_id = ? AND state03 = ?;", (int)useFlag, (int)type, itemId, identityNo);
	}
}
