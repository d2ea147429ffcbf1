// Jobs 14-22: loot and pickups, XP and level-ups, stat upgrades, the inventory, potions and buffs, castables, weapons,
// talismans and boss fights, each from where a player reaches it in the started game.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Shares the xUnit "Game" collection with RunTests, so xUnit runs these tests one after another
/// rather than in parallel. That matters because every test reads and writes shared singletons such
/// as SpawnManager, PlayerInventory and GameGlobals.
/// </summary>
[Collection("Game")]
public class ItemTests
{
	// The game in play past the tutorials: the first room's wave is coming.
	static GameFixture Start()
	{
		GameFixture g = new GameFixture();
		// The assert stops the test right here if the started game never reaches play, rather than
		// failing later on a missing player. Callers own the returned fixture and dispose of it
		// through their using blocks.
		Assert.True(g.Play(tutorialsDone: true));
		g.Run(2f);
		return g;
	}

	/// <summary>
	/// The path is a key into ResourceMap.Items, such as "Pickup/bomb01". The spawned view comes
	/// back as the base type, and callers cast it when they need a subtype, as the orb test does
	/// with OrbView.
	/// </summary>
	static ItemViewBase Drop(string path, Vector3 pos) { return SpawnManager.SpawnItem(SingleResource<ResourceMap>.Singleton.Items[path], pos); }
	/// <summary>
	/// Tests drop items at this point, so PickUp's item lands right under the player.
	/// </summary>
	static Vector3 Pos(GameFixture g) { return g.Player.XForm.position; }

	[Fact]
	public void KilledFoesDropLootThatThePlayerPicksUp()
	{
		using (GameFixture g = Start()) {
			GameGlobals gg = SingleResource<GameGlobals>.Singleton;
			// All three chances are set to 1 so that the loot of the first defeated foe is enough
			// to hold both the KeyView and the CoinView checked below.
			gg.KeyDropChance = gg.CoinDropChance = gg.ItemDropChance = 1f;
			g.Click("PlayerHUD", "ToggleAutoAttack");
			Assert.True(g.RunUntil(() => g.Game.EnemiesDefeated > 0, 30f));
			// Auto-attack is switched off again once the first kill lands, so the loot list taken
			// next comes from a settled field.
			g.Click("PlayerHUD", "ToggleAutoAttack");
			// Orbs are left out of the list that gets tapped. Their XP arrival is checked on its
			// own through TotalXP, which is polled for up to five seconds.
			ItemViewBase[] loot = SpawnManager.AllItems.Where(i => !(i is OrbView)).ToArray();
			Assert.Contains(loot, i => i is KeyView);
			Assert.Contains(loot, i => i is CoinView);
			Assert.True(g.RunUntil(() => g.Game.TotalXP > 0, 5f));
			// Each piece is tapped at its world position, with a second of play after each so the
			// pickup can finish before the next tap.
			foreach (ItemViewBase i in loot) { g.Tap(i.transform.position.x, i.transform.position.y); g.Run(1f); }
			Assert.True(g.Game.Cash > 0);
			// The picked-up key shows in the inventory under the item name "Boss Key".
			Assert.Contains(g.Player.Inventory, s => s.TheItem.Name == "Boss Key");
			Assert.StartsWith("+ ", g.Text("PlayerInventory/PickupInfo"));
		}
	}

	[Fact]
	public void AnOrbsXPRaisesTheLevel()
	{
		using (GameFixture g = Start()) {
			OrbView orb = (OrbView)Drop("Pickup/orb-xp01", Pos(g) + Vector3.up);
			// 100 XP is enough to go from the starting level to level 2. After that, the next
			// threshold is 400.
			orb.Orb.XP = 100;
			// With the player's transform as attractor, the orb moves to the player on its own, so
			// no tap or walk is needed.
			orb.Attractor = g.Player.XForm;
			Assert.True(g.RunUntil(() => g.Game.Level == 2, 5f));
			Assert.Equal(2, g.Player.Level);
			Assert.Equal(400, g.Game.NextXP);
			// The one level gained yields one upgrade point, shown in the singular form "1 Point".
			Assert.Equal("1 Point", g.Text("PlayerStatus/UpgradePoints"));
			Assert.EndsWith("2", g.Text("GameHUD/LevelLabel"));
		}
	}

