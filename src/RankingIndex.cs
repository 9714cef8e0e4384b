/*
 * Represents one ranking row and, through LoadProfile, fetches that player's profile by user_id
 * and fills the shared MyPage panel. The request is asynchronous: success unpacks the response
 * into the panel's labels and opens profileWindow, or opens errorWindow when the profile field is
 * null. The failed callback has an empty body. Name and flag come from this row's own labels, not
 * from the response.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

public class RankingIndex : MonoBehaviour
{
	public UILabel playerName;
	public UILabel rank;
	public UILabel date;
	public UILabel point;
	public UILabel stage;
	public UILabel country;
	public UISprite countrySprite;

	public int user_id;

	public MyPage profile;
	public MessageWindow profileWindow;
	public MessageWindow errorWindow;

	/// <summary>
	/// Target type for json.GetJson in success; profile packs several counters into one
	/// underscore-separated string, while the other fields are shown as they arrive.
	/// </summary>
	[System.Serializable]
	public class UserProfile
	{
		public string profile;
		public int battle_count;
		public int battle_card_count;
		public int battle_bingo_rate;
		public int battle_bingo_count;
		public int battle_open_time_ave;
		public int party_ranking_rate;
		public int hard_stage_star;
	}

	/// <summary>
	/// Profile labels are reset first, because MyPage is shared and a shorter profile string would
	/// leave the previous player's values.
	/// </summary>
	private void LoadProfile()
	{
		#region 初期化
		//達成率記載を削除
		profile.challengeGoldBigTrophyLabel.text = "0";
		profile.challengeGoldMiddleTrophyLabel.text = "0";
		profile.challengeGoldSmallTrophyLabel.text = "0";
		profile.challengeSilverBigTrophyLabel.text = "0";
		profile.challengeSilverMiddleTrophyLabel.text = "0";
		profile.challengeSilverSmallTrophyLabel.text = "0";
		profile.challengeBronzeBigTrophyLabel.text = "0";
		profile.challengeBronzeMiddleTrophyLabel.text = "0";
		profile.challengeBronzeSmallTrophyLabel.text = "0";
		profile.challengeMaxSheetLabel.text = "0";
		profile.collectionNumLabel.text = "0";
		profile.avatar.spriteName = "Avatar_1";
		profile.partyRanking1NumLabel.text = "0";
		profile.partyNumLabel.text = "0";
		#endregion

		//APIの実行先URL
		string url = "https://api.example/user/loadUserProfile";
		//パラメータ
		string[] param = new string[]
		{
			"user_id",user_id.ToString(),
		};
		//API通信処理
		JsonOperation json = JsonManager.Create(url,success,failed,null,param);
		// Entries in param alternate name and value; the panel is filled later by success, after
		// LoadProfile has returned.
		json.Start();
	}

	private void success(JsonOperation json)
	{
		UserProfile profileJson = json.GetJson<UserProfile>();
		// A null profile opens only the error window; an empty string skips the unpacking but
		// still fills the numeric labels and opens the profile.
		if(profileJson.profile != null)
		{
			if(!string.IsNullOrEmpty(profileJson.profile))
			{
				// Position decides meaning: 0 collection count, 1 avatar number, 2 party
				// first-place count, 4 party count, 5 to 14 trophy counts and max sheet; 3 and
				// anything past 14 are ignored. For "12_3_1_x_7" the panel shows collection 12,
				// Avatar_3, 1 and 7, and the trophies keep the zeros set in LoadProfile.
				string[] tmp = profileJson.profile.Split('_');
				for(int i=0,max=tmp.Length;i<max;++i)
				{
					switch(i)
					{
					case 0:
						{
							profile.collectionNumLabel.text = tmp[i];
						}
						break;
					case 1:
						{
							profile.avatar.spriteName = "Avatar_"+tmp[i];
							// Falls back to Avatar_1 when the built name is not a valid sprite,
							// such as an unknown or non-numeric id.
							if(!MainManager.IsValidSpriteName(profile.avatar))
							{
								profile.avatar.spriteName = "Avatar_1";
							}
						}
						break;
					case 2:
						{
							profile.partyRanking1NumLabel.text = tmp[i].ToString();
						}
						break;
					case 4:
						{
							profile.partyNumLabel.text = tmp[i].ToString();
						}
						break;
					case 5:
						{
							profile.challengeGoldBigTrophyLabel.text = tmp[i].ToString();
						}
						break;
					case 6:
						{
							profile.challengeGoldMiddleTrophyLabel.text = tmp[i].ToString();
						}
						break;
					case 7:
						{
							profile.challengeGoldSmallTrophyLabel.text = tmp[i].ToString();
						}
						break;
					case 8:
						{
							profile.challengeSilverBigTrophyLabel.text = tmp[i].ToString();
						}
						break;
					case 9:
						{
							profile.challengeSilverMiddleTrophyLabel.text = tmp[i].ToString();
						}
						break;
					case 10:
						{
							profile.challengeSilverSmallTrophyLabel.text = tmp[i].ToString();
						}
						break;
					case 11:
						{
							profile.challengeBronzeBigTrophyLabel.text = tmp[i].ToString();
						}
						break;
					case 12:
						{
							profile.challengeBronzeMiddleTrophyLabel.text = tmp[i].ToString();
						}
						break;
					case 13:
						{
							profile.challengeBronzeSmallTrophyLabel.text = tmp[i].ToString();
						}
						break;
					case 14:
						{
							profile.challengeMaxSheetLabel.text = tmp[i].ToString();
						}
						break;
					}
				}
			}

			profile.userName.text = playerName.text;
			profile.nationalFlag.spriteName = countrySprite.spriteName;
			profile.HardStageNumLabel.text = profileJson.hard_stage_star.ToString();
			profile.battleBingoNumLabel.text = profileJson.battle_bingo_count.ToString();
			profile.battleCardNumLabel.text = profileJson.battle_card_count.ToString();
			profile.battleBingoRateLabel.text = profileJson.battle_bingo_rate + "%";
			profile.battleNumLabel.text = profileJson.battle_count.ToString();
			// The rate arrives scaled by 100: 1234 is shown as 12.34.
			profile.partyRankingRateLabel.text = (profileJson.party_ranking_rate * 0.01).ToString();

			profileWindow.Open();
		}
		else
		{
			errorWindow.Open();
		}
	}

	private void failed(JsonOperation json)
	{

	}
}
