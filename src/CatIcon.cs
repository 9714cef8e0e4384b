/*
 * Runs one cat icon in a selection grid. Each frame, Update syncs drag scrolling, the pulsing
 * heart and the grey tint used in coupling mode. When a skill select window is assigned, it also
 * refreshes the skill lock, the skill descriptions and the cooldown timer. SelectCat routes a tap
 * by state: a locked cat gets a description or purchase prompt, a useFlag of -2 opens
 * communication, coupling mode toggles membership in a two-slot pair, -3 or -4 shows a busy
 * message, and anything else switches the cage's displayed cat. State is shared through
 * CageManager's windows and SaveData.instance.
 */
using UnityEngine;

public class CatIcon : MonoBehaviour
{
	public CageManager cageManager;
	public CatManager catManager;
	public UIDragScrollView dragContents;
	public UISprite iconSprite;
	public UISprite checkSprite;
	public UISprite heartSprite;
	public UISprite lockSprite;
	public UISprite babySprite;
	public UISprite loveSprite;
	public UISprite loveMeterSprite;
	public UILabel loveMaxLabel;
	public UILabel nameLabel;
	/// <summary>
	/// SelectCat compares this with -2 (open communication) and with -3 or -4 (show the coupling
	/// message).
	/// </summary>
	public int useFlag;
	public Vector3 defaultHeartScale;

	public CatSkillSelectWindow catSkillSelectWindow;
	public CatSkillUnlockWindow catSkillUnlockWindow;

	public UILabel skillNormalLabel;
	public UILabel skillScoreLabel;
	public GameObject skillRestTimeObject;
	public UILabel skillRestTimeLabel;

	/// <summary>
	/// When true, drag scrolling stays enabled even while the cat status window is open.
	/// </summary>
	public bool skill;

	public Mst_Cat mstCat;
	public Tbl_User_Item item;
	public UISprite skillLockSprite;

	public GameObject skillLockObject;
	public GameObject baloon;

	void Awake ()
	{
	}

	// Use this for initialization
	void Start ()
	{
		// Captured once, so Update sets the scale to this base plus the select window's heartScale
		// each frame instead of compounding it.
		defaultHeartScale = heartSprite.transform.localScale;
	}
	
	// Update is called once per frame
	void Update ()
	{
		//drag settings
		dragContents.enabled = (cageManager != null && cageManager.catStatusWindow.catStatusWindow.openFlag == false) || this.skill;

		//heart settings
		if (heartSprite.gameObject.activeSelf == true)
			heartSprite.transform.localScale = defaultHeartScale  + cageManager.catSelectWindow.heartScale;

		//icon settings
		if (lockSprite.gameObject.activeSelf == false) {
			// Greys out icons that SelectCat would reject in coupling mode, using the same scale
			// and love-sprite test it applies.
			if (cageManager != null && cageManager.catSelectWindow.couplingFlag == true) {
				if (catManager.scale < 1.0f || loveSprite.gameObject.activeSelf == false) {
					iconSprite.color = Color.grey;
				} else {
					iconSprite.color = Color.white;
				}
			} else {
				iconSprite.color = Color.white;
			}
		}
		UpdateSkill();
	}
	
	public void SelectCat ()
	{
		// Taps are ignored while the status window is open.
		if (cageManager != null && cageManager.catStatusWindow.catStatusWindow.openFlag == true) {
			return;
		}

		if (lockSprite.gameObject.activeSelf == true) {
			string description = string.Empty;
			Mst_Cat tmpData = SaveData.instance.SearchCat(catManager.catNo);
			if(tmpData == null) return;

			if(MainManager.instance.GetLanguageIsJapanese()) description = tmpData.description;
			else description = tmpData.description_en;

			// When stage_no is -2, the cat is offered for purchase. The product id and item type
			// come from enum names built from the number, so catNo 5 parses "cat5" and "Cat5", and
			// Enum.Parse throws if no such member exists.
			if(tmpData.stage_no == -2)
			{
                if(cageManager.catSelectWindow.catBuyButton != null)
                {
                    cageManager.catSelectWindow.catBuyButton.BillingProductId = (Cross.Android.BillingProductId)System.Enum.Parse(typeof(Cross.Android.BillingProductId), "cat" + catManager.catNo);
                    cageManager.catSelectWindow.diamondButton.itemType = (BuyDiamondButton.ItemType)System.Enum.Parse(typeof(BuyDiamondButton.ItemType), "Cat" + catManager.catNo);
                }
                cageManager.catSelectWindow.valueLabel.text = MainManager.instance.GetLanguageIsJapanese(true)? "￥99":"＄0.99";

                cageManager.DispCatOpenDescription(MainManager.instance.GetLanguageIsJapanese(true)? "わんこと交換しますか？":"Buy new dog?",true);
			}
			else{
				cageManager.DispCatOpenDescription(description,false);
			}
		} else if (useFlag == -2) {
			// Scale is passed as a truncated percentage, so 0.756 becomes 75.
			cageManager.CatOpenCommunication(catManager.catNo, catManager.identityNo, (int)(catManager.scale * 100.0f));
		} else if (cageManager.catSelectWindow.couplingFlag == true) {
			if (catManager.scale < 1.0f || loveSprite.gameObject.activeSelf == false) {
				//request for mating but cat scale is too small or can't mating
				return;
			}

			// A visible heart marks this cat as already chosen, so a second tap deselects it.
			if (heartSprite.gameObject.activeSelf == true) {//if already selected 
				//remove
				cageManager.catSelectWindow.RemoveCouplingCatArray (this);
				heartSprite.gameObject.SetActive (false);
			} else {//not selected
				// The pair list has two slots, and a cat is added only while at least one of them
				// is null.
				if (cageManager.catSelectWindow.couplingCatList [0] == null || cageManager.catSelectWindow.couplingCatList [1] == null) {
					//add
					heartSprite.gameObject.SetActive (true);
					cageManager.catSelectWindow.AddCouplingCatArray (this);
				} else {
					//alert can't select more than 2
					cageManager.DispCatOpenDescription (MainManager.instance.GetLanguageIsJapanese (false) ? "二匹までだよ！" : "Up to two cats!", false);
				}
			}
		} else if (useFlag == -3 || useFlag == -4) {
			cageManager.DispCatOpenDescription (MainManager.instance.GetLanguageIsJapanese (false) ? "ミックス中だよ！" : "Coupling!", false);//显示当前猫正在配对
		} else {
			// The ouchi info update flag is raised only when ChangeCatAtlas reports that the
			// switch happened.
			if (cageManager.ChangeCatAtlas (catManager.catNo, catManager.identityNo, catManager.scale) == true) {
				//success to switch cat atlas
				MainManager.instance.updateUserOuchiInfo = true;//flag settings
			}
		}
	}

