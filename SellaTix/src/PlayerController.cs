/*
 * Wires a player's view model to game behavior and persistence. InitializePlayer subscribes to
 * health, weapon and local-player changes, and a local player also gets upgrade changes routed to
 * ApplyStats. Damage can trigger an automatic health potion, and each talisman name is kept once.
 * Save and load copy prefs, stats, inventory, talismans and kill tallies between the player and
 * PlayerData.Singleton, for the local player only. Loading runs as a coroutine: prefs and stats
 * load at once, and inventory and tallies load one frame later, with favorites placed before other
 * items and the saved weapon activated by name.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : PlayerControllerBase
{
  public override void InitializePlayer(PlayerViewModel player)
  {
    SubscribeToProperty(player, player._IsLocalProperty, OnRegisterLocal);
    SubscribeToProperty(player, player._HealthProperty, OnHealth);
    SubscribeToProperty(player, player._WeaponProperty, OnWeapon);
  }

  /// <summary>
  /// Upgrade subscriptions are added only when IsLocal reports true, so here a remote player's
  /// stats are not recomputed from upgrade changes.
  /// </summary>
  protected void OnRegisterLocal(PlayerViewModel player, bool isLocal)
  {
    if (!isLocal)
      return;

    SubscribeToProperty(player, player._HealthUpgradesProperty, OnUpgrade);
    SubscribeToProperty(player, player._ArmorUpgradesProperty, OnUpgrade);
    SubscribeToProperty(player, player._StrengthUpgradesProperty, OnUpgrade);
    SubscribeToProperty(player, player._SpeedUpgradesProperty, OnUpgrade);
  }

  protected void OnUpgrade(PlayerViewModel player, int upgrade)
  {
    player.ApplyStats();
  }

  /// <summary>
  /// Heals by the change in maximum health, so raising Health from 100 to 120 adds 20 to
  /// CurrentHealth; a drop gives a negative amount, which Heal ignores.
  /// </summary>
  protected void OnHealth(PlayerViewModel player, int health)
  {
    var amount = health - player._HealthProperty.LastValue;

    player.Heal(amount);
  }

  protected void OnWeapon(PlayerViewModel player, WeaponViewModel weapon)
  {
    // Dismisses every player buff whose name matches a buff listed on the weapon being replaced.
    var oldWeapon = player._WeaponProperty.LastValue;
    if (oldWeapon != null)
    {
      var count = oldWeapon.Buffs.Count;
      var names = new string[count];
      var index = 0;
      foreach (var buff in oldWeapon.Buffs)
      {
        names[index] = buff.Name;
        ++index;
      }

      // Dismisses from a copy of the player's buffs, so the loop is unaffected if Dismiss changes
      // the collection.
      var playerBuffs = player.Buffs.ToArray();
      foreach (var buff in playerBuffs)
      {
        foreach (var name in names)
        {
          if (buff.Name == name)
            buff.Dismiss();
        }
      }
    }
  }

  /// <summary>
  /// Runs after the base damage. A potion is used only if AutoPotion is on, the player is alive and
  /// below a quarter of Health by integer division, a "Health Potion" stack exists, and no "Regen
  /// (Health Potion)" buff is active. Example: with Health 100 it triggers at 24 or less, but not
  /// at 25 or at 0.
  /// </summary>
  public override void TakeDamage(EntityViewModel entity, int amount)
  {
    base.TakeDamage(entity, amount);

    var player = entity as PlayerViewModel;

    if (player != null && player.AutoPotion && player.CurrentHealth > 0 &&
        player.CurrentHealth < player.Health / 4)
    {
      var stack = player.GetStack("Health Potion");
      if (stack != null)
      {
        var regenBuff = player.GetBuff("Regen (Health Potion)");

        if (regenBuff == null)
          ExecuteCommand(stack.Use, null);
      }
    }
  }

  public override void ObtainItem(EntityViewModel entity, ItemViewModel item)
  {
    var player = entity as PlayerViewModel;
    var talis = item as TalismanViewModel;
    // Each talisman name is kept once, and saved at once for the local player. A duplicate
    // talisman or any other item goes to the base handler.
    if (talis != null && !player.HasTalisman(talis.Name))
    {
      player.Talismans.Add(talis);
      if (player.IsLocal)
        SaveTalismans(player);
    }
    else base.ObtainItem(entity, item);

    if (player.IsLocal)
      PlayerInventory.Singleton.DisplayPickup(HBLocalization.GetLocalText(HBLocalization.ItemNameToID(item.Name)));
  }

  /// <summary>
  /// Remote players are ignored, and PlayerData.Singleton is filled from the player before
  /// base.SaveData runs.
  /// </summary>
  public override void SaveData(PlayerViewModel player)
  {
    if (!player.IsLocal)
      return;

    player.TempAutoLock(false);

    SavePrefs(player);
    SaveInventory(player);
    SaveTalismans(player);
    SaveStats(player);

    PlayerData.Singleton.EnemiesDefeatedByName = player.EnemiesDefeatedByName;
    PlayerData.Singleton.EnemiesDefeatedByType = player.EnemiesDefeatedByType;
    PlayerData.Singleton.EnemiesDefeatedByRank = player.EnemiesDefeatedByRank;

    base.SaveData(player);
  }

  /// <summary>
  /// Unity runs a started coroutine up to its first yield at once, so prefs, stats and the
  /// inventory clear are done before base.LoadData. Inventory, kill tallies and DataLoaded follow
  /// on the next frame.
  /// </summary>
  public override void LoadData(PlayerViewModel player)
  {
    if (!player.IsLocal)
      return;

    StartCoroutine(LoadDataSequence(player));

    base.LoadData(player);
  }

  #region Save

  protected void SavePrefs(PlayerViewModel player)
  {
    PlayerData.Singleton.Name = player.Name;
    PlayerData.Singleton.AutoAttack = player.AutoAttack;
    PlayerData.Singleton.AutoPotion = player.AutoPotion;
  }

  protected void SaveInventory(PlayerViewModel player)
  {
    // Cleared first so that items no longer held are not left behind. The weapon name is written
    // only when a weapon is equipped; otherwise the saved name stays.
    PlayerData.Singleton.Inventory.Clear();

    foreach (var item in player.Inventory)
      PlayerData.Singleton.SetInventory(item.TheItem.Name, item.Quantity, item.FavoriteIndex);

    if (player.Weapon != null)
      PlayerData.Singleton.Weapon = player.Weapon.Name;
  }

  protected void SaveTalismans(PlayerViewModel player)
  {
    var index = 0;
    var count = player.Talismans.Count;
    var names = new string[count];
    foreach (var t in player.Talismans)
    {
      names[index] = t.Name;
      ++index;
    }

    PlayerData.Singleton.Talismans = names;
  }

  protected void SaveStats(PlayerViewModel player)
  {
    PlayerData.Singleton.Upgrades["Health"] = player.HealthUpgrades;
    PlayerData.Singleton.Upgrades["Armor"] = player.ArmorUpgrades;
    PlayerData.Singleton.Upgrades["Strength"] = player.StrengthUpgrades;
    PlayerData.Singleton.Upgrades["Speed"] = player.SpeedUpgrades;

    // A dead player's health is not saved, so LastHealth keeps the last positive value.
    if (player.CurrentHealth > 0)
      PlayerData.Singleton.LastHealth = player.CurrentHealth;
  }

  #endregion

  #region Load

  protected IEnumerator LoadDataSequence(PlayerViewModel player)
  {
    LoadPrefs(player);
    LoadStats(player);

    player.Inventory.Clear();

    yield return null;

    player.EnemiesDefeatedByName = PlayerData.Singleton.EnemiesDefeatedByName;
    player.EnemiesDefeatedByType = PlayerData.Singleton.EnemiesDefeatedByType;
    player.EnemiesDefeatedByRank = PlayerData.Singleton.EnemiesDefeatedByRank;

    LoadInventory(player);
    player.DataLoaded = true;
  }

  protected void LoadPrefs(PlayerViewModel player)
  {
    player.Name = PlayerData.Singleton.Name;
    player.AutoAttack = PlayerData.Singleton.AutoAttack;
    player.AutoPotion = PlayerData.Singleton.AutoPotion;
  }

  /// <summary>
  /// Missing upgrade keys leave the player's current values. Level is computed from the saved
  /// TotalXP, and saved health is restored only when LastStage and LastHealth are both above 0;
  /// otherwise CurrentHealth stays as it was.
  /// </summary>
  protected void LoadStats(PlayerViewModel player)
  {
    if (PlayerData.Singleton.Upgrades.ContainsKey("Health"))
      player.HealthUpgrades = PlayerData.Singleton.Upgrades["Health"];

    if (PlayerData.Singleton.Upgrades.ContainsKey("Armor"))
      player.ArmorUpgrades = PlayerData.Singleton.Upgrades["Armor"];

    if (PlayerData.Singleton.Upgrades.ContainsKey("Strength"))
      player.StrengthUpgrades = PlayerData.Singleton.Upgrades["Strength"];

    if (PlayerData.Singleton.Upgrades.ContainsKey("Speed"))
      player.SpeedUpgrades = PlayerData.Singleton.Upgrades["Speed"];

    player.Level = SingleResource<GameGlobals>.Singleton.CalcLevel(PlayerData.Singleton.TotalXP);

    if (PlayerData.Singleton.LastStage > 0 && PlayerData.Singleton.LastHealth > 0)
      player.CurrentHealth = PlayerData.Singleton.LastHealth;
  }

  protected void LoadInventory(PlayerViewModel player)
  {
    // Works on a copy, so removing favorites below leaves PlayerData.Singleton.Inventory
    // unchanged.
    var items = new Dictionary<string, ItemData>(PlayerData.Singleton.Inventory);
    var favorites = items.Where(x => x.Value.FavoriteIndex >= 0).ToDictionary(x => x.Key, x => x.Value);

    // A save with no weapon gets one Swordfish, unless its inventory already lists one.
    if (PlayerData.Singleton.Weapon == "None" && !items.ContainsKey("Swordfish"))
    {
      var data = new ItemData();
      data.Quantity = 1;
      items.Add("Swordfish", data);
    }

    // Give the player their favored items first, because I keep running into an issue where I don't know how to set them
    // if the weapon gets set before these get loaded.
    foreach (var kv in favorites)
    {
      GiveItem(player, kv.Key, kv.Value);
      // Removed here so the second loop does not give the favorites again.
      items.Remove(kv.Key);
    }

    foreach (var kv in items)
      GiveItem(player, kv.Key, kv.Value);

    PlayerInventory.Singleton.Sort();

    // EquipAny is tried only when no stack matched the saved weapon name.
    if (player.Weapon == null)
      PlayerInventory.Singleton.EquipAny();

    // Saved talisman names are skipped when ResourceMap does not know them or the player already
    // holds them.
    foreach (var talisName in PlayerData.Singleton.Talismans)
    {
      if (!SingleResource<ResourceMap>.Singleton.ItemsByName.ContainsKey(talisName))
      {
        Debug.LogWarning(string.Format("No talisman named \"{0}\" was found! Cannot load into inventory.", talisName));
        continue;
      }

      if (player.HasTalisman(talisName))
        continue;

      // Spawn the item far away, just to evade possible unforeseen consequences.
      var item = SpawnManager.SpawnItem(SingleResource<ResourceMap>.Singleton.ItemsByName[talisName], Vector3.one * 100f) as TalismanViewBase;

      // Add it directly to the player's inventory and activate it, so it doesn't act like we're actually picking it up.
      player.Talismans.Add(item.Talisman);

      ExecuteCommand(item.Talisman.Activate, player);
      // The spawned view is despawned at once, and only its Talisman model stays in the list.
      SpawnManager.DespawnItem(item, 0f);
    }
  }

  /// <summary>
  /// Clones the item view from ResourceMap at (-100, -100, -100) to get an item model. It builds a
  /// stack from that model when the saved data has a positive quantity or a favorite slot, then
  /// destroys the clone. An unknown name logs a warning and gives nothing.
  /// </summary>
  protected void GiveItem(PlayerViewModel player, string itemName, ItemData itemData)
  {
    if (!SingleResource<ResourceMap>.Singleton.ItemsByName.ContainsKey(itemName))
    {
      Debug.LogWarning(string.Format("No item named \"{0}\" was found! Cannot load into inventory.", itemName));
      return;
    }

    var view = SingleResource<ResourceMap>.Singleton.ItemsByName[itemName];
    view = Instantiate(view, Vector3.one * -100f, Quaternion.identity) as ItemViewBase;

    if (null != view)
    {
      // A favorited entry with zero quantity still gets a stack, which keeps its favorite slot.
      if (itemData.Quantity > 0 || itemData.FavoriteIndex >= 0)
      {
        var sceneManager = GameManager.ActiveSceneManager as GameSceneManager;

        var stack = sceneManager.ItemStackController.Create(vm =>
        {
          var stackVm = vm as ItemStackViewModel;

          stackVm.Owner = player;
          stackVm.TheItem = view.Item;
          stackVm.Quantity = itemData.Quantity;
          stackVm.FavoriteIndex = itemData.FavoriteIndex;
        }) as ItemStackViewModel;

        player.Inventory.Add(stack);

        var weapon = stack.TheItem as WeaponViewModel;

        // The stack whose item name equals the saved weapon name is selected and activated.
        if (weapon != null && PlayerData.Singleton.Weapon == weapon.Name)
        {
          stack.IsSelected = true;
          ExecuteCommand(weapon.Activate, player);
        }
      }

      // The stack keeps view.Item, while the cloned GameObject is destroyed whether or not a stack
      // was made.
      Destroy(view.gameObject);
    }
  }

  #endregion
}
