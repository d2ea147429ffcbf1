// Jobs 6-13: a run from the splash to the rooms, the restart, doors and rooms, enemy waves and behaviour, taps,
// auto-attack, damage and death, breakable props.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Same xUnit collection as ItemTests, so the two classes never run in parallel against the shared
/// singletons.
/// </summary>
[Collection("Game")]
public class RunTests
{
	// A returning player: a first start whose save has the tutorials done, then the game started on that save, the
	// player through the door of the first room. (Two starts: BeginGame builds the first room, with its breakables only
	// when the tutorials are done, before Boot returns, so flags set after Boot would leave it without crates.)
	static void Veteran(Action<GameFixture> test)
	{
		using (GameFixture first = new GameFixture()) {
			Assert.True(first.Boot());
			first.Data.DidMeleeTutorial = first.Data.DidItemTutorial = first.Data.DidUpgradeTutorial = true;
			// Quitting before the second fixture opens the same DataPath lets it load the save
			// with the three flags set.
			first.Quit();
			using (GameFixture g = new GameFixture(first.DataPath)) {
				Assert.True(g.Play());
				// The test only runs once the game has started, the room transition is over and
				// the player is seeking. Both fixtures are disposed after it, the inner one first.
				Assert.True(g.RunUntil(() => g.Game.GameStarted && !g.Find<GameView>().InTransit && g.Player.State == States.Seek, 5f));
				test(g);
			}
		}
	}

	static void Die(GameFixture g)
	{
		g.PlayerView.ReceiveHit(1000, Affinity.Physical, false);
		Assert.True(g.RunUntil(() => g.Find("AdOfferRoot") != null, 5f));
		g.Tap(-1f, -2f);	// the ad offer's escape button
		// Waits up to ten seconds for the HUD's UISequence to turn inactive, which ends Die's walk
		// through the death flow.
		Assert.True(g.RunUntil(() => !g.Find<GameHUD>().GetComponentInChildren<UISequence>(true).gameObject.activeSelf, 10f));
	}

	[Fact]
	public void SplashTapStartsTheFirstRoom()
	{
		using (GameFixture g = new GameFixture()) {
			Assert.True(g.Boot());
			Assert.NotNull(g.Find("GameHUD/SplashOverlay"));
			// Four seconds without a tap leave the game in Load: only TapSplash moves it on to
			// Play.
			g.Run(4f);
			Assert.Equal(GameStates.Load, g.Game.GameState);
			g.Click("GameView", "TapSplash");
			Assert.True(g.RunUntil(() => g.Game.GameState == GameStates.Play, 5f));
			g.Run(3f);
			Assert.Null(g.Find("GameHUD/SplashOverlay"));
			Assert.True(g.Game.GameStarted);
			Assert.Equal(0, g.Game.RoomsCleared);
			// The player stands at y = -3, to two decimal places.
			Assert.Equal(-3f, g.PlayerView.transform.position.y, 2);
		}
	}

	[Fact]
	public void RestartAfterDeathBeginsANewRun()
	{
		Veteran(g => {
			Die(g);
			// Restarting returns to Load and the splash, which again needs a tap.
			g.Click("GameHUD", "ExecuteBeginGame");
			Assert.True(g.RunUntil(() => g.Game.GameState == GameStates.Load, 3f));
			g.Click("GameView", "TapSplash");
			// TotalEnemies above 1 shows the new run's wave has been set up before its state is
			// checked.
			Assert.True(g.RunUntil(() => g.Game.GameState == GameStates.Play && g.Game.TotalEnemies > 1, 10f));
			Assert.Equal(States.Seek, g.Player.State);
			Assert.Equal(g.Player.Health, g.Player.CurrentHealth);
			Assert.Equal(0, g.Game.RoomsCleared);
			// the new run's death ends it again
			g.PlayerView.ReceiveHit(1000, Affinity.Physical, false);
			g.Run(0.1f);
			Assert.Equal(GameStates.Shutdown, g.Game.GameState);
			// Two deaths: the one from Die at the start and this one, so the count carries across
			// runs.
			Assert.Equal(2, g.Data.Deaths);
		});
	}

