/*
 * Wraps Unity Ads as a singleton that can keep one show request waiting. Show stores a show action
 * in onShow, and it runs right away if an ad is ready. Otherwise the surviving instance's Update
 * polls readiness each frame, and if timeLimit seconds pass first, it drops the request and
 * reports Failed. The caller's result callback is kept in showResult and cleared after it is
 * called once.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour
{
	[SerializeField]
	protected bool testMode;
	[SerializeField]
	protected string appId = string.Empty;
	[SerializeField]
	protected float timeLimit = 3f;

	/// <summary>
	/// A non-null value means a request is waiting for an ad to become ready.
	/// </summary>
	protected static Action onShow;

	/// <summary>
	/// Seconds the current request has waited. Show resets it, and so does a timeout.
	/// </summary>
	protected static float time;

	public static bool IsReady
	{
		get { return Advertisement.isReady(); }
	}

	protected static UnityAdsManager Instance { get; private set; }

	protected static bool IsExist { get { return Instance != null; } }
	/// <summary>
	/// Returns 0 when no instance exists, and callers add their own margin to this value.
	/// </summary>
	public static float TimeLimit { get { return Instance == null ? 0f : Instance.timeLimit; } }

	protected void Awake()
	{
		// The first instance survives scene loads. Later duplicates are deactivated, renamed,
		// detached and reset instead of destroyed.
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);

			// Clears any show action left over before initializing.
			onShow = null;

			Initialize();
		}
		else
		{
			gameObject.SetActive(false);
			name = "___DestroyGameObject";
			transform.parent = null;
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			transform.localRotation = Quaternion.identity;
		}
	}

	protected void Update()
	{
		// Only the surviving instance polls, and only while a request is waiting.
		if (this == null || Instance != this || onShow == null) return;
		if (IsReady)
		{
			onShow();
			onShow = null;
		}
		else if (timeLimit > 0f)
		{
			time += Time.deltaTime;
			Debug.Log("time : " + time);
			if (time >= timeLimit)
			{
				time = 0f;
				// ShowCancel leaves showResult set, so Failed is reported right after it.
				ShowCancel();
				if (showResult != null)
				{
					showResult(ShowResult.Failed);
					showResult = null;
				}
			}
		}
	}

	protected void Initialize()
	{
		Advertisement.Initialize(appId, testMode);
	}

	public static void Show(Action<ShowResult> showResult)
	{
		if (!IsExist) return;
		// A new request is ignored while another is waiting or an ad is showing, and its callback
		// is never called.
		if (onShow != null || Advertisement.isShowing) return;
		if (!Advertisement.isInitialized)
		{
			if (Instance == null) return;
			Instance.Initialize();
		}
		// Timer and callback are set before the action, so a timeout always reports to this
		// caller.
		time = 0f;
		UnityAdsManager.showResult = showResult;
		onShow = () =>
		{
			var options = new ShowOptions();
			options.pause = true;
			// pause true pauses the game during the ad; ResultCallback forwards the result to the
			// stored caller.
			options.resultCallback = ResultCallback;
			Advertisement.Show(null, options);
		};
		if (IsReady)
		{
			onShow();
			onShow = null;
		}
	}

	/// <summary>
	/// Drops only the waiting action; any stored result callback stays until a result or a timeout
	/// clears it.
	/// </summary>
	public static void ShowCancel()
	{
		if (!IsExist) return;
		onShow = null;
	}

	/// <summary>
	/// Delivers each result once, then clears the callback so a later result can't reach an earlier
	/// caller.
	/// </summary>
	protected static void ResultCallback(ShowResult showResult)
	{
		Debug.Log("ResultCallback : " + showResult);
		if (UnityAdsManager.showResult != null)
		{
			UnityAdsManager.showResult(showResult);
			UnityAdsManager.showResult = null;
		}
	}

	protected static Action<ShowResult> showResult = null;

}
