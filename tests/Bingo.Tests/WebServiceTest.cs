/*
 * Calls the web service client against the test server. It checks that register then login give
 * the same user, that a call with no answer passes null and keeps the last user, and that the CF
 * sample registers once and reuses its id after a reboot.
 */
using Cross.WebService;
using Player;
using UnityEngine;
using Xunit;

namespace Bingo.Tests
{
	public class WebServiceTest : ServerTest
	{
		[Fact]
		public void RegisterThenLoginReturnsTheSameUser()
		{
			Boot();
			User registered = null, loggedIn = null;
			// The callbacks only store the returned users, and each wait lets the reply arrive
			// before the next call.
			Cross.WebService.Service.UserRegister(u => registered = u);
			Game.Wait(0.1f);
			Cross.WebService.Service.UserLogin(u => loggedIn = u);
			Game.Wait(0.1f);

			GameServer.Player p = server.FindPlayer(Global.deviceId);
			Assert.NotNull(p);
			Assert.Equal(Global.deviceId, registered.deviceId);
			Assert.Equal(registered.deviceId, loggedIn.deviceId);
			Assert.Equal(p.resisteredId, loggedIn.resisteredId);
			Assert.Equal(registered.resisteredId, loggedIn.resisteredId);
			Assert.Equal(p.countryCode, loggedIn.countryCode);
			Assert.Equal(loggedIn.resisteredId, Cross.WebService.Service.User.resisteredId);
		}

		[Fact]
		public void UnansweredCallKeepsTheLastUser()
		{
			Boot();
			Cross.WebService.Service.UpdateUserName("Pochi", (User u) => { });
			Game.Wait(0.1f);
			Assert.Equal("Pochi", Cross.WebService.Service.User.userName);

			// After the server stops, the callback still runs, but with null. Service.User keeps
			// the name from the last answered call.
			server.Stop();
			bool called = false;
			User answer = new User();
			Cross.WebService.Service.UpdateUserName("Tama", u => { called = true; answer = u; });
			Game.Wait(0.1f);
			Assert.True(called);
			Assert.Null(answer);
			Assert.Equal("Pochi", Cross.WebService.Service.User.userName);
		}

		[Fact]
		public void CFSampleRegistersOnceThenLogsIn()
		{
			Boot();
			new GameObject("CFSample").AddComponent<CFSample>();
			Game.Wait(0.1f);
			string id = CF.User.UserManager.GenerateId;
			Assert.NotNull(server.FindPlayer(id));

			// The second boot must reuse the id from the first instead of generating a new one.
			Boot();
			new GameObject("CFSample").AddComponent<CFSample>();
			Game.Wait(0.1f);
			Assert.Equal(id, CF.User.UserManager.GenerateId);
			Assert.Equal(0, EngineHost.exceptionCount);
		}
	}
}
