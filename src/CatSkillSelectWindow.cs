using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Picks the dog whose skill goes with the player: a list of the dogs the player has, each with
/// its skills and cool-down; a dog whose skill is locked opens the skill-unlock window instead.
/// </summary>
public class CatSkillSelectWindow : MonoBehaviour
{
	// 選ばれているスキルのわんこ（ほかの画面が読む）
	public static Tbl_User_Item UseCat;

	public MessageWindow catSelectWindow;
	public CatSkillButton catSkillButton;
	public CatIcon iconBase;
	public List<CatIcon> iconList = new List<CatIcon>();

	public float iconSpace = 110f;

	public int SaveSkillCatNo;
	public int SaveSkillCatIdentity;

	void Start()
	{
		List<Tbl_User_Item> userCatList = SaveData.instance.userCatList;
		for(int i = 0; i < userCatList.Count; i++)
		{
			Mst_Cat mstCat = SaveData.instance.SearchCat(userCatList[i].item_id);
			if(mstCat == null)
			{
				continue;
			}

			CatIcon icon = (Instantiate(iconBase.gameObject) as GameObject).GetComponent<CatIcon>();
			icon.transform.parent = iconBase.transform.parent;
			icon.transform.localScale = iconBase.transform.localScale;
			icon.transform.localPosition = iconBase.transform.localPosition + Vector3.down * (iconSpace * iconList.Count);
			CatSelectWindow.SetIcon(icon, mstCat, userCatList[i]);
			icon.skill = true;
			icon.gameObject.name = "SkillIcon" + mstCat.image_id + (userCatList[i].state03 > 0 ? "_" + userCatList[i].state03 : string.Empty);
			iconList.Add(icon);
		}
		iconBase.gameObject.SetActive(false);

		catSkillButton.SetCat(UseCat, UseCat != null);
	}

	public void Open()
	{
		catSelectWindow.Open();
	}
}
