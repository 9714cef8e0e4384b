/*
 * Runs the lottery shown before a challenge run. StartLottery and Retry each draw one of four
 * skill items and play the animator. Update reveals the result when the animation ends or on a
 * tap, and Next settles how the run is paid for before loading the challenge scene. Each Retry
 * costs 50 coins, and countItem limits how many are allowed.
 */
using UnityEngine;

public class ChallengeRoulette : MonoBehaviour {

	public Animator animator;
	public GameObject button;
	public GameObject filter;
	public bool animationFlag;
	public UISprite getItem;
	public MessageWindow coinShopWindow;
	public UISprite buttonFilter;
	public BoxCollider buttoncolider;
	public int priceNum;

	public int countItem = 1;

	/// <summary>
	/// Static, so the last draw, 0 to 3, stays readable after this object is gone.
	/// </summary>
	public static int getItemNum = 0;

	public void StartLottery(){
		ChallengeModeManager.countLottery = 0;
		animator.gameObject.SetActive (true);
		animationFlag = true;
		filter.SetActive (true);
		// With int bounds, Random.Range excludes the upper one, so this yields 0 to 3.
		getItemNum = Random.Range (0,4);
		switch(getItemNum){
		case  0 : getItem.spriteName = "skill_1_on";break;
		case  1 : getItem.spriteName = "skill_2_on";break;
		case  2 : getItem.spriteName = "skill_3_on";break;
		case  3 : getItem.spriteName = "skill_4_on";break;
		default : break; 
		}
	}

	// Update is called once per frame
	void Update () {
		if (animationFlag) {
			AnimatorStateInfo currentState = animator.GetCurrentAnimatorStateInfo (0);
			// A mouse press also ends the animation early. Either way, the Skip trigger jumps to
			// the result and the button appears.
			if ((currentState.IsName ("Lottery_machine") && currentState.normalizedTime>=1f)||Input.GetMouseButtonDown(0)) {
				animator.SetTrigger ("Skip");
				button.SetActive (true);
				animationFlag = false;
			}
		}
		// Checked every frame. Once Retry has used up countItem (1 by default), the filter covers
		// the button and its collider stops clicks.
		if (countItem <= 0) {
			buttonFilter.gameObject.SetActive(true);
			buttoncolider.enabled = false;
		} else {
			buttonFilter.gameObject.SetActive(false);
			buttoncolider.enabled = true;
		}

	}

	/// もう一度挑戦ボタンを押したときの処理.
	private void Retry()
	{
		// Coins are checked before any state changes. When the balance is short, only the shop
		// opens.
		// A paid run's price is taken only in Next, so a retry must leave it in hand.
		int keep = (DiamondShop.VideoRewardChallenge == 1 || PlayerPrefs.GetInt(ChallengeInfo.ChallengeDailyFreeKey, 0) == 1) ? 0 : priceNum;
		// For example, with a price of 100, a balance of 140 fails the 150 needed. With 150, the
		// retry takes 50 and leaves 100 for Next. A free run keeps nothing back.
		if(SaveData.instance.data.coinNum >= 50 + keep){
			ChallengeModeManager.countLottery++;
			SaveData.instance.data.coinNum -= 50;
			countItem--;

			animator.SetTrigger ("Retry");
			animationFlag = true;
			button.SetActive (false);
			getItemNum = Random.Range (0,4);
			switch(getItemNum){
			case  0 : getItem.spriteName = "skill_1_on";break;
			case  1 : getItem.spriteName = "skill_2_on";break;
			case  2 : getItem.spriteName = "skill_3_on";break;
			case  3 : getItem.spriteName = "skill_4_on";break;
			default : break; 
			}
		} else {
			coinShopWindow.Open();
		}
	}

	/// <summary>
	/// Payment is chosen in order: a watched video reward is used up first, then the daily free
	/// play. Coins are charged only when neither applies.
	/// </summary>
	private void Next()
	{

        // 広告.
        // 見た場合のみ特別に起動できもするようにする.
        if (DiamondShop.VideoRewardChallenge == 1)
        {
            ChallengeModeManager.videofreePlay = true;
            DiamondShop.VideoRewardChallenge = 0;
        }
        // デイリーフリープレイがONであればフリープレイにする.
        else if (PlayerPrefs.GetInt(ChallengeInfo.ChallengeDailyFreeKey, 0) == 1)
        {
            ChallengeModeManager.freePlay = true;
            ChallengeModeManager.videofreePlay = false;
            // Clearing the key uses up today's free play.
            PlayerPrefs.SetInt(ChallengeInfo.ChallengeDailyFreeKey, 0);
        }
        // ちがえば所持金を減らす
        else
        {
            SaveData.instance.data.coinNum -= priceNum;
            ChallengeModeManager.freePlay = false;
            ChallengeModeManager.videofreePlay = false;
        }

        PlayerPrefs.SetInt("First_Challenge", 1);

		SceneManager2.instance.Load("Challenge");
	}
}
