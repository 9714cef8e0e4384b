// Stand-in until the profile and sharing branch (issue 14) brings GroupManager.cs and the Twitter and LINE app stand-ins into the build: delete this file then.
using UnityEngine;

public class GroupManager : MonoBehaviour
{
	public static int newUser = 0;
}

namespace Cross.Android
{
	public static class TwitterManager
	{
		public static bool IsExistApplication { get { return false; } }
		public static void Tweet(string text, GameObject target, string method) { }
	}

	public static class LineManager
	{
		public static bool IsExistApplication { get { return false; } }
		public static void SendMessage(string text, GameObject target, string method) { }
	}
}
