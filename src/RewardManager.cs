/*
 * Shows and grants results rewards on two panels, a challenge panel and a group panel, then opens
 * one MessageWindow if either panel has something to show. GetReward fills the challenge panel
 * from rank and point. For a positive rank it calls TrophyGet to add trophies to SaveData and
 * reports the claim to the server. The group panel lays out reward slots from an incentive DTO,
 * grants the items through BuyDiamondWindow.GetItem and reports that claim too. Negative inputs
 * hide a panel behind its filter object.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardManager : MonoBehaviour {

	/// <summary>
	/// Opened once at the end of GetReward, and only when at least one panel set openFlag.
	/// </summary>
	public MessageWindow window;

	public GameObject groupFilter;
	public UILabel groupRankLabel;

	/// <summary>
	/// Needs at least five entries when the group panel is shown, because every case of the switch
	/// touches slots 0 to 4 by index.
	/// </summary>
	public List<ItemContentsBase> groupRewardList;

	public GameObject challengeFilter;
	public UILabel challengeRankLabel;
	public UILabel challengeLabel;
	public UISprite challengeRewardIcon;

	public UISprite getTrophyIcon;
	public UILabel getTrophyNum;

	/// <summary>
	/// Callers pass negative values to mark a missing result, since the hide checks test for values
	/// below 0. Each call repeats TrophyGet and the GetItem calls, so it must run once per reward.
	/// </summary>
	public void GetReward(int groupRank, LoginBonus.LoginBonusFlag.GroupMstIncentiveDto groupIncentive, int challengeRank, int challengePoint)
	{
		bool openFlag = false;

		// The challenge panel is hidden only when both point and rank are negative; a negative
		// rank with a non-negative point still shows the panel with the out-of-range text.
		if(challengePoint<0 && challengeRank < 0)
		{
			challengeLabel.gameObject.SetActive(false);
			
			challengeRankLabel.gameObject.SetActive(false);
			challengeRewardIcon.gameObject.SetActive(false);
			challengeRankLabel.gameObject.SetActive(false);
			getTrophyIcon.gameObject.SetActive(false);
			getTrophyNum.gameObject.SetActive(false);
			
			challengeFilter.SetActive(true);
		}
		else
		{
			// For rank 5 and point 12 the English text reads "Ranking:5Cleared sheets12", because
			// the parts are joined with no separator.
			if(challengeRank>0)
			{
				challengeRankLabel.text = MainManager.instance.GetLanguageIsJapanese()? "結果:" + challengeRank + "位 クリアシート数"+challengePoint: "Ranking:" + challengeRank+"Cleared sheets"+challengePoint;
			}
			else
			{
				challengeRankLabel.text = MainManager.instance.GetLanguageIsJapanese()? "圏外":"Index out of range";
			}
			
			challengeRewardIcon.gameObject.SetActive(true);
			challengeRankLabel.gameObject.SetActive(true);
			
			challengeFilter.SetActive(false);
			
			// Trophies and the server claim need a positive rank; rank 0 shows the panel but
			// grants nothing.
			if(challengeRank>0)
			{
				TrophyGet(challengeRank);
				
				//報酬を受け取ったことをサーバーに伝える
				var op = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create (Global.BASE_URI + "battle_3/getReward",
				                                                               "device_id", Global.deviceId);
				// No callbacks are attached and the operation is not kept, so the outcome of this
				// claim is not checked here.
				op.Start();
			}
			
			// Any shown challenge panel opens the window, even when no reward was granted.
			openFlag = true;
		}
		
		// Only incentive_type_1 is tested here, so with a negative rank a reward in types 2 to 4
		// alone leaves the group panel hidden.
		if(groupRank < 0 && groupIncentive.incentive_type_1 <= 0)
		{
			groupRankLabel.gameObject.SetActive(false);
			
			for(int i=0;i<groupRewardList.Count;i++)
			{
				groupRewardList[i].gameObject.SetActive(false);
			}
			
			groupFilter.SetActive(true);
		}
		else
		{
			//なかまランクUI処理
			if(groupRank>0)
			{
				groupRankLabel.text = MainManager.instance.GetLanguageIsJapanese()? "結果:" + groupRank + "位" : "Ranking:" + groupRank;
			}else
			{
				groupRankLabel.text = MainManager.instance.GetLanguageIsJapanese()? "圏外":"Index out of range";
			}

			//報酬が個いの場合
			int numCount = 0;

			// numCount counts the positive incentive types 1 to 4. The switch then reads types by
			// count, not by which ones were positive: a count of 2 shows types 1 and 2.
			if(groupIncentive.incentive_type_1>0)
				numCount++;
			if(groupIncentive.incentive_type_2>0)
				numCount++;
			if(groupIncentive.incentive_type_3>0)
				numCount++;
			if(groupIncentive.incentive_type_4>0)
				numCount++;

			// Each case fills numCount item slots plus a ticket slot at the next index, hides the
			// slots after it and lays them out along x at y -20. Case 2, for example, puts items
			// at x 100 and 0 and the ticket at -100. A numCount of 0 matches no case and leaves
			// the slots as they were.
			switch(numCount)
			{
				case 1:
					groupRewardList[0].itemNum.text = "x" + groupIncentive.incentive_value_1;
					// incentive_type values are cast straight to BuyDiamondWindow.Category, so the
					// server's type numbers must match that enum.
					BuyDiamondWindow.SetSpriteName(groupRewardList[0].itemSprite,(BuyDiamondWindow.Category)groupIncentive.incentive_type_1,1);
					groupRewardList[0].transform.localPosition = new Vector3(50, -20, 0);
				
					// The ticket slot shows ticket_value whatever its size. Its sprite is ticket
					// for event id 4 or above and buyticket below that, a split repeated in every
					// case and in the grant below.
					groupRewardList[1].itemNum.text = "x" + groupIncentive.ticket_value;
					//コラボ中はticket表示,コラボ終了でticketをコインに変換する
					if(NewPartyBattleInfoManager.NewPartyBattleEventId >= 4)
					{
						BuyDiamondWindow.SetSpriteName(groupRewardList[1].itemSprite,BuyDiamondWindow.Category.ticket,1);
					}
					else
					{
						BuyDiamondWindow.SetSpriteName(groupRewardList[1].itemSprite,BuyDiamondWindow.Category.buyticket,1);
					}
					groupRewardList[1].transform.localPosition = new Vector3(-50, -20, 0);
				
					groupRewardList[2].gameObject.SetActive(false);
					groupRewardList[3].gameObject.SetActive(false);
					groupRewardList[4].gameObject.SetActive(false);
				
					break;
				
				case 2:
				
					groupRewardList[0].itemNum.text = "x" + groupIncentive.incentive_value_1;
					BuyDiamondWindow.SetSpriteName(groupRewardList[0].itemSprite,(BuyDiamondWindow.Category)groupIncentive.incentive_type_1,1);
					groupRewardList[0].transform.localPosition = new Vector3(100, -20, 0);
				
					groupRewardList[1].itemNum.text = "x" + groupIncentive.incentive_value_2;
					BuyDiamondWindow.SetSpriteName(groupRewardList[1].itemSprite,(BuyDiamondWindow.Category)groupIncentive.incentive_type_2,1);
					groupRewardList[1].transform.localPosition = new Vector3(0, -20, 0);
				
					groupRewardList[2].itemNum.text = "x" + groupIncentive.ticket_value;
					//コラボ中はticket表示,コラボ終了でticketをコインに変換する
					if(NewPartyBattleInfoManager.NewPartyBattleEventId >= 4)
					{
						BuyDiamondWindow.SetSpriteName(groupRewardList[2].itemSprite,BuyDiamondWindow.Category.ticket,1);
					}
					else
					{
						BuyDiamondWindow.SetSpriteName(groupRewardList[2].itemSprite,BuyDiamondWindow.Category.buyticket,1);
					}
					groupRewardList[2].transform.localPosition = new Vector3(-100, -20, 0);
				
					groupRewardList[3].gameObject.SetActive(false);
					groupRewardList[4].gameObject.SetActive(false);
				
					break;
				
				case 3:
					groupRewardList[0].itemNum.text = "x" + groupIncentive.incentive_value_1;
					BuyDiamondWindow.SetSpriteName(groupRewardList[0].itemSprite,(BuyDiamondWindow.Category)groupIncentive.incentive_type_1,1);
					groupRewardList[0].transform.localPosition = new Vector3(135, -20, 0);
				
					groupRewardList[1].itemNum.text = "x" + groupIncentive.incentive_value_2;
					BuyDiamondWindow.SetSpriteName(groupRewardList[1].itemSprite,(BuyDiamondWindow.Category)groupIncentive.incentive_type_2,1);
					groupRewardList[1].transform.localPosition = new Vector3(45, -20, 0);
				
					groupRewardList[2].itemNum.text = "x" + groupIncentive.incentive_value_3;
					BuyDiamondWindow.SetSpriteName(groupRewardList[2].itemSprite,(BuyDiamondWindow.Category)groupIncentive.incentive_type_3,1);
					groupRewardList[2].transform.localPosition = new Vector3(-45, -20, 0);
				
					groupRewardList[3].itemNum.text = "x" + groupIncentive.ticket_value;
				
					//コラボ中はticket表示,コラボ終了でticketをコインに変換する
					if(NewPartyBattleInfoManager.NewPartyBattleEventId >= 4)
					{
						BuyDiamondWindow.SetSpriteName(groupRewardList[3].itemSprite,BuyDiamondWindow.Category.ticket,1);
					}
					else
					{
						BuyDiamondWindow.SetSpriteName(groupRewardList[3].itemSprite,BuyDiamondWindow.Category.buyticket,1);
					}
					groupRewardList[3].transform.localPosition = new Vector3(-135, -20, 0);
				
					groupRewardList[4].gameObject.SetActive(false);
				
					break;
				
				case 4:
					groupRewardList[0].itemNum.text = "x" + groupIncentive.incentive_value_1;
					BuyDiamondWindow.SetSpriteName(groupRewardList[0].itemSprite,(BuyDiamondWindow.Category)groupIncentive.incentive_type_1,1);
					groupRewardList[0].transform.localPosition = new Vector3(150, -20, 0);
				
					groupRewardList[1].itemNum.text = "x" + groupIncentive.incentive_value_2;
					BuyDiamondWindow.SetSpriteName(groupRewardList[1].itemSprite,(BuyDiamondWindow.Category)groupIncentive.incentive_type_2,1);
					groupRewardList[1].transform.localPosition = new Vector3(73, -20, 0);
				
					groupRewardList[2].itemNum.text = "x" + groupIncentive.incentive_value_3;
					BuyDiamondWindow.SetSpriteName(groupRewardList[2].itemSprite,(BuyDiamondWindow.Category)groupIncentive.incentive_type_3,1);
					groupRewardList[2].transform.localPosition = new Vector3(-4, -20, 0);
				
					groupRewardList[3].itemNum.text = "x" + groupIncentive.incentive_value_4;
					BuyDiamondWindow.SetSpriteName(groupRewardList[3].itemSprite,(BuyDiamondWindow.Category)groupIncentive.incentive_type_4,1);
					groupRewardList[3].transform.localPosition = new Vector3(-81, -20, 0);
				
					groupRewardList[4].itemNum.text = "x" + groupIncentive.ticket_value;
				
					//コラボ中はticket表示,コラボ終了でticketをコインに変換する
					if(NewPartyBattleInfoManager.NewPartyBattleEventId >= 4)
					{
						BuyDiamondWindow.SetSpriteName(groupRewardList[4].itemSprite,BuyDiamondWindow.Category.ticket,1);
					}
					else
					{
						BuyDiamondWindow.SetSpriteName(groupRewardList[4].itemSprite,BuyDiamondWindow.Category.buyticket,1);
					}
					
					groupRewardList[4].transform.localPosition = new Vector3(-158, -20, 0);
				
					break;
				
			}
			
			//値がある場合 => 報酬を付与
			if(numCount>0)
			{
				//報酬を付与
				if(groupIncentive.incentive_type_1 > 0)
					BuyDiamondWindow.GetItem((BuyDiamondWindow.Category)groupIncentive.incentive_type_1,1,groupIncentive.incentive_value_1,0,true);
				if(groupIncentive.incentive_type_2 > 0)
					BuyDiamondWindow.GetItem((BuyDiamondWindow.Category)groupIncentive.incentive_type_2,1,groupIncentive.incentive_value_2,0,true);
				if(groupIncentive.incentive_type_3 > 0)
					BuyDiamondWindow.GetItem((BuyDiamondWindow.Category)groupIncentive.incentive_type_3,1,groupIncentive.incentive_value_3,0,true);
				if(groupIncentive.incentive_type_4 > 0)
					BuyDiamondWindow.GetItem((BuyDiamondWindow.Category)groupIncentive.incentive_type_4,1,groupIncentive.incentive_value_4,0,true);
				// ticket_value is granted only when positive, even though the slot above displays
				// it in every case.
				if(groupIncentive.ticket_value > 0)
				{
					//コラボ中はticket表示,コラボ終了でticketをコインに変換する
					if (NewPartyBattleInfoManager.NewPartyBattleEventId >= 4)
					{
						BuyDiamondWindow.GetItem (BuyDiamondWindow.Category.ticket, 1, groupIncentive.ticket_value, 0, true);
					}
					else
					{
						BuyDiamondWindow.GetItem (BuyDiamondWindow.Category.buyticket, 1, groupIncentive.ticket_value, 0, true);
					}
				}

				//報酬を受け取ったことをサーバーに伝える
				var op = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create (Global.BASE_URI + "group/getreward",
				                                                               "device_id", Global.deviceId);
				// This claim is sent only when numCount is above 0, so a ticket_value with no
				// positive type grants nothing and sends nothing.
				op.Start();
				
				openFlag = true;
			}
			
			// The panel is shown even when numCount is 0, but the group panel sets openFlag only
			// when rewards were granted.
			groupFilter.SetActive(false);
		}
		
		if(openFlag)
		{
			window.Open();
		}
	}
	
	/// <summary>
	/// Maps a challenge rank to a trophy tier and count, adds the count to the matching SaveData
	/// counter and displays it. Ranks 1–3, 4–10 and 11–40 give 3, 2 and 1 gold; 41–70, 71–100 and
	/// 101–200 give 3, 2 and 1 silver; 201–300, 301–400 and 401–500 give 3, 2 and 1 bronze. For
	/// example, rank 85 adds 2 silver and shows Trophy_2 x2.
	/// </summary>
	public void TrophyGet(int rank)
	{
		string sprite = string.Empty;
		int num = 0;
		
		if( 1 <= rank && rank <= 3 )
		{
			SaveData.instance.data.my_ChallengeTrophyGoldSmall += 3;
			num = 3;
			sprite = "Trophy_3"; 
		}
		else if( 4 <= rank && rank <= 10 )
		{
			SaveData.instance.data.my_ChallengeTrophyGoldSmall += 2;
			num = 2;
			sprite = "Trophy_3"; 
		}
		else if( 11 <= rank && rank <= 40 )
		{
			SaveData.instance.data.my_ChallengeTrophyGoldSmall += 1;
			num = 1;
			sprite = "Trophy_3"; 
		}
		else if( 41 <= rank && rank <= 70 )
		{
			SaveData.instance.data.my_ChallengeTrophySilverSmall += 3;
			num = 3;
			sprite = "Trophy_2"; 
		}
		else if( 71 <= rank && rank <= 100 )
		{
			SaveData.instance.data.my_ChallengeTrophySilverSmall += 2;
			num = 2;
			sprite = "Trophy_2";
		}
		else if( 101 <= rank && rank <= 200 )
		{
			sprite = "Trophy_2";
			SaveData.instance.data.my_ChallengeTrophySilverSmall += 1;
			num = 1;
			sprite = "Trophy_2";
		}
		else if( 201 <= rank && rank <= 300 )
		{
			SaveData.instance.data.my_ChallengeTrophyBronzeSmall += 3;
			num = 3;
			sprite = "Trophy_1"; 
		}
		else if( 301 <= rank && rank <= 400 )
		{
			SaveData.instance.data.my_ChallengeTrophyBronzeSmall += 2;
			num = 2;
			sprite = "Trophy_1"; 
		}
		else if( 401 <= rank && rank <= 500 )
		{
			SaveData.instance.data.my_ChallengeTrophyBronzeSmall += 1;
			num = 1;
			sprite = "Trophy_1";
		}

		// A rank below 1 or above 500 adds nothing, sets an empty sprite name and shows the count
		// as x0.
		getTrophyIcon.spriteName = sprite;
		getTrophyNum.text = "x" + num.ToString();
	}
}
