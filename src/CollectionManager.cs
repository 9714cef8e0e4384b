/*
 * Builds the collection shelf once, as 30 racks of three color variants cloned from a template. On
 * each enable it fills every item's owned count from the stored collection records.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CollectionManager : MonoBehaviour {
	private List<Tbl_User_Item> currentCollectionList;
	public List<CollectionObject> collectionList = new List<CollectionObject>();

	public const int MaxCollection = 30;
	public const int MaxColor = 3;
	public const int ScratchPrice = 300;

	public Rack rackBase;

	void Start () {
		// This is re-read on every enable because OnEnable calls Start. Unity also calls Start
		// after the first OnEnable, so the first activation runs it twice, and the empty-list
		// check stops the racks from being built again.
		currentCollectionList = SaveData.instance.oRMAccess.GetCollection();

		int count = 1;

		/// コレクション生成
		if(collectionList.Count <= 0){
			for(int i = 0;i < MaxCollection;i++)
			{
				Rack item = (Instantiate(rackBase.gameObject) as GameObject).GetComponent<Rack>();
				item.transform.parent = rackBase.transform.parent;
				item.transform.localScale = rackBase.transform.localScale;
				// Each rack sits 130 units below the previous one. For example, rack 3 (i = 2) is
				// 260 below the template.
				item.transform.localPosition = new Vector3(rackBase.transform.localPosition.x, rackBase.transform.localPosition.y - (i*130), 1f);
				item.gameObject.name = "Rack" + (i + 1);
				item.item1.gameObject.name = "Item" + (i+1) + "_1";
				item.item1.itemColor = 1;
				item.item1.itemId = (i+1);
				collectionList.Add(item.item1);
				item.item2.gameObject.name = "Item" + (i+1) + "_2";
				item.item2.itemColor = 2;
				item.item2.itemId = (i+1);
				collectionList.Add(item.item2);
				item.item3.gameObject.name = "Item" + (i+1) + "_3";
				item.item3.itemColor = 3;
				item.item3.itemId = (i+1);
				collectionList.Add(item.item3);

				count++;
			}
			// The template is hidden so that only the clones show.
			rackBase.gameObject.SetActive(false);
		}
		SetItem ();
	}

	void OnEnable(){
		Start ();
	}

	void SetItem(){
		for (int i=0; i<collectionList.Count; i++) {
			// Indices 0 to 89 are the 90 built items. Anything beyond them is hidden.
			if(i <= 89){
				collectionList[i].gameObject.SetActive(true);
				collectionList[i].itemNo = 0;
				for(int j=0; j<currentCollectionList.Count; j++){
					// A record matches on item id and on state02 as the color, and its state01 is
					// the owned count. Items with no matching record show 0.
					if(collectionList[i].itemId == currentCollectionList[j].item_id && collectionList[i].itemColor == currentCollectionList[j].state02){
						collectionList[i].itemNo = (int)currentCollectionList[j].state01;
						break;
					}
				}
			}else{
				collectionList[i].gameObject.SetActive(false);
			}
		}
	}
}
