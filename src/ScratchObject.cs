/*
 * One scratch card. A click pays ScratchPrice coins, logs the spend to the server and starts an
 * animation that steps through the silver seal frames and then fades the seal. After that, the
 * card reports its item to the manager.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class ScratchObject : MonoBehaviour {
	public UISprite silver;
	public UISprite item;
	public int itemNo;
	public int itemColor;
	public ScratchManager manager;

	private int spritenum = 2;
	private bool animation = false;
	private float timer = 0;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		item.spriteName = "collection_" + itemNo + "_" + itemColor;

		if (animation) {
			timer += Time.deltaTime;
			// The frame advances every 0.1 s, so s_seal_2 to s_seal_7 show for about 0.6 s.
			if(timer > 0.1f){
				spritenum ++;
				timer = 0;
			}
			if(spritenum <= 7){
			silver.spriteName = "s_seal_" + spritenum;
			}else{
				// The fade removes 0.1 alpha per frame, so it ends after about ten frames. Alpha
				// stays at 0 until ScratchManager restores it.
				silver.alpha -= 0.1f;
				if(silver.alpha <= 0){
					spritenum = 2;
					animation = false;
					manager.GetItem(itemNo,itemColor);
				}
			}
		} else {
			silver.spriteName = "s_seal_1";
		}
	}

	void OnClick()
	{
		// Clicks are ignored during the animation, so a card is not charged twice.
		if (animation) {
			return;
		}
		if (SaveData.instance.data.coinNum >= CollectionManager.ScratchPrice) {
			SaveData.instance.data.coinNum -= CollectionManager.ScratchPrice;
			animation = true;
			List<string> keys = new List<string>();
			keys.Add("device_id");
			keys.Add(Global.deviceId);
			keys.Add("action_category");
			keys.Add("1");
			keys.Add("action_state01");
			// The balance has already been reduced, so adding the price back logs the amount
			// before the purchase. state02 logs the amount after it.
			keys.Add((SaveData.instance.data.coinNum + CollectionManager.ScratchPrice).ToString());
			keys.Add("action_state02");
			keys.Add(SaveData.instance.data.coinNum.ToString());
			keys.Add("action_state03");
			keys.Add(CollectionManager.ScratchPrice.ToString());
			keys.Add("app_ver");
			keys.Add("2");

			JsonOperation op = JsonManager.Create("https://api.example/history/insertUserAction_2", keys.ToArray());
			op.Start();
		} else {
			manager.errorWindow.Open();
		}
	}
}
