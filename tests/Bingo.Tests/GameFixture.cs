using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bingo.Tests
{
	/// <summary>A fresh data folder and a booted game for each test; the scenes are driven as player/ does.</summary>
	public abstract class GameTest : IDisposable
	{
		protected readonly string dataDir;

		protected GameTest()
		{
			dataDir = Path.Combine(Path.GetTempPath(), "bingo-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dataDir);
			Environment.SetEnvironmentVariable("BINGO_DATA_DIR", dataDir);
			Debug.quiet = true;
		}

		protected void Boot()
		{
			Game.Boot();
			Game.Wait(0.2f);
		}

		public virtual void Dispose()
		{
			EngineHost.Reset();
			try { Directory.Delete(dataDir, true); } catch (IOException) { }
		}
	}
}
