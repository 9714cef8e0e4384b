using UnityEngine;

/// <summary>
/// The button that shows the dog picked for its skill.
/// </summary>
public class CatSkillButton : MonoBehaviour
{
	public UISprite catSprite;
	public UILabel nameLabel;

	/// <summary>
	/// Shows dog item on the button, or no dog when showFlag is off.
	/// </summary>
	public void SetCat(Tbl_User_Item item, bool showFlag)
	{
		catSprite.gameObject.SetActive(showFlag && item != null);
		if(!showFlag || item == null)
		{
			nameLabel.text = string.Empty;
			return;
		}

		catSprite.atlas = MainManager.instance.catAtlasList.GetAtlas(item.item_id);
		catSprite.spriteName = CatManager.GetImageName(item.item_id, CatManager.FlipType.Default);
		nameLabel.text = item.name != string.Empty ? item.name : CatSelectWindow.GetDefaultName(item.item_id);
	}
}
