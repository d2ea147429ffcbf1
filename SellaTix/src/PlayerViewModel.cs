/*
 * The player character's model. It combines base stats from EntityViewModel with bought upgrades,
 * an equipped weapon, talismans, kill tallies and the auto-attack and auto-potion switches.
 * ApplyStats recomputes live stats from base values, upgrades and modifiers, and UpgradePoints
 * derives unspent points from Level. AwardKill counts a defeated enemy by name, by rank and by
 * each of its types, so its three dictionaries must exist beforehand. TempAutoLock is called in
 * pairs, locking and later unlocking, and the unlock restores the switches saved at lock time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[DiagramInfo("DungeonCrawler")]
public class PlayerViewModel : EntityViewModel
{
    /// <summary>
    /// A closure that restores the auto settings captured by the last lock. It is null when no lock
    /// is pending.
    /// </summary>
    protected Action _UndoAutoLock;

	public readonly P<WeaponViewModel> _WeaponProperty = new P<WeaponViewModel>();

	public readonly P<bool> _IsLocalProperty = new P<bool>();

	public readonly P<int> _HealthUpgradesProperty = new P<int>();

	public readonly P<int> _ArmorUpgradesProperty = new P<int>();

	public readonly P<int> _StrengthUpgradesProperty = new P<int>();

	public readonly P<int> _SpeedUpgradesProperty = new P<int>();

	public readonly P<bool> _AutoAttackProperty = new P<bool>();

	public readonly P<bool> _AutoPotionProperty = new P<bool>();

	public readonly ModelCollection<TalismanViewModel> _TalismansProperty = new ModelCollection<TalismanViewModel>();

    private ICommand _LoadData;

	private ICommand _SaveData;

    public bool DataLoaded;

    public bool TempAuto;

    public int TempHealth;

    /// <summary>
    /// AwardKill indexes this dictionary and the two below without null checks, so all three must
    /// be created before it is called.
    /// </summary>
    public Dictionary<string, int> EnemiesDefeatedByName;

    public Dictionary<string, int> EnemiesDefeatedByType;

    public Dictionary<Ranks, int> EnemiesDefeatedByRank;
	
	public virtual WeaponViewModel Weapon
	{
		get { return _WeaponProperty.Value; }
		set
		{
			_WeaponProperty.Value = value;
		}
	}
	public virtual bool IsLocal
	{
		get { return _IsLocalProperty.Value; }
		set
		{
			_IsLocalProperty.Value = value;
		}
	}
	public virtual int HealthUpgrades
	{
		get { return _HealthUpgradesProperty.Value; }
		set
		{
			_HealthUpgradesProperty.Value = value;
		}
	}
	public virtual int ArmorUpgrades
	{
		get { return _ArmorUpgradesProperty.Value; }
		set
		{
			_ArmorUpgradesProperty.Value = value;
		}
	}
	public virtual int StrengthUpgrades
	{
		get { return _StrengthUpgradesProperty.Value; }
		set
		{
			_StrengthUpgradesProperty.Value = value;
		}
	}
	public virtual int SpeedUpgrades
	{
		get { return _SpeedUpgradesProperty.Value; }
		set
		{
			_SpeedUpgradesProperty.Value = value;
		}
	}
	public virtual bool AutoAttack
	{
		get { return _AutoAttackProperty.Value; }
		set
		{
			_AutoAttackProperty.Value = value;
		}
	}
	public virtual bool AutoPotion
	{
		get { return _AutoPotionProperty.Value; }
		set
		{
			_AutoPotionProperty.Value = value;
		}
	}
	public virtual ICollection<TalismanViewModel> Talismans
	{
		get { return _TalismansProperty; }
		set
		{
			// Replaces the talisman collection's contents with a list copy of the given sequence.
			_TalismansProperty.Value = value.ToList();
		}
	}
	
	public virtual ICommand LoadData
	{
		get { return _LoadData; }
		set
		{
			_LoadData = value;
		}
	}
	
	public virtual ICommand SaveData
	{
		get { return _SaveData; }
		set
		{
			_SaveData = value;
		}
	}
	
	/// <summary>
	/// Each upgrade adds a fixed amount taken from GameGlobals. For example, base 100 plus 3
	/// upgrades at 10 each gives 130. The other three Char stats follow the same pattern.
	/// </summary>
	public int CharHealth
    {
        get
        {
            return BaseHealth + HealthUpgrades * SingleResource<GameGlobals>.Singleton.HealthPerUpgrade;
        }
    }

	public int CharArmor
    {
        get
        {
            return BaseArmor + ArmorUpgrades * SingleResource<GameGlobals>.Singleton.ArmorPerUpgrade;
        }
    }

	public int CharStrength
    {
        get
        {
            return BaseStrength + StrengthUpgrades * SingleResource<GameGlobals>.Singleton.StrengthPerUpgrade;
        }
    }

	public int CharSpeed
    {
        get
        {
            return BaseSpeed + SpeedUpgrades * SingleResource<GameGlobals>.Singleton.SpeedPerUpgrade;
        }
    }

	/// <summary>
	/// Adds the equipped weapon's Strength on top of the base attack power. With no weapon, the
	/// base value is returned as is.
	/// </summary>
	public override int AttackPower
    {
        get
        {
            int cAtk = base.AttackPower;

            if (Weapon != null)
            {
                cAtk += Weapon.Strength;
            }

            return cAtk;
        }
    }

	/// <summary>
	/// Overwrites the live stats with character stats plus the Mod values. Any change made directly
	/// to Health, Armor, Strength or Speed is lost on the next call.
	/// </summary>
	public override void ApplyStats()
    {
        Health = CharHealth + ModHealth;
        Armor = CharArmor + ModArmor;
        Strength = CharStrength + ModStrength;
        Speed = CharSpeed + ModSpeed;
    }

	public int UpgradePoints
    {
        get
        {
            int spent = HealthUpgrades + ArmorUpgrades + StrengthUpgrades + SpeedUpgrades;
            // The player earns one point per level after the first. For example, at level 5 with 3
            // upgrades bought, 5 - 3 - 1 = 1 point remains. The result can be zero or negative,
            // which CanUpgrade treats as none.
            return Level - spent - 1;
        }
    }

	public bool CanUpgrade
    {
        get
        {
            return UpgradePoints > 0;
        }
    }

	/// <summary>
	/// Matches names exactly and case-sensitively, and returns false when there are no talismans.
	/// </summary>
	public virtual bool HasTalisman(string name)
    {
        foreach (TalismanViewModel t in Talismans)
        {
            if (t.Name == name)
            {
                return true;
            }
        }

        return false;
    }

	public virtual void AwardKill(EnemyViewModel enemy)
    {
        // Each tally starts at 1 on an enemy's first kill and increments afterwards.
        if (EnemiesDefeatedByName.ContainsKey(enemy.Name))
        {
            EnemiesDefeatedByName[enemy.Name]++;
        }
        else
        {
            EnemiesDefeatedByName.Add(enemy.Name, 1);
        }

        if (EnemiesDefeatedByRank.ContainsKey(enemy.Rank))
        {
            EnemiesDefeatedByRank[enemy.Rank]++;
        }
        else
        {
            EnemiesDefeatedByRank.Add(enemy.Rank, 1);
        }

        // An enemy with several types counts once under each type. AllTypes must already be
        // filled, because enumerating a null array throws.
        foreach (string txt in enemy.AllTypes)
        {
            if (EnemiesDefeatedByType.ContainsKey(txt))
            {
                EnemiesDefeatedByType[txt]++;
            }
            else
            {
                EnemiesDefeatedByType.Add(txt, 1);
            }
        }
    }
	
	/// <summary>
	/// Adds a local, temporary lock to the player's auto-attack and
	/// auto-potion functionalities for temporary material.
	/// </summary>
	/// <param name="active">If false, restores the settings saved by the last lock.</param>
    public void TempAutoLock(bool active)
    {
        if (active)
        {
            // Copies the current settings into locals, so the undo restores the values from lock
            // time rather than the values at unlock time.
            bool atk = AutoAttack;
            bool pot = AutoPotion;

            _UndoAutoLock = delegate()
            {
                AutoAttack = atk;
                AutoPotion = pot;

                PlayerHUD.Singleton.BlockAutoAttack(false);
                PlayerHUD.Singleton.BlockAutoPotion(false);
            };

            PlayerHUD.Singleton.BlockAutoAttack(true);
            PlayerHUD.Singleton.BlockAutoPotion(true);

            AutoAttack = false;
            AutoPotion = false;
        }
        else
        {
            // Unlocking with no pending lock does nothing. Clearing the field afterwards means
            // each undo runs at most once.
            if (_UndoAutoLock != null)
            {
                _UndoAutoLock();
            }

            _UndoAutoLock = null;
        }
    }
}
