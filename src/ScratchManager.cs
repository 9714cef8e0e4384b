/*
 * Runs the scratch card screen. It lays out a 3 by 3 grid of ScratchObject cards cloned from a
 * template and gives each a random collection item. When a card reports a reveal through GetItem,
 * it shows the result window.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ObveZa.MonoBehaviour.WWW.Json;

public class ScratchManager : MonoBehaviour {

	public ScratchObject scratchBase;
	public MessageWindow getWindow;
	public MessageWindow errorWindow;
	public UISprite getItem;
	public GameObject newLabel;

	private int x = 128;
	private int y = 130;

	public List<ScratchObject> scratchList = new List<ScratchObject>();

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnEnable()
	{
		if(scratchList.Count < 9){
			for(int i = 0; i < 3;i++)
			{
				for(int j = 0; j < 3;j++)
				{
					ScratchObject item = (Instantiate(scratchBase.gameObject) as GameObject).GetComponent<ScratchObject>();
					item.transform.parent = scratchBase.transform.parent;
					item.transform.localScale = scratchBase.transform.localScale;
					// Columns step 128 units to the right and rows 130 units down from the
					// template.
					item.transform.localPosition = new Vector3(scratchBase.transform.localPosition.x + (j*x), scratchBase.transform.localPosition.y - (i*y), 1f);
					// Int Random.Range excludes its upper bound, giving items 1 to 30 and colors 1
					// to 3. This matches the collection's 30 items of three colors.
					item.itemNo = UnityEngine.Random.Range(1,31);
					item.itemColor = UnityEngine.Random.Range(1,4);
					scratchList.Add(item);
				}
			}
			scratchBase.gameObject.SetActive(false);
		}else{
			for(int i =0; i<scratchList.Count;i++){
				scratchList[i].itemNo = UnityEngine.Random.Range(1,31);
				scratchList[i].itemColor = UnityEngine.Random.Range(1,4);
				// Later enables re-roll the existing cards and restore the silver cover that the
				// reveal faded out.
				scratchList[i].silver.alpha = 1;
			}
		}
	}

	public void GetItem(int itemNo,int itemColor)
	{
		// The bool that UpdateCollection returns decides whether the new label shows.
		newLabel.SetActive(SaveData.instance.oRMAccess.UpdateCollection(itemNo, itemColor));
		getItem.spriteName = "collection_" + itemNo + "_" + itemColor;
		getWindow.Open ();
	}
}
