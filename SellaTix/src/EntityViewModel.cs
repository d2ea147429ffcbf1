/*
 * Models a combat entity's stats, buffs and inventory. Each stat is split into a base value, a
 * modifier and the applied value. InitStats captures the applied values as base, ModifyStats or
 * SetMods change the modifiers, and ApplyStats writes base plus modifier back. Damage math is
 * split into separate methods: ApplyDamageMods and ApplyResistance scale by affinity using
 * dictionaries that ResetDamage and ResetResistances must build first, while Damage applies armor
 * and lowers CurrentHealth. Helpers look up buffs and item stacks by name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using UnityEngine;

[DiagramInfo("DungeonCrawler")]
public class EntityViewModel : ViewModel
{
    private ICommand _Die;
    private ICommand _Attack;
    private ICommand _Move;
    private ICommand _TakeDamage;
    private ICommand _ObtainItem;
    private ICommand _UseItem;
    private ICommand _DropItem;

    public readonly P<int> _CurrentHealthProperty = new P<int>();
    public readonly P<int> _HealthProperty = new P<int>();
    public readonly P<int> _ArmorProperty = new P<int>();
    public readonly P<int> _SpeedProperty = new P<int>();
    public readonly P<int> _StrengthProperty = new P<int>();
    public readonly P<States> _StateProperty = new P<States>();
    public readonly P<EntityViewModel> _TargetProperty = new P<EntityViewModel>();
    public readonly P<string> _NameProperty = new P<string>();
    public readonly P<bool> _IsInvulnerableProperty = new P<bool>();
    public readonly P<int> _LevelProperty = new P<int>();
    public readonly ModelCollection<BuffViewModel> _BuffsProperty = new ModelCollection<BuffViewModel>();
    public readonly ModelCollection<ItemStackViewModel> _InventoryProperty = new ModelCollection<ItemStackViewModel>();

    public virtual int CurrentHealth
    {
        get { return _CurrentHealthProperty.Value; }
        set { _CurrentHealthProperty.Value = value; }
    }
    public virtual int Health
    {
        get { return _HealthProperty.Value; }
        set { _HealthProperty.Value = value; }
    }
    public virtual int Armor
    {
        get { return _ArmorProperty.Value; }
        set { _ArmorProperty.Value = value; }
    }
    public virtual int Speed
    {
        get { return _SpeedProperty.Value; }
        set { _SpeedProperty.Value = value; }
    }
    public virtual int Strength
    {
        get { return _StrengthProperty.Value; }
        set { _StrengthProperty.Value = value; }
    }
    public virtual States State
    {
        get { return _StateProperty.Value; }
        set { _StateProperty.Value = value; }
    }
    public virtual EntityViewModel Target
    {
        get { return _TargetProperty.Value; }
        set { _TargetProperty.Value = value; }
    }
    public virtual string Name
    {
        get { return _NameProperty.Value; }
        set { _NameProperty.Value = value; }
    }
    public virtual bool IsInvulnerable
    {
        get { return _IsInvulnerableProperty.Value; }
        set { _IsInvulnerableProperty.Value = value; }
    }
    public virtual int Level
    {
        get { return _LevelProperty.Value; }
        set { _LevelProperty.Value = value; }
    }
    public virtual ICollection<BuffViewModel> Buffs
    {
        get { return _BuffsProperty; }
        set { _BuffsProperty.Value = value.ToList(); }
    }
    public virtual ICollection<ItemStackViewModel> Inventory
    {
        get { return _InventoryProperty; }
        set { _InventoryProperty.Value = value.ToList(); }
    }
    public virtual ICommand Die
    {
        get { return _Die; }
        set { _Die = value; }
    }
    public virtual ICommand Attack
    {
        get { return _Attack; }
        set { _Attack = value; }
    }
    public virtual ICommand Move
    {
        get { return _Move; }
        set { _Move = value; }
    }
    public virtual ICommand TakeDamage
    {
        get { return _TakeDamage; }
        set { _TakeDamage = value; }
    }
    public virtual ICommand ObtainItem
    {
        get { return _ObtainItem; }
        set { _ObtainItem = value; }
    }
    public virtual ICommand UseItem
    {
        get { return _UseItem; }
        set { _UseItem = value; }
    }
    public virtual ICommand DropItem
    {
        get { return _DropItem; }
        set { _DropItem = value; }
    }

    public virtual int AttackPower
    {
        get { return Strength; }
    }

    public Transform XForm;

    /// <summary>
    /// Modifiers that ApplyStats adds onto the base values; ModifyStats adds to them and SetMods
    /// overwrites them.
    /// </summary>
    protected int ModHealth;
    protected int ModArmor;
    protected int ModStrength;
    protected int ModSpeed;

    /// <summary>
    /// These defaults of 100 hold until InitStats copies the current applied stats in.
    /// </summary>
    protected int BaseHealth = 100;
    protected int BaseArmor = 100;
    protected int BaseStrength = 100;
    protected int BaseSpeed = 100;

    /// <summary>
    /// These dictionaries start null. ResetResistances and ResetDamage fill them with a key for
    /// every Affinity, which ModifyResistance, ApplyResistance, ModifyDamage and ApplyDamageMods
    /// all index into.
    /// </summary>
    public Dictionary<Affinity, float> Resistances;
    public Dictionary<Affinity, float> ModResistances;

    public Dictionary<Affinity, float> AffinityDamageMultipliers;
    public Dictionary<Affinity, int> AffinityDamageBonuses;

    /// <summary>
    /// Call this while the applied stats are still unmodified; if mods were already applied, they
    /// become part of the base and the next ApplyStats adds them a second time.
    /// </summary>
    public void InitStats()
    {
        BaseHealth = Health;
        BaseArmor = Armor;
        BaseStrength = Strength;
        BaseSpeed = Speed;
    }

    /// <summary>
    /// Health is the maximum, so CurrentHealth is not changed here. Example: BaseArmor 100 with
    /// ModArmor 15 gives Armor 115.
    /// </summary>
    public virtual void ApplyStats()
    {
        Health = BaseHealth + ModHealth;
        Armor = BaseArmor + ModArmor;
        Strength = BaseStrength + ModStrength;
        Speed = BaseSpeed + ModSpeed;
    }

    /// <summary>
    /// Deltas accumulate: two calls adding 5 armor on a base of 100 leave ModArmor 10 and Armor
    /// 110, whereas SetMods with 5 would give 105.
    /// </summary>
    public void ModifyStats(int health, int armor, int strength, int speed)
    {
        ModHealth += health;
        ModArmor += armor;
        ModStrength += strength;
        ModSpeed += speed;

        ApplyStats();
    }

    public void SetMods(int health, int armor, int strength, int speed)
    {
        ModHealth = health;
        ModArmor = armor;
        ModStrength = strength;
        ModSpeed = speed;

        ApplyStats();
    }

    /// <summary>
    /// Rebuilds both dictionaries, dropping earlier values, with 0 for each Affinity so that later
    /// lookups and += find every key.
    /// </summary>
    public virtual void ResetResistances()
    {
        Resistances = new Dictionary<Affinity, float>();
        ModResistances = new Dictionary<Affinity, float>();

        var affinities = System.Enum.GetValues(typeof(Affinity)) as Affinity[];
        foreach (var a in affinities)
        {
            Resistances[a] = 0f;
            ModResistances[a] = 0f;
        }
    }

    // Multiple sources of increased resistance add up.
    public virtual void ModifyResistance(Affinity affinity, float amount)
    {
        ModResistances[affinity] += amount;
    }

    public virtual void ResetDamage()
    {
        AffinityDamageMultipliers = new Dictionary<Affinity, float>();
        AffinityDamageBonuses = new Dictionary<Affinity, int>();

        var affinities = System.Enum.GetValues(typeof(Affinity)) as Affinity[];
        foreach (var a in affinities)
        {
            AffinityDamageMultipliers[a] = 0f;
            AffinityDamageBonuses[a] = 0;
        }
    }

    /// <summary>
    /// Multipliers add up: two calls with 0.25 leave 0.5, which ApplyDamageMods turns into a factor
    /// of 1.5. The int overload adds a flat bonus instead.
    /// </summary>
    public virtual void ModifyDamage(Affinity affinity, float multiplier)
    {
        AffinityDamageMultipliers[affinity] += multiplier;
    }

    public virtual void ModifyDamage(Affinity affinity, int bonus)
    {
        AffinityDamageBonuses[affinity] += bonus;
    }

    /// <summary>
    /// Returns the armor-reduced amount, which can exceed the health actually lost because
    /// CurrentHealth is clamped at 0. An invulnerable entity takes nothing, and resistance and
    /// damage mods are not applied here. Example: 40 damage against Armor 10 returns 30; at
    /// CurrentHealth 20, health drops to 0.
    /// </summary>
    public virtual int Damage(int amount)
    {
        if(IsInvulnerable)
        {
            return 0;
        }
        var d = ApplyArmor(amount);

        CurrentHealth = Mathf.Clamp(CurrentHealth - d, 0, Health);

        return d;
    }

    /// <summary>
    /// Returns the health actually gained after clamping to Health, and ignores amounts below 1.
    /// Example: at 90 of 100, healing 25 sets 100 and returns 10.
    /// </summary>
    public virtual int Heal(int amount)
    {
        if (amount < 1)
            return 0;

        var oldHealth = CurrentHealth;
        CurrentHealth = Mathf.Clamp(CurrentHealth + amount, 0, Health);

        return CurrentHealth - oldHealth;
    }

    public virtual void MaxHeal()
    {
        CurrentHealth = Health;
    }

    /// <summary>
    /// Any positive hit deals at least a quarter of itself by integer division, and never less than
    /// 1. Examples: 50 against Armor 20 gives 30, 50 against Armor 100 gives 12, and 3 against
    /// Armor 100 gives 1.
    /// </summary>
    public virtual int ApplyArmor(int damage)
    {
        if (damage < 1)
            return 0;

        return Mathf.Max(damage - Armor, Mathf.Max(1, damage / 4));
    }

    /// <summary>
    /// Base and modifier resistances both subtract from a factor of 1, and the product is truncated
    /// toward zero. Example: 0.25 plus 0.25 gives 0.5, so 31 damage becomes 15.
    /// </summary>
    public virtual int ApplyResistance(int damage, Affinity affinity)
    {
        var d = 1f - Resistances[affinity] - ModResistances[affinity];

        return (int)(d * damage);
    }

    /// <summary>
    /// Scales by 1 plus the summed multiplier, adds the flat bonus, then truncates. Example: 20
    /// damage with multiplier 0.5 and bonus 3 gives 33.
    /// </summary>
    public virtual int ApplyDamageMods(int damage, Affinity affinity)
    {
        return (int) (damage * (1f + AffinityDamageMultipliers[affinity]) + AffinityDamageBonuses[affinity]);
    }

    #region Helpers

    // Obtains a reference to a buff being carried by this entity.
    public BuffViewModel GetBuff(string buffName)
    {
        foreach (var buff in Buffs)
        {
            if (buff.Name == buffName)
                return buff;
        }
        return null;
    }

    // Obtains a reference to an item stack owned by this entity.
    public ItemStackViewModel GetStack(string itemName)
    {
        // Matches on the name of the stack's item; the first match wins, and the result is null
        // when nothing matches.
        foreach (var entry in Inventory)
        {
            if (entry.TheItem.Name == itemName)
                return entry;
        }
        return null;
    }

    public virtual void PurgeBuffs()
    {
        // Dismisses from a copy of Buffs, so the loop is not disturbed if Dismiss changes the
        // collection.
        var buffs = Buffs.ToArray();
        foreach(var b in buffs)
        {
            b.Dismiss();
        }
    }

    #endregion
}
