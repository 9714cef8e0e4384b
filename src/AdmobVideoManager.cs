using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The rewarded video that the video buttons play: SetAction registers the reward, Show plays the
/// video and gives the reward only when it was watched to the end.
/// </summary>
public class AdmobVideoManager : MonoBehaviour
{
	// 報酬
	private Action rewardAction;

	public void SetAction(Action action)
	{
		rewardAction = action;
	}

	public void Show()
	{
		if(!Advertisement.isInitialized)
		{
			Advertisement.Initialize(string.Empty, false);
		}
		ShowOptions options = new ShowOptions();
		options.resultCallback = ResultCallback;
		Advertisement.Show(null, options);
	}

	private void ResultCallback(ShowResult result)
	{
		Action action = rewardAction;
		rewardAction = null;
		if(result == ShowResult.Finished && action != null)
		{
			action();
		}
	}
}
