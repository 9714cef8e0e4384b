using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The current world (mode), the stage and map page chosen in it, and the star lists behind them.
/// Story and difficult stars live in SaveData; the weekday and event worlds keep theirs in
/// PlayerPrefs.
/// </summary>
public static class WorldManager
{
	public enum Mode
	{
		Normal,
		Story,
		Tutorial,
		Difficult,
		Event1,
		Saturday_Sunday,
		Monday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
	}

	// 現在のワールド
	public static Mode worldMode = Mode.Normal;

	// 戻り先のワールド
	private static Mode prevWorldMode = Mode.Normal;

	// ワールドごとの選択中ステージ番号（1から）
	private static Dictionary<Mode, int> stageNumbers = new Dictionary<Mode, int>();

	// ワールドごとのマップのページ番号（未設定は-1）
	private static Dictionary<Mode, int> worldNumbers = new Dictionary<Mode, int>();

	// SaveDataにないワールドの星
	private static Dictionary<Mode, List<int>> otherStars = new Dictionary<Mode, List<int>>();

	private const string StageStarsKey = "WorldStageStars_";

	public static void SetWorld(Mode mode)
	{
		if(worldMode != mode)
		{
			prevWorldMode = worldMode;
		}
		worldMode = mode;
	}

	public static void SetPrevWorld()
	{
		worldMode = prevWorldMode;
	}

	public static int GetStageNumber()
	{
		int number;
		return stageNumbers.TryGetValue(worldMode, out number) ? number : 1;
	}

	public static void SetStageNumber(int number)
	{
		stageNumbers[worldMode] = number;
	}

	/// <summary>
	/// The stage as the server counts it: the world's index times 1000 plus the stage number, so
	/// story stages keep their own numbers.
	/// </summary>
	public static int GetStageNumberAsServer()
	{
		return (int)worldMode * 1000 + GetStageNumber();
	}

	public static int GetWorldNumber()
	{
		int number;
		return worldNumbers.TryGetValue(worldMode, out number) ? number : -1;
	}

	public static void SetWorldNumber(int number)
	{
		worldNumbers[worldMode] = number;
	}

	public static string GetStageData(int stageIndex, StageData.DataOffset offset)
	{
		// StageData.data holds the normal world in an older layout with no 25-cell board; until its
		// rows come in the current layout, a normal stage reads the same row of the difficult table.
		if(worldMode == Mode.Difficult || StageData.Get(stageIndex, StageData.DataOffset.Blocks).Length < 25)
		{
			return DifficultStageData.Get(stageIndex, offset);
		}
		return StageData.Get(stageIndex, offset);
	}

	public static int GetStageTotal()
	{
		if(worldMode == Mode.Difficult)
		{
			return DifficultStageData.stageTotal;
		}
		return StageData.stageTotal;
	}

	public static List<int> GetStageStars()
	{
		return GetStageStars(worldMode);
	}

	private static List<int> GetStageStars(Mode mode)
	{
		switch(mode)
		{
		case Mode.Normal:
		case Mode.Story:
		case Mode.Tutorial:
			return SaveData.instance.data.stageStars;
		case Mode.Difficult:
			return SaveData.instance.stageStarsData.difficult;
		}

		List<int> stars;
		if(!otherStars.TryGetValue(mode, out stars))
		{
			stars = new List<int>();
			string saved = PlayerPrefs.GetString(StageStarsKey + mode, string.Empty);
			for(int i = 0; i < saved.Length; ++i)
			{
				stars.Add(saved[i] - '0');
			}
			otherStars[mode] = stars;
		}
		return stars;
	}

	public static int GetStageStarsCount()
	{
		return GetStageStars().Count;
	}

	public static int getStageStarsNum()
	{
		return getStageStarsNum(worldMode);
	}

	public static int getStageStarsNum(Mode mode)
	{
		int total = 0;
		List<int> stars = GetStageStars(mode);
		for(int i = 0; i < stars.Count; ++i)
		{
			total += stars[i];
		}
		return total;
	}

	/// <summary>
	/// Stars of every world; Story and Tutorial share Normal's list and count once.
	/// </summary>
	public static int getStageStarsNumAll()
	{
		int total = 0;
		foreach(Mode mode in System.Enum.GetValues(typeof(Mode)))
		{
			if(mode == Mode.Story || mode == Mode.Tutorial)
			{
				continue;
			}
			total += getStageStarsNum(mode);
		}
		return total;
	}

	/// <summary>
	/// Replaces the current world's star list with stars and saves it.
	/// </summary>
	public static void SaveStarData(List<int> stars, int stageNumber, int starNum)
	{
		List<int> current = GetStageStars();
		if(!ReferenceEquals(current, stars))
		{
			current.Clear();
			current.AddRange(stars);
		}

		if(worldMode == Mode.Difficult)
		{
			// difficult2 has one mark per difficult stage that has been cleared.
			List<int> difficult2 = SaveData.instance.stageStarsData.difficult2;
			while(difficult2.Count < current.Count)
			{
				difficult2.Add(0);
			}
		}

		SaveWorld(worldMode);
	}

	public static void SaveStarDataDifficult2(int stageNumber, int value)
	{
		List<int> difficult2 = SaveData.instance.stageStarsData.difficult2;
		while(difficult2.Count < stageNumber)
		{
			difficult2.Add(0);
		}
		difficult2[stageNumber - 1] = value;
		SaveData.instance.Save();
	}

	private static void SaveWorld(Mode mode)
	{
		List<int> stars;
		if(otherStars.TryGetValue(mode, out stars))
		{
			PlayerPrefs.SetString(StageStarsKey + mode, string.Join(string.Empty, stars));
			return;
		}
		SaveData.instance.Save();
	}

	/// <summary>
	/// Mode under its older name: WORLD_MODE is the normal world.
	/// </summary>
	public static class WorldMode
	{
		public const Mode WORLD_MODE = Mode.Normal;
	}
}
