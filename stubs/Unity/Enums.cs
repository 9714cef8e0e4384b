// Stand-in for the Unity engine's small enums (the engine is not available here).
namespace UnityEngine
{
	public enum RuntimePlatform { Android = 11 }

	public enum SystemLanguage { English = 10, Japanese = 22 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum KeyCode { Escape = 27 }

	public enum TouchPhase { Began, Moved, Ended = 3, Canceled }

	public enum FilterMode { Bilinear = 1 }
}
