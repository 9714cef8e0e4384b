using System;
using UnityEngine;

namespace Cross.Android.Ad
{
	/// <summary>
	/// An interstitial or banner slot of a scene. The ad networks behind it are stand-ins that show
	/// nothing, so an ad is ready as soon as it is loaded and closes as soon as it is shown.
	/// </summary>
	public class AdController : MonoBehaviour
	{
		// 読み込み済みか
		public bool loaded;

		// 表示中か（バナー）
		public bool playing;

		void Start()
		{
			Load();
		}

		public void Load()
		{
			loaded = true;
			AdManager.IsLoaded = true;
		}

		/// <summary>
		/// Shows the loaded interstitial; closed is called when it is closed, with whether one was
		/// shown.
		/// </summary>
		public void Show(Action<bool> closed)
		{
			bool shown = loaded;
			if(shown)
			{
				Debug.Log("AdController " + name + " : interstitial");
				loaded = false;
				AdManager.IsLoaded = false;
			}
			if(closed != null)
			{
				closed(shown);
			}
		}

		public void Show()
		{
			Show(null);
		}

		public void Play()
		{
			playing = true;
			Show(null);
		}

		public void Close()
		{
			playing = false;
		}

		public void Play(Action<bool> closed)
		{
			playing = true;
			Show(closed);
		}
	}
}
