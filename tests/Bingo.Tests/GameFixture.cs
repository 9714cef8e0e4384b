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

	/// <summary>A game test with the server stand-in running and GAME_SERVER_URL pointing at it.</summary>
	public abstract class ServerTest : GameTest
	{
		protected readonly GameServer server = GameServer.Start(null);

		protected ServerTest()
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
			server.Now = () => OutOfTallyHour(DateTime.Now);
		}

		/// <summary>The server's week closes its party from Sunday 23:00 to 24:00; the tests' clock keeps an hour earlier then.</summary>
		static DateTime OutOfTallyHour(DateTime t)
		{
			return t.DayOfWeek == DayOfWeek.Sunday && t.Hour == 23 ? t.AddHours(-1) : t;
		}

		/// <summary>Points the game at a server that has stopped, so its requests fail, until the returned call points it back.</summary>
		protected Action ServerDown()
		{
			GameServer down = GameServer.Start(null);
			down.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", down.BaseUrl);
			return () => Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
		}

		public override void Dispose()
		{
			base.Dispose();
			server.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		}
	}
}
