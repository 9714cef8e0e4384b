// Stand-in for NGUI's UITweener: the tween factor runs from 0 to 1 over duration in game time (the NGUI kit is not available here).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float tweenFactor;

	public void ResetToBeginning()
	{
		tweenFactor = 0f;
		OnUpdate(tweenFactor);
	}

	public void PlayForward()
	{
		enabled = true;
	}

	void Update()
	{
		tweenFactor = duration > 0f ? Mathf.Clamp01(tweenFactor + Time.deltaTime / duration) : 1f;
		OnUpdate(tweenFactor);
		if (tweenFactor >= 1f) enabled = false;
	}

	protected abstract void OnUpdate(float factor);
}
