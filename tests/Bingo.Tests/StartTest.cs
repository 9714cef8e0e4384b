/*
 * Checks that boot shows the title and that tapping it loads the stage map within three seconds.
 */
using Player;
using Xunit;

namespace Bingo.Tests
{
	public class StartTest : GameTest
	{
		[Fact]
		public void BootShowsTitleAndTapGoesToMap()
		{
			Boot();
			Game.Wait(3f);
			Assert.Equal("Title", Game.Scene);
			Assert.True(Game.Tap("TitleManager"));
			Game.Wait(3f);
			Assert.Equal("StageSelect000", Game.Scene);
		}
	}
}
