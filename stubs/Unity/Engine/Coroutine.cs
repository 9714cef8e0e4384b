// Stand-in for the Unity engine's coroutine and yield types (the engine is not available here).
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal object waitFor;
		internal int waitStart;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		internal bool Ready()
		{
			switch (waitFor)
			{
				case Coroutine c: return c.done;
				case AsyncOperation op: return op.isDone;
				case CustomYieldInstruction y: return !y.keepWaiting;
				default: return Time.frameCount > waitStart;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
		/// <summary>
		/// Reports 0.9 from the start until the load is done, unlike Unity, where progress climbs
		/// from 0 and halts at 0.9 only while activation is held back.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0.9f; } }
	}
}
