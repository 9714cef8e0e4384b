using UnityEngine;

/// <summary>
/// The heart that flies from the life counter to the play button when a stage starts. The life
/// itself is taken by the stage scene; while the heart is away the header shows one life less
/// (HeartAnimeNum). At the end it sends the given method to the given object.
/// </summary>
public class Heart : MonoBehaviour
{
	// 飛んでいる（使った）ハートの数。ヘッダーはこの分を引いて表示する
	public static int HeartAnimeNum;

	public UISprite heartSprite;
	public float moveTime = 0.5f;

	private GameObject sendObject;
	private string methodName;

	void Awake()
	{
		HeartAnimeNum = 0;
	}

	/// <summary>
	/// The stage costs no life: the heart shows as free.
	/// </summary>
	public void Free()
	{
		heartSprite.spriteName = "life_3";
	}

	public void PlayAnimation(GameObject sendObject, string methodName, GameObject target, bool free)
	{
		this.sendObject = sendObject;
		this.methodName = methodName;
		if(!free)
		{
			HeartAnimeNum++;
		}
		heartSprite.gameObject.SetActive(true);
		iTween.MoveTo(heartSprite.gameObject, iTween.Hash("position", target.transform.position, "time", moveTime,
			"oncomplete", "AnimationFinish", "oncompletetarget", gameObject));
	}

	void AnimationFinish()
	{
		heartSprite.gameObject.SetActive(false);
		sendObject.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
	}
}
