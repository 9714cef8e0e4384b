/*
 * Drives the stage map's settings, name entry, back key, group ranking, my page, help, contact
 * form and LINE share against the test server. Map boots, optionally switches the language to
 * Japanese, gives the chosen number of cleared stages and loads StageSelect000. Cases then tap
 * controls by object name and compare the save, the on-screen labels and the server's player
 * record. Dispose puts back the static flags that some cases change.
 */
using System.Collections.Generic;
using Player;
using UnityEngine;
using Xunit;

namespace Bingo.Tests
{
	/// <summary>The map's settings, name, help, contact, my page, group ranking, LINE button and back key.</summary>
	public class SettingsTest : ServerTest
	{
		/// <summary>The map with its settings.</summary>
		void Map(int stages = 0, bool japanese = false)
		{
			Boot();
			// The language preference is written before the map loads, so the scene starts in
			// Japanese.
			if (japanese) PlayerPrefs.SetInt(MainManager.settingLanguageKey, MainManager.languageJapanese);
			// Each added entry is one cleared stage with three stars, so `stages` sets how far the
			// player has progressed.
			for (int i = 0; i < stages; i++) SaveData.instance.data.stageStars.Add(3);
			Game.Load("StageSelect000");
			Game.Wait(0.5f);
		}

		static UILabel Label(string name) { return Game.Get<UILabel>(name); }

