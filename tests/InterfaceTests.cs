// Jobs 28-33: the tutorials, pause/quit/mute and the HUD labels, renaming, the menu drawer, UI navigation, effects.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class InterfaceTests
{
	/// <summary>
	/// Gives the first enemy view whose enemy isn't Dead, or null when none is alive; Start and
	/// TapFoeUntil both check for null.
	/// </summary>
	static EnemyView Foe() { return SpawnManager.AllEnemies.OfType<EnemyView>().FirstOrDefault(e => e.Enemy.State != States.Dead); }

	// Play, then frames until the melee tutorial's foe stands and input is open.
	static GameFixture Start()
	{
		GameFixture g = new GameFixture();
		Assert.True(g.Play());
		// Fails if no live foe with open input appears within 10 seconds. The caller owns the
		// returned fixture and must dispose it.
		Assert.True(g.RunUntil(() => Foe() != null && !InputManager.Singleton.ActionLock, 10));
		return g;
	}

	// Taps the live foe twice a second while input is open, until done.
	static bool TapFoeUntil(GameFixture g, Func<bool> done, float max)
	{
		// Each pass taps at most once, then runs up to half a second, stopping early when done;
		// with max 5 that is at most 10 passes. A pass with no live foe or with ActionLock set
		// skips the tap, but its time still counts.
		for (float t = 0f; t < max && !done(); t += 0.5f) {
			EnemyView foe = Foe();
			if (foe != null && !InputManager.Singleton.ActionLock) UICamera.Tap(foe.transform.position);
			g.RunUntil(done, 0.5f);
		}
		return done();
	}

	/// <summary>
	/// Searches every live ItemStackGUI by item name, giving null when no stack shows that item.
	/// </summary>
	static ItemStackGUI Stack(string item) { return UnityEngine.Object.FindObjectsOfType<ItemStackGUI>().FirstOrDefault(s => s.ItemStack.TheItem.Name == item); }

	// The player picks up what drops at their feet.
	static ItemStackGUI Loot(GameFixture g, string item)
	{
		// The item is spawned at the player's own position, so it is picked up without moving.
		// Fails if its stack doesn't show within 3 seconds.
		SpawnManager.SpawnItem(SingleResource<ResourceMap>.Singleton.ItemsByName[item], g.PlayerView.transform.position);
		Assert.True(g.RunUntil(() => Stack(item) != null, 3));
		return Stack(item);
	}

	[Fact]
	public void MeleeTutorialRunsToTheItemTutorial()
	{
		using (GameFixture g = Start()) {
			// Tapping runs until input locks. Auto attack is then switched on, and tapping goes on
			// for up to 40 seconds until the melee tutorial is marked done with some XP gained.
			Assert.True(TapFoeUntil(g, () => InputManager.Singleton.ActionLock, 5));
			g.Click("PlayerHUD", "ToggleAutoAttack");
			Assert.True(TapFoeUntil(g, () => g.Game.DidMeleeTutorial, 40));
			Assert.True(g.Game.TotalXP > 0);
			Assert.True(g.RunUntil(() => g.Find("TutorialItem(Clone)") != null, 15));
		}
	}

	[Fact]
	public void UpgradeTutorialPointsUpAtTheAlertThenPutsTheArrowBack()
	{
		using (GameFixture g = new GameFixture()) {
			Assert.True(g.Play(tutorialsDone: true));
			// Clearing only the upgrade flag after a tutorials-done Play lets BeginUpgradeTutorial
			// run. The home variable keeps the arrow's parent from before the tutorial.
			g.Game.DidUpgradeTutorial = false;
			Transform up = g.Find<PlayerHUD>().GetComponentsInChildren<Transform>(true).First(t => t.name == "Up"), home = up.parent;
			g.Find<GameView>().BeginUpgradeTutorial();
			Assert.True(up.gameObject.activeSelf);
			// During the tutorial the arrow is reparented under the upgrade alert. Once it hides,
			// within 8 seconds, it must be back under its original parent.
			Assert.Same(g.Find<PlayerStatus>().UpgradeAlertObject, up.parent);
			Assert.True(g.RunUntil(() => !up.gameObject.activeSelf, 8));
			Assert.Same(home, up.parent);
		}
	}

	[Fact]
	public void PauseQuitMuteAndLabels()
	{
		using (GameFixture g = Start()) {
			Assert.Equal("Lv: 1", g.Text("LevelLabel"));
			Assert.Equal("Stage: 1", g.Text("RoomsLabel"));
			Assert.Equal("XP 0 / 100", g.Text("XPLabel"));
			g.Click("GameHUD", "TogglePause");
			Assert.Equal(GameStates.Pause, g.Game.GameState);
			// Pausing must zero the time scale and lock input.
			Assert.Equal(0f, Time.timeScale);
			Assert.NotNull(g.Find("PauseOverlay"));
			Assert.True(InputManager.Singleton.ActionLock);
			g.Key(KeyCode.Escape);
			// Escape while paused opens the quit dialog without unpausing, since the later
			// TogglePause must bring the game back to Play.
			Assert.NotNull(g.Find("QuitDialog"));
			g.Click("GameHUD", "CloseQuitDialog");
			Assert.Null(g.Find("QuitDialog"));
			g.Click("GameHUD", "TogglePause");
			Assert.Equal(GameStates.Play, g.Game.GameState);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(InputManager.Singleton.ActionLock);
			g.Tap(6f, 3.2f);
			// The tap at (6, 3.2) must leave both the game's mute flag and the mixer muted.
			Assert.True(g.Game.AudioMute && MasterAudio.MixerMuted);
			g.Click("GameHUD", "ConfirmQuit");
			// ConfirmQuit must raise EngineLoop.QuitRequested. No g.Quit() precedes the reload, so
			// the mute must already be saved when the next fixture boots.
			Assert.True(EngineLoop.QuitRequested);
			using (GameFixture again = new GameFixture(g.DataPath)) {
				Assert.True(again.Boot());
				Assert.True(again.Game.AudioMute && MasterAudio.MixerMuted);
			}
		}
	}

	[Fact]
	public void RenamedPlayerKeepsTheName()
	{
		using (GameFixture g = Start()) {
			g.Click("PlayerStatus", "OpenName");
			Assert.NotNull(g.Find("NameDialog"));
			// The dialog opens on the current name, Player for a new game, and TypeText fills the
			// input before the submit.
			Assert.Equal("Player", g.Find<UIInput>().value);
			Program.TypeText("Ada");
			g.Click("PlayerStatus", "SubmitName");
			Assert.Null(g.Find("NameDialog"));
			Assert.Equal("Ada", g.Player.Name);
			Assert.Equal("Ada", g.Text("NameLabel"));
			g.Quit();
			using (GameFixture again = new GameFixture(g.DataPath)) {
				Assert.True(again.Boot());
				Assert.Equal("Ada", again.Player.Name);
				// An empty name is taken from the preview as it is; the next load's NullCheck gives "Player".
				again.Click("PlayerStatus", "OpenName");
				Program.TypeText("");
				again.Click("PlayerStatus", "SubmitName");
				Assert.Equal("", again.Player.Name);
				again.Quit();
			}
			using (GameFixture third = new GameFixture(g.DataPath)) {
				Assert.True(third.Boot());
				Assert.Equal("Player", third.Player.Name);
			}
		}
	}

	[Fact]
	public void DrawerOpensSwitchesTabsAndCloses()
	{
		using (GameFixture g = Start()) {
			PlayerMenuHUD menu = g.Find<PlayerMenuHUD>();
			UITweener tween = g.Find("PlayerMenuHUD/DrawerTween").GetComponent<UITweener>();
			int expand = 0, collapse = 0, tab = 0;
			menu.EventExpand += (o, e) => expand++;
			menu.EventCollapse += (o, e) => collapse++;
			menu.EventTab += (o, e) => tab++;
			// In this test the tap at (8.5, 0) toggles the drawer open and shut, and (11, 3)
			// selects tab 1. The tween factor is read with no frames run after opening, but 0.1 s
			// after closing.
			g.Tap(8.5f, 0f);
			Assert.True(menu.Expanded);
			Assert.Equal(1f, tween.tweenFactor);
			g.Tap(11f, 3f);
			Assert.Equal(1, menu.ActiveTabIndex);
			g.Tap(8.5f, 0f);
			g.Run(0.1f);
			Assert.False(menu.Expanded);
			Assert.Equal(0, menu.ActiveTabIndex);
			Assert.Equal(0f, tween.tweenFactor);
			// Opening and closing must raise exactly one expand and one collapse event. Closing
			// also resets the active tab to 0.
			Assert.Equal(new[] { 1, 1 }, new[] { expand, collapse });
			Assert.True(tab > 0);
		}
	}

	[Fact]
	public void ArrowKeysMoveTheSelectionBetweenStacks()
	{
		using (GameFixture g = Start()) {
			g.Tap(8.5f, 0f);
			UISelectable potion = Loot(g, "Health Potion").GetComponent<UISelectable>();
			UISelectable sword = Stack("Swordfish").GetComponent<UISelectable>();
			UICamera.Click(sword.gameObject);
			Assert.True(sword.IsSelected);
			// RightArrow from the sword must select the looted potion alone, and LeftArrow must
			// move the selection back.
			g.Key(KeyCode.RightArrow);
			Assert.True(potion.IsSelected);
			Assert.False(sword.IsSelected);
			g.Key(KeyCode.LeftArrow);
			Assert.True(sword.IsSelected);
			Assert.False(potion.IsSelected);
		}
	}

	[Fact]
	public void HitsAndAFireballDeathSpawnTheirEffects()
	{
		using (GameFixture g = Start()) {
			Assert.True(TapFoeUntil(g, () => InputManager.Singleton.ActionLock, 5));
			// Tapping until input locks must have landed a hit: the hit sound and a hit01 effect
			// exist, and that effect must be gone within 5 seconds.
			Assert.Contains("sfx_enemy-hit", MasterAudio.PlayedSounds);
			Assert.Contains(SpawnManager.AllVFX, t => t.name.StartsWith("hit01"));
			Assert.True(g.RunUntil(() => !SpawnManager.AllVFX.Any(t => t.name.StartsWith("hit01")), 5));
			ItemStackGUI scroll = Loot(g, "Fireball Scroll");
			// Clicking the scroll, then tapping (3, -1) as the target, must produce an active fire
			// burst within 1 unit of that point in 3 seconds.
			UICamera.Click(scroll.gameObject);
			g.Tap(3f, -1f);
			// The fireball flies from its caster to the tapped point and bursts there.
			Assert.True(g.RunUntil(() => SpawnManager.AllMisc.Any(t => t.name.StartsWith("fire-burst01") && t.gameObject.activeSelf
				&& (t.position - new Vector3(3f, -1f, 0f)).magnitude < 1f), 3));
		}
		// Past the tutorials (where the player cannot be hurt): an enemy's attack plays its sound through its TriggerOnAttack,
		// its hit on the player the player's through TriggerOnHit.
		using (GameFixture g = new GameFixture()) {
			Assert.True(g.Play(tutorialsDone: true));
			// Within 15 seconds the player-hurt sound must play, and by then some sound ending in
			// -attack must also be in the played list.
			Assert.True(g.RunUntil(() => MasterAudio.PlayedSounds.Contains("sfx_player-hurt"), 15));
			Assert.Contains(MasterAudio.PlayedSounds, s => s.EndsWith("-attack"));
		}
	}
}