	void SelectCatSkill()
	{
		if (catSkillSelectWindow == null) {
			return;
		}

		// A locked skill opens the unlock window; otherwise this cat's item becomes the selected
		// skill cat.
		if (skillLockSprite.gameObject.activeSelf == true) {
			if (catSkillUnlockWindow != null) {
				catSkillUnlockWindow.OpenUnlockWindow (this);
			}
		} else {
			catSkillSelectWindow.catSkillButton.SetCat (item, true);
			catSkillSelectWindow.catSelectWindow.openFlag = false;
			catSkillSelectWindow.SaveSkillCatNo = item.item_id;
			// state03 serves as the cat's identity, matching the key passed to GetSkillCoolTime.
			catSkillSelectWindow.SaveSkillCatIdentity = item.state03;
			CatSkillSelectWindow.UseCat = item;
		}
	}

	void UpdateSkill()
	{
		if (catSkillSelectWindow == null) {
			return;
		}
		
		if (item != null && skillLockSprite != null) {
			// The skill stays locked while state07 is zero or negative.
			skillLockSprite.gameObject.SetActive (item.state07 <= 0);
		}

		if (skillLockObject != null) {
			skillLockObject.SetActive (skillLockSprite.gameObject.activeSelf);
		}

		if(baloon != null && catSkillUnlockWindow != null)
		{
			baloon.SetActive(!catSkillUnlockWindow.SaveSkillCatTap);
		}

		if(SaveData.instance.skillList != null && mstCat != null)
		{
			// skill_id is treated as 1-based, so skill_id 0 maps to index -1 and blanks the label.
			if(SaveData.instance.skillList.Count > mstCat.skill_id-1 && 
			   mstCat.skill_id-1 >= 0){
				if(MainManager.instance.GetLanguageIsJapanese())
				{
					skillNormalLabel.text = SaveData.instance.skillList[mstCat.skill_id-1].description;
				}
				else
				{
					skillNormalLabel.text = SaveData.instance.skillList[mstCat.skill_id-1].description_en;
				}
			}else{
				skillNormalLabel.text = string.Empty;
			}

			if(SaveData.instance.skillList.Count > mstCat.skill_score_id-1 && 
			   mstCat.skill_score_id-1 >= 0){
				if(MainManager.instance.GetLanguageIsJapanese())
				{
					skillScoreLabel.text = SaveData.instance.skillList[mstCat.skill_score_id-1].description;
				}
				else
				{
					skillScoreLabel.text = SaveData.instance.skillList[mstCat.skill_score_id-1].description_en;
				}
			}else{
				skillScoreLabel.text = string.Empty;
			}

			float coolTime = SaveData.instance.GetSkillCoolTime(item.item_id,item.state03);
			if(coolTime > 0)
			{
				// coolTime is in seconds and shown as HH:MM:SS, so 3725 becomes 01:02:05. The
				// hours field is also reduced modulo 60.
				string timeStr = ((int)(coolTime / (60 * 60))%60).ToString("00") +":"+((int)(coolTime / 60)%60).ToString("00") + ":" + ((int)(coolTime)%60).ToString("00");
				skillRestTimeLabel.text = timeStr;
				skillRestTimeObject.SetActive(true);
			}else{
				skillRestTimeLabel.text = string.Empty;
				skillRestTimeObject.SetActive(false);
			}
		}else{
			// Without a skill list or master data, all skill texts are cleared and the timer is
			// hidden.
			skillNormalLabel.text = string.Empty;
			skillScoreLabel.text = string.Empty;
			skillRestTimeLabel.text = string.Empty;
			skillRestTimeObject.SetActive(false);
		}
	}
}