		[Fact]
		public void RenameFromTheSettingsIsSavedAndSent()
		{
			Map();
			Game.Tap("settingButton");
			Game.Tap("nameInputButton");
			Game.Send("inputName", "OnInput", "Hanako");
			Game.Tap("okButton");
			Game.Wait(0.2f);

			Assert.Equal("Hanako", SaveData.instance.data.userName);
			Assert.Equal("Hanako", server.FindPlayer(Global.deviceId).userName);
			Assert.True(NameInputWindow.AlreadyNameInputFlag);
			// Rebooting reads the save back, so the name must have been persisted and not only
			// held in memory.
			Game.Boot();
			Assert.Equal("Hanako", SaveData.instance.data.userName);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void ARandomNameIsSavedAndSent()
		{
			Map();
			Game.Tap("settingButton");
			Game.Tap("nameInputButton");
			Assert.True(Game.Tap("randomNameButton"));
			Game.Tap("okButton");
			Game.Wait(0.2f);

			Assert.NotEqual("", SaveData.instance.data.userName);
			Assert.Equal(SaveData.instance.data.userName, server.FindPlayer(Global.deviceId).userName);
			Assert.True(NameInputWindow.AlreadyNameInputFlag);
		}

		/// <summary>
		/// With four cleared stages the name window is not shown; with five it is. An empty name
		/// and one made only of a full-width space and an ASCII space are both refused: the window
		/// stays open and nothing is saved.
		/// </summary>
		[Theory]
		[InlineData(4, "", false)]
		[InlineData(5, "", true)]
		[InlineData(5, "　 ", true)]
		public void FirstNameIsAskedFromItsStageAndABlankOneIsRefused(int stages, string typed, bool asked)
		{
			Map(stages);
			var window = Game.Get<NameInputWindow>("NameInputWindow").window;
			Assert.Equal(asked, window.GetWindowActiveInHierarchy());
			if (!asked) return;
			Game.Send("inputName", "OnInput", typed);
			Game.Tap("okButton");
			Assert.True(window.GetWindowActiveInHierarchy());
			Assert.Equal("", SaveData.instance.data.userName);
			Assert.False(NameInputWindow.AlreadyNameInputFlag);
		}

		[Fact]
		public void MuteAndLanguageSwitchChangeTheSaveAndTheLabels()
		{
			Map();
			Game.Tap("settingButton");
			Game.Wait(0.1f);
			Assert.Equal("Settings", Label("Setting/settingWindow/window/title").text);
			Game.Tap("bgmButton");
			Assert.True(SaveData.instance.data.muteFlag);
			// Muting removes the sound check mark, in addition to setting muteFlag.
			Assert.Null(Game.Find("SoundCheckSprite"));

			Game.Tap("languageJpButton");
			// The window texts follow languageJpButton, but the name and close buttons keep
			// English labels. Button labels follow a separate setting, switched by
			// buttonLanguageJpButton below.
			Assert.Equal("設定", Label("Setting/settingWindow/window/title").text);
			Assert.Equal("tx_setting_11", Game.Get<UISprite>("languageLabel").spriteName);
			Assert.Equal("データ引き継ぎ", Label("deviceChangeCodeTitleLabel").text);
			Assert.Equal("Change", Label("nameInputButton").text);
			Assert.Equal("Close", Label("closeLabel").text);

			// Buttons go to Japanese and the window language back to English. The assertions show
			// that the two choices are independent.
			Game.Tap("buttonLanguageJpButton");
			Game.Tap("languageEnButton");
			Assert.Equal("Settings", Label("Setting/settingWindow/window/title").text);
			Assert.Equal("確認・変更", Label("nameInputButton").text);
			Assert.Equal("閉じる", Label("closeLabel").text);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void BackKeyOnTheMapLoadsTitleUnlessARankingIsShown()
		{
			Map();
			// While this static flag is set, the back key leaves the map where it is. Once it is
			// cleared, the same key loads Title.
			AndroidBackButtonCustom.NormalRankingFlag = true;
			Game.Back();
			Game.Wait(2f);
			Assert.Equal("StageSelect000", Game.Scene);

			AndroidBackButtonCustom.NormalRankingFlag = false;
			Game.Back();
			Game.Wait(2f);
			Assert.Equal("Title", Game.Scene);
		}

		[Fact]
		public void GroupRankingRowOpensThatPlayersProfileFromTheServer()
		{
			// Six cleared stages are given before the map loads. The player's own row shows "Not
			// rank", and the row labelled "1th" belongs to a server player.
			Map(6);
			Game.Tap("groupButton");
			Game.Wait(0.1f);
			var rows = new List<GroupRankingIndex>(UnityEngine.Object.FindObjectsOfType<GroupRankingIndex>());
			GroupRankingIndex own = rows.Find(r => r.userid == SaveData.instance.data.user_id && r.myFrame.activeSelf);
			Assert.Equal("Not rank", own.rankingLabel.text);
			GroupRankingIndex bot = rows.Find(r => r.rankingLabel.text == "1th");
			GameServer.Player player = server.FindPlayer(bot.userid);

			bot.SendMessage("OnClick");
			Game.Wait(0.1f);
			var profile = Game.Get<MyPage>("profileWindow/window/profile");
			Assert.NotNull(profile);
			Assert.Equal(player.userName, profile.userName.text);
			Assert.Equal(player.hardStar.ToString(), profile.HardStageNumLabel.text);
			// The server profile is one underscore-separated string. Field 0 is shown as the
			// collection count and field 14 as the challenge max sheet.
			string[] fields = player.profile.Split('_');
			Assert.Equal(fields[0], profile.collectionNumLabel.text);
			Assert.Equal(fields[14], profile.challengeMaxSheetLabel.text);
		}

		[Fact]
		public void MyPageShowsTheRecordsAndTheChosenAvatar()
		{
			Map();
			SaveData.instance.data.my_BattleCardNum = 8;
			SaveData.instance.data.my_BattleBingoNum = 3;
			Game.Tap("myPageButton");
			Game.Tap("avatar5");
			Game.Wait(0.1f);
			Assert.Equal(5, SaveData.instance.data.my_Avatar);
			Assert.Equal("Avatar_5", Game.Get<UISprite>("MyPage/avatar").spriteName);
			// 3 bingos from 8 battle cards is 37.5 percent, shown as "37%", so the rate is cut
			// down, not rounded.
			Assert.Equal("37%", Label("MyPage/battleBingoRateLabel").text);
			Assert.True(Game.Find("avatar5/check") != null && Game.Find("avatar4/check") == null);
		}

		[Fact]
		public void HelpPagesStayWithinTheTabAndEachTabKeepsItsPage()
		{
			Map();
			Game.Tap("settingButton");
			Game.Tap("helpButton");
			// Nine NextPaper calls on an eight-page tab stop at 8/8. The next button disappears
			// and endObject appears on the last page.
			for (int i = 0; i < 9; i++) Game.Send("HelpManager", "NextPaper");
			Assert.Equal("8/8", Label("pageIndexLabel").text);
			Assert.Null(Game.Find("HelpManager/helpPaper/nextPaperButton"));
			Assert.NotNull(Game.Find("endObject"));
			var paper = Game.Get<ResourcesBytesLoader>("paper");
			Assert.Equal("help_en_8", paper.assetName);
			Assert.Equal(1, paper.GetComponent<Renderer>().sharedMaterial.mainTexture.width);

			Game.Tap("tab1");
			// Tab 1 has three pages, and PrevPaper on its first page stays at 1/3. Going back to
			// tab 0 shows 8/8 again, so each tab keeps its own page.
			Game.Send("HelpManager", "PrevPaper");
			Assert.Equal("1/3", Label("pageIndexLabel").text);
			Game.Send("HelpManager", "ChangeHelp", "0");
			Assert.Equal("8/8", Label("pageIndexLabel").text);
			Game.Tap("endObject");
			Assert.True(Game.Get<HelpManager>("HelpManager").HelpFlag);
		}

		[Theory]
		[InlineData("taro", "taro@gmail.com")]
		[InlineData("taro@yahoo.co.jp", "taro@gmail.com")]
		[InlineData("@gmail.com", null)]
		public void ContactCompletesTheGmailAddressOrShowsTheError(string typed, string sent)
		{
			Map();
			Game.Tap("settingButton");
			Game.Tap("contactButton");
			Game.Wait(0.1f);
			Game.Send("gmailInput", "OnInput", typed);
			Game.Tap("yesButton");
			Assert.Equal(sent ?? typed, Game.Get<UIInput>("gmailInput").value);
			Assert.Equal(sent == null, Game.Find("contactWindow/window/errorLabel") != null);
			Assert.Equal("Purchase", Label("popupLabel").text);
		}

		[Fact]
		public void LineShareGivesAChanceUpToItsDailyLimit()
		{
			// With the language set to Japanese, four shares send four LINE messages, but only
			// three add a chance point, which is the daily limit.
			Map(0, true);
			int chance = SaveData.instance.data.chancePoint;
			for (int i = 0; i < 4; i++)
			{
				Game.Tap("lineButton");
				Game.Wait(0.1f);
			}
			Assert.Equal(chance + 3, SaveData.instance.data.chancePoint);
			Assert.Equal(4, server.HistoryCount(Global.deviceId, "line/sendMessage"));

			// With the LINE app reported as not installed, the tap shows the error window instead
			// of sharing.
			AndroidJavaClass.appsInstalled = false;
			Game.Tap("lineButton");
			Game.Wait(0.1f);
			Assert.Equal("インストールしてないよ！", Label("lineErrorWindow/window/errorLabel").text);
		}

		/// <summary>
		/// These statics outlive a test instance, so they are reset here for the cases that follow.
		/// </summary>
		public override void Dispose()
		{
			AndroidJavaClass.appsInstalled = true;
			AndroidBackButtonCustom.NormalRankingFlag = false;
			base.Dispose();
		}
	}
}
