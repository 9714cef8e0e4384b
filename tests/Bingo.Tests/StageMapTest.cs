/*
 * Starts from the title, taps through to StageSelect000 and checks the stage map: starting a stage
 * and the life it costs, the no-life window, star display, and the play lock. The play lock stops
 * the player at playLockStage until enough stars, diamonds or a running-out timer move it forward
 * by playLockStageSpan stages. The last case checks that the difficult world loads its own map.
 */
using System.Collections.Generic;
using Player;
using UnityEngine;
using Xunit;

namespace Bingo.Tests
{
	public class StageMapTest : GameTest
	{
		void OpenMap()
		{
			Boot();
			Game.Tap("TitleManager");
			Game.Wait(3f);
			Assert.Equal("StageSelect000", Game.Scene);
		}

		MessageWindow ReadyWindow { get { return Game.Get<MessageWindow>("StageSelectManager/readyWindow"); } }

		[Fact]
		public void PlayingStageOneSendsALifeAndLoadsTheStage()
		{
			OpenMap();
			// The header starts with 5 lives and shows 4 as soon as play is tapped.
			Assert.Equal("5", Game.Get<UILabel>("Header/heartLabel").text);
			Assert.True(Game.Tap("StageIcon1"));
			Game.Wait(0.1f);
			Assert.True(ReadyWindow.GetWindowActiveInHierarchy());
			Assert.Equal("STAGE:1", Game.Get<UILabel>("stageNumLabel").text);
			Assert.Equal(1, WorldManager.GetStageNumber());

			Assert.True(Game.Tap("playButton"));
			// The heart leaves the header at once; the stage scene takes the life itself.
			Assert.Equal("4", Game.Get<UILabel>("Header/heartLabel").text);
			Game.Wait(2f);
			Assert.Equal("NewStage", Game.Scene);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void WithNoLifePlayOpensTheNoLifeWindowAndSpendsNothing()
		{
			OpenMap();
			SaveData.instance.data.chancePoint = 0;
			Game.Tap("StageIcon1");
			Game.Tap("playButton");
			Game.Wait(2f);
			Assert.Equal("StageSelect000", Game.Scene);
			Assert.True(Game.Get<NoLifeWindow>("NoLifeWindow").noLifeWindow.activeInHierarchy);
			Assert.Equal(0, SaveData.instance.data.chancePoint);
			// No heart animation is started when no life is spent.
			Assert.Equal(0, Heart.HeartAnimeNum);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void StarsOpenTheNextStageAndTheLockedRangeShowsTheLockPanel()
		{
			Boot();
			List<int> stars = SaveData.instance.data.stageStars;
			// Every stage before the lock is cleared, with 1, 2, 3, 1, ... stars, so stage 2 has
			// two stars and its star sprites show that count.
			for (int i = 0; i < SaveData.instance.data.playLockStage - 1; i++) stars.Add(i % 3 + 1);
			Game.Tap("TitleManager");
			Game.Wait(3f);

			int lockStage = SaveData.instance.data.playLockStage;
			StageIcon open = Game.Get<StageIcon>("StageIcon" + lockStage);
			Assert.True(open.unlockFlag);
			// The lock stage is open on the map but the one after it is not. Tapping it shows
			// playLock and disables the play button's collider.
			Assert.False(Game.Get<StageIcon>("StageIcon" + (lockStage + 1)).unlockFlag);
			Assert.Equal("result_star_1", Game.Get<UISprite>("StageIcon2/star2").spriteName);
			Assert.Equal("result_star_2", Game.Get<UISprite>("StageIcon2/star3").spriteName);

			// The next stage to play is the camera's target, and its ready window shows the lock.
			Assert.Same(open, Game.Get<StageSelectManager>("StageSelectManager").targetStageIcon);
			Game.Tap("StageIcon" + lockStage);
			Assert.True(Game.Find("playLock") != null);
			Game.Wait(0.1f);
			Assert.False(Game.Get<StageSelectManager>("StageSelectManager").playButtonCollider.enabled);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void TheLockWindowAsksForMoreStarsAndDiamondsUnlockTheNextStages()
		{
			Boot();
			int lockStage = SaveData.instance.data.playLockStage;
			// One star per stage before the lock. "15/34" below is the label when playLockStage is
			// 16, with 15 stars held.
			for (int i = 1; i < lockStage; i++) SaveData.instance.data.stageStars.Add(1);
			SaveData.instance.data.diamondPoint = 1;
			Game.Tap("TitleManager");
			Game.Wait(3f);
			Game.Tap("StageIcon" + lockStage);
			Game.Wait(0.1f);

			Assert.True(Game.Tap("playLock"));
			Game.Wait(0.1f);
			Assert.Equal("15/34", Game.Get<UILabel>("unlockStarLabel").text);
			Assert.True(Game.Tap("unlockStarButton"));
			Assert.Equal("Short of star", Game.Get<UILabel>("playLockTextWindow/window/text").text);
			Assert.Equal(lockStage, SaveData.instance.data.playLockStage);

			int lives = SaveData.instance.data.chancePoint;
			// One diamond unlocks the next span of stages, adds 3 lives and closes the lock
			// window. After that, the stage that was locked can be played.
			Assert.True(Game.Tap("unlockDiamondButton"));
			Game.Wait(2f);
			Assert.Equal(0, SaveData.instance.data.diamondPoint);
			Assert.Equal(lives + 3, SaveData.instance.data.chancePoint);
			Assert.Equal(lockStage + SaveData.playLockStageSpan, SaveData.instance.data.playLockStage);
			Assert.Null(Game.Find("playLockWindow/window"));
			Assert.True(Game.Tap("playButton"));
			Game.Wait(2f);
			Assert.Equal("NewStage", Game.Scene);
			Assert.Equal(lockStage, WorldManager.GetStageNumber());
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void ALockCountThatRunsOutOpensTheStages()
		{
			Boot();
			int lockStage = SaveData.instance.data.playLockStage;
			// A battle shortens the count to 0, then the next count runs out between frames.
			SaveData.instance.data.playLockTimer = 60f;
			// From 60, a battle's reduction brings the count to 0 and moves the lock one span. A
			// 0.5 count then runs out during the one-second wait, moving it a second span and
			// leaving 0.
			MainManager.instance.DecreaseStagePlayLockTime(DiamondShop.unlockTimeBattle);
			Assert.Equal(lockStage + SaveData.playLockStageSpan, SaveData.instance.data.playLockStage);
			SaveData.instance.data.playLockTimer = 0.5f;
			Game.Wait(1f);
			Assert.Equal(lockStage + 2 * SaveData.playLockStageSpan, SaveData.instance.data.playLockStage);
			Assert.Equal(0f, SaveData.instance.data.playLockTimer);
		}

		[Fact]
		public void TheSwitchLoadsTheDifficultWorldsMap()
		{
			Boot();
			SaveData.instance.data.stageStars.Add(3);
			Game.Tap("TitleManager");
			Game.Wait(3f);
			Assert.True(Game.Tap("difficultButton"));
			Game.Wait(3f);
			// The switch changes the static world mode and loads the difficult map objects in
			// place of the normal ones. Stage numbering starts again at 1.
			Assert.Equal(WorldManager.Mode.Difficult, WorldManager.worldMode);
			Assert.NotNull(Game.Find("StageMapDifficult1"));
			Assert.Null(Game.Find("StageMap1"));
			Game.Tap("StageIcon1");
			Assert.Equal("STAGE:1", Game.Get<UILabel>("stageNumLabel").text);
			Assert.Equal(0, EngineHost.exceptionCount);
		}
	}
}
