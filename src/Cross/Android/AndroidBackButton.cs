using System;
using UnityEngine;

namespace Cross.Android {
	public abstract class AndroidBackButton : MonoBehaviour {
		public const float Span = 1f;
		float span = 0f;

		protected abstract void Execute();

		protected void OnApplicationPause(bool pause) {
			if(pause) ;
			else this.span = 0f;
		}

		protected void LateUpdate() {
			#if UNITY_EDITOR || UNITY_ANDROID
			if(Application.platform != RuntimePlatform.Android) return;
			if(this.span > 0f) this.span -= Time.deltaTime;
			if(this.span <= 0f)
			if(Input.GetKeyDown(KeyCode.Escape)) {
				this.span = Span;
				this.Execute();
			}
			#endif
		}
	}
}
