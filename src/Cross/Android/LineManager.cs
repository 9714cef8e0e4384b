using UnityEngine;

namespace Cross.Android {
	/// <summary>
	/// The LINE app through the plugin: the app answers by sending method to the named object.
	/// </summary>
	public class LineManager : AndroidBase<LineManager> {
		protected override string ClassName { get { return "com.obveza.utility.Line"; } }

		public static bool IsExistApplication {
			get {
				if(Skip || !ExistAndroidJavaObject) return false;
				return Call<bool>("isExistApplication");
			}
		}

		public static void SendMessage(string message, GameObject gameObject, string method) {
			if(Skip || !ExistAndroidJavaObject) return;
			Call("sendMessage", message, gameObject.name, method);
		}
	}
}
