using UnityEngine;

/// <summary>
/// Tells about a dog's locked skill: what it does and its cool-down.
/// </summary>
public class CatSkillUnlockWindow : MonoBehaviour
{
	const string SaveSkillCatTapKey = "SaveSkillCatTap";

	public MessageWindow window;
	public UISprite catSprite;
	public UILabel skillLabel;
	public UILabel coolTimeLabel;

	/// <summary>
	/// True once a locked skill was tapped; the hint balloons of the list go away then.
	/// </summary>
	public bool SaveSkillCatTap
	{
		get { return PlayerPrefs.GetInt(SaveSkillCatTapKey, 0) != 0; }
	}

	public void OpenUnlockWindow(CatIcon icon)
	{
		PlayerPrefs.SetInt(SaveSkillCatTapKey, 1);

		catSprite.atlas = MainManager.instance.catAtlasList.GetAtlas(icon.catManager.catNo);
		catSprite.spriteName = CatManager.GetImageName(icon.catManager.catNo, CatManager.FlipType.Default);

		skillLabel.text = string.Empty;
		coolTimeLabel.text = string.Empty;
		if(icon.mstCat != null && icon.mstCat.skill_id >= 1 && icon.mstCat.skill_id <= SaveData.instance.skillList.Count)
		{
			Mst_Skill skill = SaveData.instance.skillList[icon.mstCat.skill_id - 1];
			skillLabel.text = MainManager.instance.GetLanguageIsJapanese() ? skill.description : skill.description_en;
			coolTimeLabel.text = (skill.cool_time / (60 * 60)).ToString("00") + ":" + (skill.cool_time / 60 % 60).ToString("00") + ":" + (skill.cool_time % 60).ToString("00");
		}

		window.Open();
	}
}