	[Fact]
	public void ClearingTheWaveLeadsThroughTheDoorToTheNextRoom()
	{
		Veteran(g => {
			// The next room begins a new theme (every third), with a new playlist clip.
			g.Game.RoomsCleared = 2;
			AudioClip song = MasterAudio.OnlyPlaylistController.CurrentPlaylistClip;
			Assert.NotNull(song);
			g.Click("PlayerHUD", "ToggleAutoAttack");
			// Auto-attack gets 40 seconds to clear the whole wave before the door is expected.
			Assert.True(g.RunUntil(() => g.Game.EnemiesLeft == 0, 40f));
			Assert.True(g.RunUntil(() => g.Find("GameView/DoorIndicator") != null, 1f));
			Assert.Contains("sfx_door-open", MasterAudio.PlayedSounds);
			g.Click("GameView", "TapDoor");
			Assert.True(g.RunUntil(() => g.Game.RoomsCleared == 3, 3f));
			// The saved LastStage follows RoomsCleared to 3.
			Assert.Equal(3, g.Data.LastStage);
			Assert.NotEqual(song, MasterAudio.OnlyPlaylistController.CurrentPlaylistClip);
			Assert.True(g.RunUntil(() => !g.Find<GameView>().InTransit, 10f));
			Assert.Equal(GameStates.Play, g.Game.GameState);
			// After the transit, exactly one room is active, and it sits at the origin.
			Assert.Single(SpawnManager.AllRooms, r => r.gameObject.activeInHierarchy);
			Assert.Equal(Vector3.zero, SpawnManager.AllRooms.Single(r => r.gameObject.activeInHierarchy).transform.position);
		});
	}

	[Fact]
	public void WaveSpawnsThemedEnemiesOverTime()
	{
		Veteran(g => {
			Assert.True(g.RunUntil(() => SpawnManager.EnemyCount > 0, 3f));
			int total = g.Game.TotalEnemies;
			// The wave's total lies between 10 and 14 enemies.
			Assert.InRange(total, 10, 14);
			g.Run(3f);
			// Three seconds later, enemies are still arriving a few at a time: at least 2 are
			// present, but fewer than the total.
			Assert.InRange(SpawnManager.EnemyCount, 2, total - 1);
			string[] types = SingleResource<ResourceMap>.Singleton.EnemyTypesByEnvTheme.Get(g.Game.CurrentTheme);
			foreach (EnemyViewBase e in SpawnManager.AllEnemies) {
				Assert.Contains(e.Enemy.Type, types);
				// Each enemy takes the game's current level and belongs to a type listed for the
				// current theme.
				Assert.Equal(g.Game.Level, e.Enemy.Level);
				Assert.Contains(e.Enemy, g.Game.Enemies);
			}
		});
	}

	[Fact]
	public void EnemiesSeekAndStrikeThePlayer()
	{
		Veteran(g => {
			Assert.True(g.RunUntil(() => SpawnManager.EnemyCount > 0, 3f));
			EnemyViewBase foe = SpawnManager.AllEnemies[0];
			Vector3 player = g.PlayerView.transform.position;
			// The starting distance is measured from where the player stood before any movement.
			float start = (foe.transform.position - player).magnitude;
			Assert.True(g.RunUntil(() => g.Player.CurrentHealth < g.Player.Health, 10f));
			// The foe has closed in by more than one unit by the time it lands its first hit.
			Assert.True((foe.transform.position - player).magnitude < start - 1f);
			Assert.Contains("sfx_player-hit", MasterAudio.PlayedSounds);
		});
	}

