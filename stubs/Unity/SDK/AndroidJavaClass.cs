// Stand-in for the Java side of the game's Android plugin (the alert dialog, the LINE and Twitter apps): it prints what it is asked to show or share (Java is not available here).
using System;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		/// <summary>Whether the LINE and Twitter apps are on the device; a test may take them away.</summary>
		public static bool appsInstalled = true;

		static readonly string[] known = { "com.obveza.utility.Dialog", "com.obveza.utility.Line", "com.obveza.utility.Twitter" };

		readonly string className;

		public AndroidJavaClass(string className)
		{
			if (Array.IndexOf(known, className) < 0) throw new Exception("java.lang.ClassNotFoundException: " + className);
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			switch (className + "." + methodName)
			{
				case "com.obveza.utility.Dialog.show":
					// icon, title, message, then text/object/method/value for positive, neutral and negative.
					string buttons = "";
					for (int i = 3; i + 3 < args.Length; i += 4)
						if (!string.IsNullOrEmpty((string)args[i])) buttons += " [" + args[i] + (string.IsNullOrEmpty((string)args[i + 1]) ? "" : " -> " + args[i + 1] + "." + args[i + 2]) + "]";
					Console.WriteLine("Dialog " + args[1] + ": " + args[2] + buttons);
					break;
				case "com.obveza.utility.Line.sendMessage":
					Share("line", args);
					break;
				case "com.obveza.utility.Twitter.tweet":
					Share("twitter", args);
					break;
			}
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (methodName == "isExistApplication") return (T)(object)appsInstalled;
			return default(T);
		}

		// The app posts the text and hands back to the game, which hears it as UnitySendMessage(object, method, result).
		static void Share(string app, object[] args)
		{
			Console.WriteLine("Share " + app + ": " + args[0]);
			GameObject go = EngineHost.Find((string)args[1], true);
			if (go != null) go.SendMessage((string)args[2], "success", SendMessageOptions.DontRequireReceiver);
		}
	}
}