	[Fact]
	public void AnUpgradeRaisesMaxHealth()
	{
		using (GameFixture g = Start()) {
			// This is the same 100 XP the orb test uses to reach level 2 and its single point. The
			// short run lets the game apply it before the button is pressed.
			g.Game.TotalXP = 100;
			g.Run(0.1f);
			int hp = g.Player.CurrentHealth, armor = g.Player.Armor;
			g.Click("PlayerStatus", "UpgradeHealth");
			// Both values rise together: the maximum ends at 110 and current health gains the same
			// 10. Armor is checked to show the upgrade touches health only.
			Assert.Equal(110, g.Player.Health);
			Assert.Equal(hp + 10, g.Player.CurrentHealth);
			Assert.Equal(armor, g.Player.Armor);
			Assert.Equal("0 Points", g.Text("PlayerStatus/UpgradePoints"));
			// With "0 Points" left, a second press changes nothing, so Health stays at 110.
			g.Click("PlayerStatus", "UpgradeHealth");
			Assert.Equal(110, g.Player.Health);
		}
	}
	/// <summary>
	/// Looks the stack up by item name in the inventory singleton and casts it to the GUI stack the
	/// tests tap and drag.
	/// </summary>
	static ItemStackGUI Stack(string name) { return (ItemStackGUI)PlayerInventory.Singleton.FindStack(name); }
	// Picks an item up where the player stands, as when walking over it.
	static ItemStackGUI PickUp(GameFixture g, string path, string name)
	{
		Drop(path, Pos(g));
		// Gives the drop 0.6 seconds of play to be collected before the stack is looked up.
		g.Run(0.6f);
		return Stack(name);
	}

	[Fact]
	public void AStackMovesBetweenSlotsAndIsDiscardedInTheTrash()
	{
		using (GameFixture g = Start()) {
			ItemStackGUI bomb = PickUp(g, "Pickup/bomb01", "Bomb");
			// The first picked-up stack starts at favourite index 0.
			Assert.Equal(0, bomb.ItemStack.FavoriteIndex);
			Vector2 from = bomb.transform.position, to = g.Find("PlayerInventory/Slots/slot07").transform.position;
			Program.Drag(from, to); g.Run(0.1f);
			// Dragging the stack to slot07 changes its favourite index to 1 and moves it under
			// that slot in the hierarchy.
			Assert.Equal(1, bomb.ItemStack.FavoriteIndex);
			Assert.Equal("slot07", bomb.transform.parent.name);
			Vector2 trash = PlayerInventory.Singleton.TrashSlot.position;
			Program.Drag(to, trash); g.Run(0.1f);
			// Dropping a stack on the trash does not discard it at once. It opens a dialog, and
			// only ConfirmDiscard removes the item.
			Assert.True(g.Find("PlayerInventory/TrashDialog").activeSelf);
			g.Click("PlayerInventory", "ConfirmDiscard");
			Assert.DoesNotContain(g.Player.Inventory, s => s.TheItem.Name == "Bomb");
			// After confirming, the dialog object no longer exists, not just hidden.
			Assert.False(g.Find("PlayerInventory/TrashDialog") != null);
			// A death while a discard waits calls it off: the stack back in its slot, panels free.
			ItemStackGUI potion = PickUp(g, "Pickup/potion-health01", "Health Potion");
			Program.Drag(potion.transform.position, trash); g.Run(0.1f);
			Assert.True(g.Find("PlayerInventory/TrashDialog").activeSelf);
			// The lethal hit arrives while the second discard dialog is still open.
			g.PlayerView.ReceiveHit(1000, Affinity.Physical, false);
			g.Run(0.1f);
			Assert.Null(g.Find("PlayerInventory/TrashDialog"));
			// A zero local position means the stack sits centred back in its slot. Its collider is
			// enabled again, so it can still be dragged.
			Assert.Equal(Vector3.zero, potion.transform.localPosition);
			Assert.True(potion.GetComponent<Collider2D>().enabled);
			Assert.Null(g.Find("PanelBlocker"));
		}
	}

	[Fact]
	public void AHealthPotionHealsOverItsDuration()
	{
		using (GameFixture g = Start()) {
			ItemStackGUI potion = PickUp(g, "Pickup/potion-health01", "Health Potion");
			// Health is set to 40 so the regen has room to show: ending above 90 means the potion
			// restored more than 50.
			g.Player.CurrentHealth = 40;
			// The first tap only selects the stack as InputManager's SelectedItem. The second tap,
			// on the world at the origin, uses it.
			g.Tap(potion);
			Assert.Same(potion, InputManager.Singleton.SelectedItem);
			g.Tap(0f, 0f);
			Assert.NotNull(g.Player.GetBuff("Regen (Health Potion)"));
			// Using the potion spends the single one picked up.
			Assert.Equal(0, potion.ItemStack.Quantity);
			// The regen buff removes itself within six seconds, and the health check below only
			// runs after it has ended.
			Assert.True(g.RunUntil(() => g.Player.GetBuff("Regen (Health Potion)") == null, 6f));
			Assert.True(g.Player.CurrentHealth > 90);
		}
	}

