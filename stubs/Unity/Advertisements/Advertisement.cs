// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): a video "plays" for a second of game time and reports its result (the SDK is not available here).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// What the next video reports; a test sets Skipped or Failed to see the other outcomes.
		public static ShowResult nextResult = ShowResult.Finished;

		internal const float VideoLength = 1f;

		static AdVideo playing;

		public static bool isInitialized { get; private set; }
		public static bool isShowing { get { return playing != null; } }

		public static void Initialize(string appId, bool testMode) { isInitialized = true; }

		public static bool isReady(string zoneId = null) { return isInitialized && !isShowing; }

		public static void Show(string zoneId, ShowOptions options)
		{
			Action<ShowResult> callback = options == null ? null : options.resultCallback;
			if (!isReady(zoneId))
			{
				if (callback != null) callback(ShowResult.Failed);
				return;
			}
			var go = new GameObject("UnityAdsVideo");
			Object.DontDestroyOnLoad(go);
			playing = go.AddComponent<AdVideo>();
			playing.callback = callback;
		}

		internal static void Finished(AdVideo video)
		{
			if (playing == video) playing = null;
			Object.Destroy(video.gameObject);
			if (video.callback != null) video.callback(nextResult);
		}
	}

	internal sealed class AdVideo : MonoBehaviour
	{
		internal Action<ShowResult> callback;
		float time;

		void Update()
		{
			time += Time.unscaledDeltaTime;
			if (time >= Advertisement.VideoLength) Advertisement.Finished(this);
		}
	}
}
