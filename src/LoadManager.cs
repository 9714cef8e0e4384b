using UnityEngine;

/// <summary>
/// The fade of the older in-scene switcher: covers the screen, lets SceneManager swap its objects,
/// then uncovers it.
/// </summary>
public class LoadManager : MonoBehaviour
{
	// フェードにかかる時間
	public float fadeTime = 0.5f;
	public UIPanel fadePanel;

	float fadeTimer;
	bool fadeOut;
	bool fading;

	public void StartFadeOut()
	{
		fadeOut = true;
		fading = true;
		fadeTimer = 0;
	}

	public void StartFadeIn()
	{
		fadeOut = false;
		fading = true;
		fadeTimer = 0;
	}

	void Update()
	{
		if (!fading) return;
		fadeTimer += Time.deltaTime;
		float rate = Mathf.Clamp01(fadeTimer / fadeTime);
		if (fadePanel) fadePanel.alpha = fadeOut ? rate : 1 - rate;
		if (rate < 1) return;
		fading = false;
		if (fadeOut) Global.scene.FinishFadeOut();
		else Global.scene.FinishFadeIn();
	}
}
