/*
 * Checks that values saved in both save stores come back after a quit and a second boot from the
 * same data folder.
 */
using Player;
using Xunit;

namespace Bingo.Tests
{
	public class SaveTest : GameTest
	{
		[Fact]
		public void SavedValuesComeBackAfterANewStart()
		{
			Boot();
			Assert.True(SaveData.instance.data.chancePoint > 0);
			SaveData.instance.data.coinNum += 123;
			SaveData.instance.Save();
			SaveData2.instance.data.addChanceTimer = 7f;
			SaveData2.instance.data.addChanceTimer2 = 42.5f;
			SaveData2.instance.Save();
			Game.Quit();

			Boot();
			// The coins read back as exactly 123, the amount added after the first boot.
			Assert.Equal(123, SaveData.instance.data.coinNum);
			Assert.Equal(42.5f, SaveData2.instance.data.addChanceTimer2);
			Assert.Equal(7f, SaveData2.instance.data.addChanceTimer);
		}
	}
}
