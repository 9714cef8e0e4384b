using UnityEngine;

/// <summary>
/// One reel's number source for the slot machine.
/// </summary>
public class Rng : MonoBehaviour
{
	/// <summary>
	/// A non-negative draw; GameSystem keeps its remainder by 64.
	/// </summary>
	public long GetNumber()
	{
		return Random.Range(0, int.MaxValue);
	}
}
