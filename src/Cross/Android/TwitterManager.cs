using UnityEngine;

namespace Cross.Android {
	/// <summary>
	/// The Twitter app through the plugin: the app answers by sending method to the named object.
	/// </summary>
	public class TwitterManager : AndroidBase<TwitterManager> {
		protected override string ClassName { get { return "com.obveza.utility.Twitter"; } }

		public static bool IsExistApplication {
			get {
				if(Skip || !ExistAndroidJavaObject) return false;
				return Call<bool>("isExistApplication");
			}
		}

		public static void Tweet(string message, GameObject gameObject, string method) {
			if(Skip || !ExistAndroidJavaObject) return;
			Call("tweet", message, gameObject.name, method);
		}
	}
}