	[Fact]
	public void AStrengthPotionRaisesStrengthForAWhile()
	{
		using (GameFixture g = Start()) {
			ItemStackGUI potion = PickUp(g, "Pickup/potion-strength01", "Strength Potion");
			int armor = g.Player.Armor;
			g.Tap(potion);
			g.Tap(0f, 0f);
			// Strength goes from 20 to 40 while the buff lasts. Armor stays as it was.
			Assert.Equal(40, g.Player.Strength);
			Assert.Equal(armor, g.Player.Armor);
			BuffViewModel buff = g.Player.Buffs.Single();
			// The buff ends on its own within 11 seconds, bringing strength back to 20.
			Assert.True(g.RunUntil(() => g.Player.Strength == 20, 11f));
			// Ended: dismissing it afterwards takes nothing more away.
			Assert.False(buff.IsActive);
			buff.Dismiss();
			Assert.Equal(20, g.Player.Strength);
		}
	}

	[Fact]
	public void AutoPotionDrinksWhenHealthIsLow()
	{
		using (GameFixture g = Start()) {
			ItemStackGUI potion = PickUp(g, "Pickup/potion-health01", "Health Potion");
			g.Click("PlayerHUD", "ToggleAutoPotion");
			g.Player.CurrentHealth = 25;
			// No game time runs between this hit and the checks, so auto-potion drinks inside
			// ReceiveHit itself. The hit takes health below its 25 starting point.
			g.PlayerView.ReceiveHit(10, Affinity.Physical, true);
			Assert.NotNull(g.Player.GetBuff("Regen (Health Potion)"));
			Assert.Equal(0, potion.ItemStack.Quantity);
		}
	}

	[Fact]
	public void ABombThrownAtAFoeExplodes()
	{
		using (GameFixture g = Start()) {
			ItemStackGUI bomb = PickUp(g, "Pickup/bomb01", "Bomb");
			Assert.True(g.RunUntil(() => SpawnManager.EnemyCount > 0, 10f));
			EnemyViewBase foe = SpawnManager.AllEnemies[0];
			// Raising both values to 1000 keeps the foe alive and makes the bomb's damage
			// measurable from a known start.
			foe.Enemy.Health = foe.Enemy.CurrentHealth = 1000;
			// As with potions, tapping the stack selects the bomb, and tapping the foe throws it
			// at that foe.
			g.Tap(bomb);
			g.Tap(foe);
			// The explosion exists as an AreaDamage object in the misc list as soon as the throw
			// happens, before any game time passes.
			Assert.Contains(SpawnManager.AllMisc, m => m.GetComponent<AreaDamage>() != null);
			g.Run(0.1f);
			// One hit of the explosion's 60 damage, less the foe's resistance and armor.
			Assert.InRange(foe.Enemy.CurrentHealth, 1000 - 60, 999);
			Assert.Equal(0, bomb.ItemStack.Quantity);
		}
	}

	[Fact]
	public void TappingAWeaponStackEquipsIt()
	{
		using (GameFixture g = Start()) {
			ItemStackGUI blade = PickUp(g, "Pickup/sword-flame01", "Flame Blade");
			// The player starts out wielding Swordfish.
			Assert.Equal("Swordfish", g.Player.Weapon.Name);
			g.Tap(blade);
			Assert.Equal("Flame Blade", g.Player.Weapon.Name);
			// Selection moves to the tapped stack, and the old weapon's stack loses it.
			Assert.True(blade.ItemStack.IsSelected);
			Assert.False(Stack("Swordfish").ItemStack.IsSelected);
			// Equipping adds Fire to the Striker's damage types. It also adds a buff named after
			// its effect and its source, in the same pattern as "Regen (Health Potion)".
			Assert.True(g.Find<Striker>().DamageTypes[Affinity.Fire] > 0);
			Assert.NotNull(g.Player.GetBuff("Fire Resist (Flame Blade)"));
			// Switching back takes off the replaced weapon's buff.
			g.Tap(Stack("Swordfish"));
			Assert.Equal("Swordfish", g.Player.Weapon.Name);
			Assert.Null(g.Player.GetBuff("Fire Resist (Flame Blade)"));
		}
	}