	[Fact]
	public void TapDashesToTheEnemyAndStrikesIt()
	{
		Veteran(g => {
			// Waiting until the first foe is seeking means the tap targets a foe that has finished
			// spawning.
			Assert.True(g.RunUntil(() => SpawnManager.EnemyCount > 0 && SpawnManager.AllEnemies[0].Enemy.State == States.Seek, 3f));
			EnemyView foe = (EnemyView)SpawnManager.AllEnemies[0];
			int health = foe.Enemy.CurrentHealth;
			Vector3 at = foe.transform.position;
			g.Tap(at.x, at.y);
			Assert.True(g.RunUntil(() => foe.Enemy.CurrentHealth < health, 1f));
			// A struck foe drops into Recovery.
			Assert.Equal(States.Recovery, foe.Enemy.State);
			// The player has dashed to within 1.5 units of the spot where the foe stood when
			// tapped.
			Assert.True((g.PlayerView.transform.position - at).magnitude < 1.5f);
			Assert.Contains("sfx_enemy-hit", MasterAudio.PlayedSounds);
			Assert.Contains(SpawnManager.AllVFX, v => v.name.StartsWith("click-on") && v.gameObject.activeSelf);
		});
	}

	[Fact]
	public void AutoAttackStrikesTheNearestEnemy()
	{
		Veteran(g => {
			g.Click("PlayerHUD", "ToggleAutoAttack");
			Assert.True(g.Player.AutoAttack);
			// A white sprite on the HUD button shows that auto-attack is on.
			Assert.Equal(Color.white, g.Find("PlayerHUD/AutoAttack").GetComponent<UISprite>().color);
			Assert.True(g.RunUntil(() => g.Game.EnemiesDefeated > 0, 10f));
		});
	}

	[Fact]
	public void LethalHitEndsTheRunAndShowsTheDeathOverlay()
	{
		Veteran(g => {
			PlayerView pv = g.PlayerView;
			pv.ReceiveHit(20, Affinity.Physical, false);
			// From full health, a 20-point hit leaves between 80 and 99, so at least one point
			// always gets through any reduction.
			Assert.InRange(g.Player.CurrentHealth, 80, 99);
			Assert.Equal(States.Recovery, g.Player.State);
			// The lethal hit lands mid-attack: the striker goes back to rest and the bubble on.
			Assert.True(g.RunUntil(() => g.Player.State == States.Seek, 1f));
			// The tap at (0, 2) starts an attack, so the lethal hit below lands mid-swing.
			g.Tap(0f, 2f);
			Assert.Equal(States.Attack, g.Player.State);
			pv.ReceiveHit(1000, Affinity.Physical, false);
			g.Run(0.1f);
			Assert.Equal(States.Dead, g.Player.State);
			Assert.False(g.Find<Striker>().GetComponent<Collider2D>().enabled);
			Assert.True(g.Find("bubble").GetComponent<Collider2D>().enabled);
			Assert.Equal(GameStates.Shutdown, g.Game.GameState);
			Assert.Equal(1, g.Data.Deaths);
			// No room was cleared, so the saved LastStage stays 0.
			Assert.Equal(0, g.Data.LastStage);
			// Every enemy goes idle once the player is dead.
			Assert.All(SpawnManager.AllEnemies, e => Assert.Equal(States.Idle, e.Enemy.State));
			Assert.NotNull(g.Find("GameHUD/DeathOverlay"));
			// GameReady is cleared before Die runs the death flow, so the assert after it shows
			// that the flow itself sets the flag back to true.
			g.Game.GameReady = false;
			Die(g);
			Assert.True(g.Game.GameReady);
		});
	}

	[Fact]
	public void StrikingACrateBreaksIt()
	{
		Veteran(g => {
			// Takes the first misc object carrying an ObjectEnemyView. Veteran's second start is
			// what puts such crates in the room.
			ObjectEnemyView crate = SpawnManager.AllMisc.Select(t => t.GetComponent<ObjectEnemyView>()).First(c => c != null);
			Vector3 at = crate.transform.position;
			g.Tap(at.x, at.y);
			Assert.True(g.RunUntil(() => crate.Enemy.State == States.Dead, 1f));
			Assert.False(crate.GetComponent<Collider2D>().enabled);
			// A broken crate has its collider off and the "Open" flag set on its animator.
			Assert.True(crate.GetComponentInChildren<Animator>().GetBool("Open"));
			Assert.Contains("sfx_break-wood", MasterAudio.PlayedSounds);
			Assert.True(g.Game.PropsSmashed > 0);
		});
	}
}
