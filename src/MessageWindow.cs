using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A dialog whose body (window) shows while openFlag is set. Callers open it with Open or by
/// setting openFlag, and close it with Close or by clearing openFlag; the change shows on the next
/// Update. With autoCloseTime above zero it closes by itself that many seconds after opening.
/// </summary>
public class MessageWindow : MonoBehaviour
{
	// ウィンドウ本体
	public GameObject window;

	// 本文
	public UILabel textMesh;

	// タイトル
	public UILabel titleLabel;

	// 閉じた後にタップを止めるフィルター（開くときに消す）
	public GameObject endMyFillter;

	// 閉じ終わったときに通知する
	public List<CallMethod> closeFinishMethodList = new List<CallMethod>();

	// 自動で閉じるまでの秒数（0以下は閉じない）
	public float autoCloseTime;

	// ウィンドウが開いているフラグ
	public bool openFlag;

	// 本体を表示しているか
	private bool shown;

	private float autoCloseTimer;

	public string text
	{
		get { return textMesh != null ? textMesh.text : string.Empty; }
		set { if(textMesh != null) textMesh.text = value; }
	}

	void Awake()
	{
		if(window == null)
		{
			window = new GameObject("window");
			window.transform.parent = this.transform;
		}
		if(!openFlag)
		{
			window.SetActive(false);
		}
	}

	void Update()
	{
		if(openFlag && !shown)
		{
			Show();
		}
		else if(!openFlag && shown)
		{
			Hide();
		}

		if(shown && autoCloseTime > 0)
		{
			autoCloseTimer += Time.deltaTime;
			if(autoCloseTimer >= autoCloseTime)
			{
				Close();
			}
		}
	}

	public void Open()
	{
		openFlag = true;
		if(!shown)
		{
			Show();
		}
	}

	public void Close()
	{
		openFlag = false;
		if(shown)
		{
			Hide();
		}
	}

	public bool GetWindowActiveInHierarchy()
	{
		return window != null && window.activeInHierarchy;
	}

	/// <summary>
	/// Sets a new auto-close time and counts it from now.
	/// </summary>
	public void UpdateautoCloseTimer(float time)
	{
		autoCloseTime = time;
		autoCloseTimer = 0;
	}

	private void Show()
	{
		shown = true;
		autoCloseTimer = 0;
		if(endMyFillter != null)
		{
			endMyFillter.SetActive(false);
		}
		window.SetActive(true);
	}

	private void Hide()
	{
		shown = false;
		window.SetActive(false);
		for(int i = 0; i < closeFinishMethodList.Count; ++i)
		{
			closeFinishMethodList[i].Send();
		}
	}
}