	[Fact]
	public void TheTalismanDropsAfterEnoughKillsAndLightsUpItsTile()
	{
		using (GameFixture g = Start()) {
			// Kill counts are primed per enemy name so that a kill in the first room can drop a
			// talisman. Two counts are then set apart for the tile texts checked at the end: at 1,
			// the Boss Talisman tile shows "Grants might.", and at 0, the Warp Wizard tile asks
			// for "1 more" defeat.
			foreach (EnemyViewBase e in SingleResource<ResourceMap>.Singleton.Enemies.Values) g.Player.EnemiesDefeatedByName[e._Name] = 9;
			g.Player.EnemiesDefeatedByName["Stone Golem"] = 1;
			g.Player.EnemiesDefeatedByName["Warp Wizard"] = 0;
			g.Click("PlayerHUD", "ToggleAutoAttack");
			Assert.True(g.RunUntil(() => SpawnManager.AllItems.Any(i => i is TalismanView), 30f));
			g.Click("PlayerHUD", "ToggleAutoAttack");
			TalismanView drop = SpawnManager.AllItems.OfType<TalismanView>().First();
			// Finds the enemy whose talisman drop has this name. Single throws if no enemy, or
			// more than one, drops it.
			string name = drop._Name, enemy = SingleResource<ResourceMap>.Singleton.Enemies.Values.OfType<EnemyView>().Single(e => e._TalismanDrop._Name == name)._Name;
			g.Run(1f);
			g.Tap(drop);
			Assert.True(g.RunUntil(() => g.Player.HasTalisman(name), 2f));
			// The saved data lists this talisman and no other.
			Assert.Equal(new[] { name }, g.Data.Talismans);
			TalismanGUI[] tiles = g.Find<PlayerTalismans>().GetComponentsInChildren<TalismanGUI>(true);
			TalismanGUI tile = tiles.Single(t => t.Talisman.Name == name);
			// A white icon colour marks the owned talisman's tile as lit.
			Assert.Equal(Color.white, tile.IconSprite.color);
			g.Tap(tile);
			// Newlines in the description become " | ", so the title line and the first
			// description line are compared as one string.
			Assert.StartsWith(enemy + " Talisman | " + drop._Description, g.Text("PlayerTalismans/Description").Replace("\n", " | "));
			// Each tile names its own enemy and counts that enemy's kills.
			g.Tap(tiles.Single(t => t.Talisman.Name == "Boss Talisman"));
			Assert.StartsWith("Stone Golem Talisman | Grants might.", g.Text("PlayerTalismans/Description").Replace("\n", " | "));
			g.Tap(tiles.Single(t => t.Talisman.Name == "Warp Wizard Talisman"));
			Assert.StartsWith("Warp Wizard Talisman | Defeat 1 more", g.Text("PlayerTalismans/Description").Replace("\n", " | "));
		}
	}

	[Fact]
	public void TheBossKeyBringsABossWhoseDeathPaysOut()
	{
		using (GameFixture g = Start()) {
			ItemStackGUI key = PickUp(g, "Pickup/key-boss01", "Boss Key");
			g.Tap(key);
			// Using the key with a world tap sets BossStage before any game time runs.
			g.Tap(0f, 0f);
			Assert.True(g.Game.BossStage);
			g.Click("PlayerHUD", "ToggleAutoAttack");
			Assert.True(g.RunUntil(() => SpawnManager.AllEnemies.Any(e => e is BossView), 90f));
			// By the time the boss is among the enemies, the versus overlay has been removed.
			Assert.True(g.Find("GameView/VersusOverlay") == null);
			BossView boss = SpawnManager.AllEnemies.OfType<BossView>().Single();
			// BossStage is cleared once the boss is in play.
			Assert.False(g.Game.BossStage);
			// Raising both health values keeps the player alive through a fight of up to 120
			// seconds.
			g.Player.CurrentHealth = g.Player.Health = 10000;
			Assert.True(g.RunUntil(() => g.Game.BossesDefeated == 1, 120f));
			Assert.True(g.Game.KilledBoss);
			// The boss's death leaves at least seven coins on the ground.
			Assert.True(SpawnManager.AllItems.Count(i => i is CoinView) >= 7);
		}
	}
}
