/*
 * Hides the message window at start, then, after a 0.2 second countdown, sets its openFlag; the
 * other handlers load StageSelect000 or clear the ranking flag.
 */
using UnityEngine;

public class ModeSelectManager : MonoBehaviour
{
	public TouchMessage stageButton;
	
	private float openTimer = 0.2f;
	public GameObject defaultButtons;
	public GameObject loginButtons;
	public MessageWindow window;
	
	void Start ()
	{
		InitStageButton();
		window.gameObject.SetActive(false);
	}

	void Update ()
	{
		// The countdown runs only while openFlag is false, and it is never reset.
		if(!window.openFlag) {
			openTimer -= Time.deltaTime;
            if(openTimer <= 0) {
                window.openFlag = true;
            }
        }
	}

	void InitStageButton()
	{
		
	}
	
	void FacebookLoginFinish()
	{
		SceneManager2.instance.Load("StageSelect000");
	}
	
	void SetRankingToTitle()
	{
		RankingManager.stageSelectToRankingFlag = false;
	}
	

}
