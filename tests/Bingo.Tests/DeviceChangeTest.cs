/*
 * Moves a player's status from one data folder to another by device-change code. IssueCode saves
 * progress in the base class's folder and asks for a code from the settings window. Redeem then
 * boots from a second, empty folder and enters the invitation and change codes there. The tests
 * check that a good code carries coins, stars and the registered id across. A wrong or expired
 * code shows its message and moves nothing, and a save that fails while the server is down can be
 * asked for again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Player;
using Xunit;

namespace Bingo.Tests
{
	public class DeviceChangeTest : ServerTest
	{
		/// <summary>
		/// The new phone's folder. The base class's folder is the old phone's, so Dispose deletes
		/// this one as well.
		/// </summary>
		readonly string newDataDir = Path.Combine(Path.GetTempPath(), "bingo-test-" + Guid.NewGuid().ToString("N"));

		/// <summary>The old phone: some progress, then the window's button saves it and shows a code.</summary>
		DeviceChangeCode IssueCode()
		{
			Boot();
			SaveData.instance.data.coinNum = 4321;
			SaveData.instance.data.stageStars = new List<int>() { 3, 2, 1 };
			SaveData.instance.Save();
			Game.Load("StageSelect000");
			Game.Tap("settingButton");
			Assert.True(Game.Tap("issueCodeButton"));
			Game.Wait(0.2f);
			return Game.Get<DeviceChangeCode>("DeviceChangeCode");
		}

		/// <summary>The new phone: a fresh data folder, the entry window, the two typed codes, the button.</summary>
		DeviceChangeCode Redeem(string invitation, string code)
		{
			Directory.CreateDirectory(newDataDir);
			// Pointing BINGO_DATA_DIR at the new folder before Boot starts the game without the
			// old phone's saved data.
			Environment.SetEnvironmentVariable("BINGO_DATA_DIR", newDataDir);
			Boot();
			Game.Load("StageSelect000");
			Game.Tap("settingButton");
			Game.Tap("enterCodeButton");
			Game.Send("DeviceChangeCode/changeWindow/window/uiInputInvitationCode", "OnInput", invitation);
			Game.Send("DeviceChangeCode/changeWindow/window/uiInputChangeCode", "OnInput", code);
			var change = Game.Get<DeviceChangeCode>("DeviceChangeCode");
			Assert.True(Game.Tap("executeButton"));
			Game.Wait(2f);
			return change;
		}

		[Fact]
		public void CodeIssuedInOneDataFolderMovesTheStatusToAnother()
		{
			var old = IssueCode();
			Assert.True(old.codeWindow.GetWindowActiveInHierarchy());
			string invitation = old.invitationCodeLabel.text;
			// The invitation code shown is the id the server registered for this device.
			Assert.Equal(server.FindPlayer(Global.deviceId).resisteredId, invitation);
			int coins = SaveData.instance.data.coinNum;

			Redeem(invitation, old.changeCodeLabel.text);
			Assert.Equal("Title", Game.Scene);
			Assert.Equal(coins, SaveData.instance.data.coinNum);
			Assert.Equal(new List<int>() { 3, 2, 1 }, SaveData.instance.data.stageStars);
			Assert.Equal(invitation, SaveData.instance.data.resisteredId);
			Assert.Equal(0, UnityEngine.EngineHost.exceptionCount);

			// A fresh boot reads the new folder again, so the moved coins were saved there.
			Game.Boot();
			Assert.Equal(coins, SaveData.instance.data.coinNum);
		}

		[Theory]
		[InlineData(false, "無効なコードです。", "Invalid code.")]
		[InlineData(true, "期限の過ぎたコードです。", "The code expired.")]
		public void WrongOrExpiredCodeIsRefusedWithItsMessage(bool expired, string japanese, string english)
		{
			var old = IssueCode();
			string code = old.changeCodeLabel.text;
			if (expired) {
				// An expired code: the server's clock is moved 8 days ahead.
				server.Now = () => DateTime.Now.AddDays(8);
			} else {
				// A wrong code: the last character is swapped, 0 to 1 and anything else to 0, so
				// it always differs from the issued one.
				code = code.Substring(0, code.Length - 1) + (code[code.Length - 1] == '0' ? "1" : "0");
			}

			var change = Redeem(old.invitationCodeLabel.text, code);
			Assert.Equal("StageSelect000", Game.Scene);
			Assert.True(change.errorWindow.GetWindowActiveInHierarchy());
			Assert.Equal(MainManager.Japanese() ? japanese : english, change.errorLabel.text);
			// The new folder keeps its own 100 coins, and none of the old 4321 arrive.
			Assert.Equal(100, SaveData.instance.data.coinNum);
		}

		[Fact]
		public void AFailedSaveLetsTheCodeBeAskedAgain()
		{
			// While the server is down, the save behind the button fails and no code window opens.
			// After serverUp, a second tap shows the window.
			Action serverUp = ServerDown();
			var change = IssueCode();
			Assert.False(change.codeWindow.GetWindowActiveInHierarchy());
			serverUp();
			Assert.True(Game.Tap("issueCodeButton"));
			Game.Wait(0.2f);
			Assert.True(change.codeWindow.GetWindowActiveInHierarchy());
		}

		public override void Dispose()
		{
			base.Dispose();
			// Deleting is best effort: an IOException leaves the folder behind.
			try { Directory.Delete(newDataDir, true); } catch (IOException) { }
		}
	}
}
