/*
 * Runs the scratch-card panel inside a collection scene built around an empty map object, and
 * checks coins, windows and the collection shelf after a scratch. Each case starts through
 * BootWithPanels, which loads the scene, sets the coin balance and opens the scratch panel before
 * any card is tapped.
 */
using Player;
using UnityEngine;
using Xunit;

namespace Bingo.Tests
{
	public class ScratchTest : GameTest
	{
		const string Panels = "CollectionPanels";

		/// <summary>
		/// The coin balance is set after Game.Load. The ScratchButton tap is asserted, so a case
		/// fails at once if the panel button is not in the built scene.
		/// </summary>
		void BootWithPanels(int coins)
		{
			Boot();
			EngineHost.RegisterScene(Panels, () => Scenes.BuildCollection(new GameObject("Map")));
			Game.Load(Panels);
			SaveData.instance.data.coinNum = coins;
			Assert.True(Game.Tap("ScratchButton"));
		}

		[Fact]
		public void ScratchingACardPaysAndAddsItsItemToTheCollection()
		{
			// With price P the balance starts at 2P + 50, enough for two scratches. Ending at P +
			// 50 therefore shows that exactly one price was taken, not that the second tap lacked
			// coins.
			BootWithPanels(2 * CollectionManager.ScratchPrice + 50);
			ScratchObject card = Object.FindObjectOfType<ScratchManager>().scratchList[0];
			Assert.True(Game.Tap("ScratchPanel/scratchBase(Clone)"));
			// A second tap while the seal comes off pays nothing.
			Game.Tap("ScratchPanel/scratchBase(Clone)");
			Assert.Equal(CollectionManager.ScratchPrice + 50, SaveData.instance.data.coinNum);
			Game.Wait(2f);

			var manager = Object.FindObjectOfType<ScratchManager>();
			Assert.True(manager.getWindow.openFlag);
			Assert.True(manager.newLabel.activeSelf);
			Assert.True(Game.Tap("CollectionButton"));
			Game.Wait(0.1f);
			// The shelf entry is looked up by the scratched card's item number and colour, read
			// before any tap, so it names the item that card awarded.
			CollectionObject shelf = Game.Get<CollectionObject>("Item" + card.itemNo + "_" + card.itemColor);
			Assert.Equal(1, shelf.itemNo);
			Assert.Equal("X1", shelf.numLabel.text);
			Assert.Equal(0, EngineHost.exceptionCount);
		}

		[Fact]
		public void ScratchWithTooFewCoinsTakesNothing()
		{
			// One coin short of the price. The tap must leave the balance unchanged, open the
			// error window instead of the get window, and store no collection rows.
			BootWithPanels(CollectionManager.ScratchPrice - 1);
			Game.Tap("ScratchPanel/scratchBase(Clone)");
			Game.Wait(2f);
			Assert.Equal(CollectionManager.ScratchPrice - 1, SaveData.instance.data.coinNum);
			var manager = Object.FindObjectOfType<ScratchManager>();
			Assert.True(manager.errorWindow.openFlag);
			Assert.False(manager.getWindow.openFlag);
			Assert.Empty(SaveData.instance.oRMAccess.GetCollection());
		}
	}
}
