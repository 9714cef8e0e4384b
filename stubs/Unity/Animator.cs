// Stand-in for the Unity engine's Animator and AnimatorStateInfo: one named state, no clips (the engine is not available here).
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// What a scene's controller would hold: the state the triggers lead to and its clip length.
		public string stateName = "";
		public float stateLength = 1f;

		float stateTime;
		int lastFrame = -1;

		public void SetTrigger(string name)
		{
			stateTime = 0f;
		}

		// The state's time runs only in the frames it is asked about, and restarts on each trigger.
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (Time.frameCount != lastFrame)
			{
				if (lastFrame >= 0) stateTime += Time.deltaTime;
				lastFrame = Time.frameCount;
			}
			return new AnimatorStateInfo(stateName, stateLength > 0f ? stateTime / stateLength : 1f);
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string name;

		internal AnimatorStateInfo(string name, float normalizedTime)
		{
			this.name = name;
			this.normalizedTime = normalizedTime;
		}

		public float normalizedTime { get; }

		public bool IsName(string name) { return this.name == name; }
	}
}
