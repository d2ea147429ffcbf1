// Jobs 1-5: the boot, the PlayFab login, the save and load, the localized labels, the resource map and the pools.
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit does not run tests of one collection in parallel. All four test classes join the Game
/// collection, and they all read static singletons such as PlayFabManager.Singleton and
/// SpawnManager.
/// </summary>
[Collection("Game")]
public class BootTests
{
	[Fact]
	public void BootRunsThroughToPlay()
	{
		using (GameFixture g = new GameFixture()) {
			Assert.True(g.Play());
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
			Assert.Contains(g.Player, g.Game.Players);
			Assert.NotNull(g.PlayerView);
		}
	}

	[Fact]
	public void LoginFillsThePlayerDataObject()
	{
		using (GameFixture g = new GameFixture()) {
			Assert.True(g.Boot());
			// Boot alone, without Play, must already leave the login complete: a non-empty id and
			// session ticket, and the login type stored in PlayerPrefs.
			PlayFabManager pf = PlayFabManager.Singleton;
			Assert.True(pf.isLoggedIn());
			Assert.False(string.IsNullOrEmpty(pf.PlayerData.PlayFabId));
			Assert.False(string.IsNullOrEmpty(pf.PlayerData.SessionTicket));
			Assert.True(PlayerPrefs.HasKey("playfab_logintype"));
		}
	}

	[Fact]
	public void QuitSavesAndTheNextStartLoads()
	{
		using (GameFixture g = new GameFixture()) {
			Assert.True(g.Play());
			g.Player.Name = "Tester";
			g.Player.AutoAttack = true;
			g.Quit();
			// Passing g.DataPath makes the second fixture boot from the files the first one's Quit
			// wrote, so the name and flag set before Quit must come back.
			using (GameFixture again = new GameFixture(g.DataPath)) {
				Assert.True(again.Boot());
				Assert.Equal("Tester", again.Player.Name);
				Assert.True(again.Player.AutoAttack);
			}
		}
	}

	[Fact]
	public void LabelsShowTheLoadedStrings()
	{
		using (GameFixture g = new GameFixture()) {
			Assert.True(g.Boot());
			// The lookup must give something other than the key itself. The label must show
			// exactly that format filled with 0.
			string fmt = HBLocalization.GetLocalText("upg_points");
			Assert.NotEqual("upg_points", fmt);
			Assert.Equal(string.Format(fmt, 0), g.Text("PlayerStatus/UpgradePoints"));
			Assert.Equal("Tap to start", g.Text("SplashText"));
		}
	}

	[Fact]
	public void ResourceMapAndPoolsAreReady()
	{
		using (GameFixture g = new GameFixture()) {
			Assert.True(g.Play());
			ResourceMap rm = SingleResource<ResourceMap>.Singleton;
			Assert.Equal(3, rm.Bosses.Count());
			Assert.Contains("VFX/hit01", rm.VFX.Keys);
			Assert.NotEmpty(rm.EnvironmentsByTheme["dungeon"]);
			Assert.NotNull(PoolManager.Pools["Enemies"]);
			// Exactly one spawned room may be active in the hierarchy once play has started.
			Assert.Single(SpawnManager.AllRooms, r => r.gameObject.activeInHierarchy);
		}
	}
}
