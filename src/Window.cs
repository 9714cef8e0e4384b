/*
 * Animates a popup window open and closed by tweening its local Y scale with iTween. Open and
 * Close are refused while the window is already in that state or while a tween is running. When a
 * tween completes, iTween calls OpenTweenFinish or CloseTweenFinish by name; these show or hide
 * tweenInvisibleObjects, raise openFinish and send the configured messages to sendGameObjects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Window : MonoBehaviour {

	// 表示、非表示にするときにかかる時間
	public float openCloseTime;

    // ウィンドウが表示されている時に表示するオブジェクト
    public List<GameObject> tweenInvisibleObjects;

	// ウィンドウが開いたり閉じたときに通知するオブジェクト
	public List<SendGameObject> sendGameObjects;

	// OpenTween終了時のイベント
	public Action openFinish;

	// ウィンドウが開いているフラグ
	public bool openFlag;

	// オープンとクローズのトゥイーンが終了したか
	private bool tweenFinish = true;

	/// <summary>
	/// Init runs on Awake so the window starts active but collapsed to zero height.
	/// </summary>
	private void Awake()
	{
		Init();
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        // Hiding is done by Y scale rather than by deactivation, so the object stays active.
        if(!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
        this.transform.localScale = new Vector3(1.0f, 0, 1.0f);

	    // 非表示にするオブジェクトを非表示にする
	    for(int i = 0; i < this.tweenInvisibleObjects.Count; i++)
	    {
	        // tweenInvisibleObjects and sendGameObjects must be non-null lists, because every loop
	        // reads Count without a check.
	        this.tweenInvisibleObjects[i].gameObject.SetActive(false);
	    }
    }

	/// <summary>
	/// ウィンドウの表示
	/// </summary>
	public void Open()
	{
		if(this.openFlag || !this.tweenFinish)
			return;

		this.openFlag = true;
		this.tweenFinish = false;

		// The tween starts from a tiny non-zero height, not exactly 0, and scales up to 1.
		this.transform.localScale = new Vector3(1.0f, 0.00001f, 1.0f);
		Hashtable ht = new Hashtable();
		ht.Add("y", 1f);
		ht.Add("time", this.openCloseTime);
		ht.Add("islocal", true);
		ht.Add("easetype", iTween.EaseType.linear);
		// Completion callbacks are looked up by method name on this object, so renaming
		// OpenTweenFinish or CloseTweenFinish breaks the tweenFinish reset.
		ht.Add("oncomplete", "OpenTweenFinish");
		ht.Add("oncompletetarget", this.gameObject);
		iTween.ScaleTo(this.gameObject, ht);

	}

	/// <summary>
	/// ウィンドウ表示トゥイーンが終了したとき
	/// </summary>
	private void OpenTweenFinish()
	{
		// 表示するオブジェクトを表示する
		for(int i = 0; i < this.tweenInvisibleObjects.Count; i++)
		{
		    this.tweenInvisibleObjects[i].gameObject.SetActive(true);
		}

		// 終了通知
		if(this.openFinish != null)
		{
			openFinish();
		}

		// 通知するゲームオブジェクト
		for(int i = 0; i < this.sendGameObjects.Count; i++)
		{
			if(!string.IsNullOrEmpty(this.sendGameObjects[i].openCompleteSendMethod))
			{
				this.sendGameObjects[i].gameObject.SendMessage(this.sendGameObjects[i].openCompleteSendMethod);
			}
		}
		
		// tweenFinish is cleared last, so a Close called from openFinish or from a sent message is
		// refused because the tween still counts as running.
		this.tweenFinish = true;
	}

	/// <summary>
	/// ウィンドウを閉じる
	/// </summary>
	public void Close()
	{
		if(!this.openFlag || !this.tweenFinish)
			return;

		this.openFlag = false;
		this.tweenFinish = false;

		Hashtable ht = new Hashtable();
		ht.Add("y", 0.00001f);
		ht.Add("time", this.openCloseTime);
		ht.Add("islocal", true);
		ht.Add("easetype", iTween.EaseType.linear);
		ht.Add("oncomplete", "CloseTweenFinish");
		ht.Add("oncompletetarget", this.gameObject);
		iTween.ScaleTo(this.gameObject, ht);

		// 非表示にするオブジェクトを非表示にする
		for(int i = 0; i < this.tweenInvisibleObjects.Count; i++)
		{
			// Content is hidden at the start of closing, before the window shrinks, and
			// CloseTweenFinish hides it again.
			this.tweenInvisibleObjects[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// ウィンドウ非表示トゥイーンが終了したとき
	/// </summary>
	private void CloseTweenFinish()
	{
		// 非表示にするオブジェクトを非表示にする
		for(int i = 0; i < this.tweenInvisibleObjects.Count; i++)
		{
			this.tweenInvisibleObjects[i].gameObject.SetActive(false);
		}
		
		// 通知するゲームオブジェクト
		for(int i = 0; i < this.sendGameObjects.Count; i++)
		{
			if(!string.IsNullOrEmpty(this.sendGameObjects[i].closeCompleteSendMethod))
			{
				// SendMessage with default options logs an error when the target has no method of
				// that name.
				this.sendGameObjects[i].gameObject.SendMessage(this.sendGameObjects[i].closeCompleteSendMethod);
			}
		}
		
		this.tweenFinish = true;
	}
	
	[System.Serializable]
	public class SendGameObject
	{
		// 通知するゲームオブジェクト
		public GameObject gameObject;
		
		// 開いたときに通知するメソッド名
		public string openCompleteSendMethod;
		
		// 閉じたときに通知するメソッド名
		public string closeCompleteSendMethod;
	}
}
