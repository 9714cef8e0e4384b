/*
 * Redraws one collection slot every frame from its id, color and owned count. A count of 0 or less
 * shows a black silhouette with no label; otherwise a count of 3, for example, shows "X3".
 */
using UnityEngine;

public class CollectionObject : MonoBehaviour {
	public UISprite sprite;
	public UILabel numLabel;

	public int itemId;
	public int itemColor;
	public int itemNo;

	// Update is called once per frame
	void Update () {
		sprite.spriteName = "collection_" + itemId + "_" + itemColor;
		sprite.color = Color.white;

		numLabel.text = "X" + itemNo;

		if(itemNo <= 0){
			sprite.color = Color.black;
			numLabel.text = string.Empty;
		}
	}
}
