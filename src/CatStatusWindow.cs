using UnityEngine;

/// <summary>
/// The status of one dog: its name and its size. While it is open the dog list takes no taps.
/// </summary>
public class CatStatusWindow : MonoBehaviour
{
	public MessageWindow catStatusWindow;
	public UISprite catSprite;
	public UILabel nameLabel;
	public UILabel scaleLabel;

	/// <summary>
	/// Opens the status of dog (catNo, identityNo); scale is its size in percent.
	/// </summary>
	public void Open(int catNo, int identityNo, int scale)
	{
		Tbl_User_Item item = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, catNo, identityNo);
		nameLabel.text = item != null && item.name != string.Empty ? item.name : CatSelectWindow.GetDefaultName(catNo);
		scaleLabel.text = scale + "%";
		catSprite.atlas = MainManager.instance.catAtlasList.GetAtlas(catNo);
		catSprite.spriteName = CatManager.GetImageName(catNo, CatManager.FlipType.Default);
		catStatusWindow.Open();
	}
}
