/*
 * Shows a scrollable window with two tabs: the current gift list and the gift history. Both are
 * fetched from the server by device id. GetList and GetHistory each flip historyFlag, destroy that
 * tab's old rows, reset the panel's scroll, hide the other tab's rows and start a request. The
 * request's callback parses the reply into Data and passes it to CreateIndex, which clones
 * indexOriginal into one row per present. historyFlag is the shared state: each fetch returns at
 * once when its tab is already selected. Update then drives the two NEW labels from the gift rows'
 * getFlag values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW;
using ObveZa.MonoBehaviour.WWW.Json;

public class GiftWinodw : MonoBehaviour {

	#region public params

	/// <summary>
	/// Captured in Start before the first fetch. Both tab switches restore the panel to this
	/// position and to the clip offset below, so each new list starts from the initial scroll.
	/// </summary>
	private  Vector3   draggablePanelDefaultPosition;			// 初期値
	private  Vector2   draggablePanelDefaultClipOffset;			// 初期値

	public   UIPanel   draggablePanel;							// 動かすパネル 
	public   UISprite  giftTabSprite;							// タブスプライト
	public   UISprite  recordTabSprite;							// タブスプライト
	public   UILabel   giftTabLabel;							// タブラベル
	public   UILabel   recordTabLabel;							// タブラベル
	public   MessageWindow  messageWindow;						// メッセージウィンドウ
	/// <summary>
	/// Inactive template row. CreateIndex clones it for each present, so its parent, scale and
	/// position decide where rows appear.
	/// </summary>
	public   GiftIndex indexOriginal;							// インデックスの原型

	#endregion

	#region private params

	private JsonOperation jsonOperation;						// データベース

	/// <summary>
	/// Vertical step between rows: row n sits n * 105 units below the template, e.g. the third row
	/// (n = 2) sits 210 below.
	/// </summary>
	private const float indexHeight = 105f;	   // 1インデックスの高さ

	/// <summary>
	/// Rows of the gift tab, which Update reads for the NEW labels; indexHistoryList holds the
	/// history tab's rows the same way.
	/// </summary>
	private List<GiftIndex> indexList = new List<GiftIndex>();	// リストの保存
	private List<GiftIndex> indexHistoryList = new List<GiftIndex>();	// リストの保存
	/// <summary>
	/// True while the history tab is selected. Starting at true lets the GetList call in Start pass
	/// its guard and load the gift tab.
	/// </summary>
	private bool historyFlag = true;							// 履歴フラグ

	// json
	[Serializable]
	public class Data{
		int page_max;
		public Present[] present_list;
		[Serializable]
		public class Present{
			public int id;
			public int userId;
			public int senderId;
			public int presentType;
			public int elementId;
			public int elementVolume;
			public int isPending;
			public string insertDatetime;
			public string presentGetTime;
			public string userMessage;
		}
	}

	#endregion

    public GameObject openButton;
    public UILabel newLabel;
    public UILabel newLabel2;

    #region Unity function

    void Start () {
		// 原型を非表示
		if (indexOriginal.gameObject.activeSelf) {
			indexOriginal.gameObject.SetActive (false);
		}

		// 初期位置の記憶
		draggablePanelDefaultPosition = draggablePanel.transform.localPosition;
		draggablePanelDefaultClipOffset = draggablePanel.clipOffset;
		// リストの取得
		GetList ();
	}

	void Update() {
		// NEW更新
		if (indexList.Count > 0) {
			// Any unclaimed row (getFlag false) shows both NEW labels and ends Update early. Only
			// when every row has getFlag true are both hidden; with no rows the labels are left as
			// they are.
			for(int i = 0; i < indexList.Count; i++) {
				if (indexList [i].getFlag == false) {
					newLabel.gameObject.SetActive(true);
					newLabel2.gameObject.SetActive(true);
					return;
				}
			}
			newLabel.gameObject.SetActive(false);
			newLabel2.gameObject.SetActive(false);
		}
	}

	void LateUpdate() {
	}

	/// <summary>
	/// タブの色を変更
	/// </summary>
	private void ChangeTabColor() {
		// ギフトタブ
		giftTabSprite.color = historyFlag ? Color.gray : Color.white;
		// The selected tab is drawn white and the other gray: with historyFlag false the gift tab
		// is white and the record tab gray.
		giftTabLabel.color = historyFlag ? Color.gray : Color.white;
		// 記録タブ
		recordTabSprite.color = !historyFlag ? Color.gray : Color.white;
		recordTabLabel.color = !historyFlag ? Color.gray : Color.white;
	}

	/// <summary>
	/// ギフト通信
	/// </summary>
	void GetList() {
		// When the gift tab is already selected the call does nothing, so ClickOpenButton
		// refetches only after the history tab was chosen.
		if (historyFlag == false) return;
		// フラグ
		historyFlag = false;
		// 色を変える
		ChangeTabColor ();
		// 記録を削除
		for (int i = 0; i < indexList.Count; i++) {
			// Old rows are destroyed and the list cleared before the request, so GetListSuccess
			// appends to an empty indexList.
			Destroy(indexList[i].gameObject);
		}
		indexList.Clear ();

		// 慣性を切って初期位置に戻す
		if(draggablePanel.GetComponent<SpringPanel>() != null) {
			// A SpringPanel still animating would keep moving the panel after the reset below, so
			// it is switched off first.
			draggablePanel.GetComponent<SpringPanel>().enabled = false;
		}
		draggablePanel.transform.localPosition = draggablePanelDefaultPosition;
		// Position and clipOffset are restored together so the clipped area stays aligned with the
		// panel's content.
		draggablePanel.clipOffset = draggablePanelDefaultClipOffset;

		// 記録を非表示
		HideIndexList (indexHistoryList);

		// 通信
		jsonOperation = JsonManager.Create("https://server.example/user/requestPresentList", GetListSuccess, "device_id", Global.deviceId);
		jsonOperation.Start ();
	}
	/// <summary>
	/// Reads from jo, the operation that completed, so a later request does not affect this parse.
	/// </summary>
	void GetListSuccess(JsonOperation jo) {
		// 初期化
		Data dt = jo.GetJson<Data>();
		// インデックスを作成
		CreateIndex (dt, indexList);
		// Gift rows show no get time, so the text CreateIndex put there is cleared.
		for(int i = 0; i < indexList.Count; i++) {
			indexList [i].getTimeLabel.text = string.Empty;
		}

		// NEW更新
		bool active = indexList.Count > 0;
		// Here only newLabel follows whether any gift exists; Update then sets both labels by
		// getFlag.
		if (newLabel.gameObject.activeSelf != active) {
			newLabel.gameObject.SetActive(active);
		}

		if (indexList.Count > 0) {
			// Stored only when at least one gift exists; an empty reply leaves the stored value as
			// it was.
			PlayerPrefs.SetInt("plesentIconActive", 1);
		}
	}

	/// <summary>
	/// 記録取得
	/// </summary>
	void GetHistory() {
		
		// Mirrors GetList's guard: does nothing while the history tab is already selected.
		if (historyFlag == true) return;
		// フラグ
		historyFlag = true;
		// 色を変える
		ChangeTabColor ();
		// 記録を削除
		for (int i = 0; i < indexHistoryList.Count; i++) {
			Destroy(indexHistoryList[i].gameObject);
		}
		indexHistoryList.Clear ();

		// 慣性を切って初期位置に戻す
		if(draggablePanel.GetComponent<SpringPanel>() != null) {
			draggablePanel.GetComponent<SpringPanel>().enabled = false;
		}
		draggablePanel.transform.localPosition = draggablePanelDefaultPosition;
		draggablePanel.clipOffset = draggablePanelDefaultClipOffset;

		// 記録を非表示
		HideIndexList (indexList);

		// 通信
		jsonOperation = JsonManager.Create("https://server.example/user/requestPresentHistory", GetHistorySuccess, "device_id", Global.deviceId);
		jsonOperation.Start ();
	}
	void GetHistorySuccess(JsonOperation jo) {
		// 初期化
		Data dt = jo.GetJson<Data>();
		// インデックスを作成
		CreateIndex (dt, indexHistoryList);
		for(int i = 0; i < indexHistoryList.Count; i++) {
			// History rows are passed through GiftIndex.Hide and show no insert time, only the get
			// time.
			indexHistoryList [i].Hide ();
			indexHistoryList [i].insertTimeLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// インデックスリストの非表示
	/// </summary>
	/// <param name="hideIndexList">非表示にするリスト</param>
	void HideIndexList(List<GiftIndex> hideIndexList) {
		
		for (int i = 0, max = hideIndexList.Count; i < max; i++) {
			// Null entries are skipped; Unity's overloaded null check also treats destroyed rows
			// as null.
			if (hideIndexList [i] == null)
				continue;
			hideIndexList [i].gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// インデックス作成
	/// </summary>
	/// <param name="data">リストデータ</param>
	/// <param name="indexList">インデックスリストの格納場所</param>
	void CreateIndex(Data data, List<GiftIndex> indexList) {
		// データがある場合
		if (this == null)
			return;
		// The check above uses Unity's overloaded comparison, so a window destroyed before the
		// reply arrives stops there. A reply with no data or no present_list builds no rows.
		if (data == null || data.present_list == null)
			return;
		// リストを作って表示する
		for (int i = 0; i < data.present_list.Length; i++) {
			
			// 格納場所
			GiftIndex index = Instantiate(indexOriginal);
			// 位置やスケールなどを元に戻す
			index.transform.parent = indexOriginal.transform.parent;
			// Assigning transform.parent keeps the world transform, so local scale and position
			// are set again from the template afterwards.
			index.transform.localScale = indexOriginal.transform.localScale;
			// Rows stack downward by the list's current count, so rows added to a non-empty list
			// continue below the existing ones.
			index.transform.localPosition = indexOriginal.transform.localPosition + indexHeight * (float)indexList.Count * Vector3.down;
			// The clone inherits the template's inactive state, so it must be switched on.
			index.gameObject.SetActive (true);
			// テキスト
			index.textLabel.text = data.present_list [i].userMessage;
			// 挿入時間
			index.insertTimeLabel.text = data.present_list[i].insertDatetime;
			// 取得時間
			index.getTimeLabel.text = data.present_list[i].presentGetTime;
			// イベントID
			index.id = data.present_list [i].id;
			// ギフトの種類
			index.presentType = data.present_list [i].presentType;
			// ギフトの対象ID
			index.elementId = data.present_list [i].elementId;
			// ギフトの量
			index.elementVolume = data.present_list [i].elementVolume;
			// 取得数
			index.getCountLabel.text =  index.elementVolume.ToString ();
			// アイコン
			BuyDiamondWindow.SetSpriteName (index.icon, (BuyDiamondWindow.Category)index.presentType, index.elementId);
			// When BuyDiamondWindow.SetSpriteName leaves no sprite name for this type and element,
			// the row is passed to NotSupport and its get button is destroyed.
			if (string.IsNullOrEmpty (index.icon.spriteName)) {
				BuyDiamondWindow.NotSupport (index.icon, index.textLabel);
				Destroy (index.getButton.gameObject);
			}
			// リスト追加
			indexList.Add(index);
		}
	}
	#endregion

	/// <summary>
	/// オープンボタン押下
	/// </summary>
	void ClickOpenButton() {
		// Tab texts are set each time the window opens, following the current language.
		giftTabLabel.text = MainManager.instance.GetLanguageIsJapanese(true) ? "プレゼント" : "GIFT";
		recordTabLabel.text = MainManager.instance.GetLanguageIsJapanese(true) ? "りれき" : "RECORD";

		messageWindow.openFlag = true;
		GetList ();
	}
}
