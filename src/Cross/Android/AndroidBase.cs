using System;
using UnityEngine;

namespace Cross.Android {
	/// <summary>
	/// One wrapper a Java class of the game's Android plugin (ClassName); its static methods are called
	/// through Call. Off Android, or when the class is not there, nothing is called.
	/// </summary>
	public abstract class AndroidBase<T> where T : AndroidBase<T>, new() {
		static T instance;
		AndroidJavaClass javaClass;

		protected abstract string ClassName { get; }

		static T Instance {
			get {
				if(instance == null) {
					instance = new T();
					try {
						instance.javaClass = new AndroidJavaClass(instance.ClassName);
					} catch(Exception e) {
						Debug.Log(instance.ClassName + " : " + e.Message);
					}
				}
				return instance;
			}
		}

		protected static bool Skip { get { return Application.platform != RuntimePlatform.Android; } }

		protected static bool ExistAndroidJavaObject { get { return Instance.javaClass != null; } }

		protected static void Call(string method, params object[] args) {
			Instance.javaClass.CallStatic(method, args);
		}

		protected static TResult Call<TResult>(string method, params object[] args) {
			return Instance.javaClass.CallStatic<TResult>(method, args);
		}
	}
}
