/*
 * Loads component prefabs from Resources at Init, keyed by path, then builds lookup tables and
 * filtered arrays from what was loaded. The path arrays and the two StringEntryMulti arrays are
 * serialized. Every dictionary and derived array is NonSerialized, so it exists only after Init
 * has rebuilt it. Init fills the seven path-keyed caches first, because every query step reads
 * their Values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

[Serializable]
public class ResourceMap : SingleResource<ResourceMap>
{
    [NonSerialized]
    public Dictionary<string, EnvironmentViewBase> Environments;
    [NonSerialized]
    public Dictionary<string, EnemyViewBase> Enemies;
    [NonSerialized]
    public Dictionary<string, Transform> Props;
    [NonSerialized]
    public Dictionary<string, ItemViewBase> Items;
    [NonSerialized]
    public Dictionary<string, Projectile> Projectiles;
    [NonSerialized]
    public Dictionary<string, Transform> VFX;
    [NonSerialized]
    public Dictionary<string, Transform> Effects;

    /// <summary>
    /// Each entry is passed to Resources.Load and is also used as that prefab's key in the matching
    /// cache dictionary.
    /// </summary>
    public string[] EnvironmentPaths;
    public string[] EnemyPaths;
    public string[] PropPaths;
    public string[] ItemPaths;
    public string[] ProjectilePaths;
    public string[] VFXPaths;
    public string[] EffectPaths;



    /// <summary>
    /// Derived tables built by Init from the cache dictionaries. They hold references to the same
    /// prefab components, not copies.
    /// </summary>
    [NonSerialized]
    public Dictionary<string, EnvironmentViewBase[]> EnvironmentsByTheme;
    [NonSerialized]
    public Dictionary<Ranks, EnemyViewBase[]> EnemiesByRank;
    [NonSerialized]
    public Dictionary<string, EnemyViewBase[]> EnemiesByType;
    [NonSerialized]
    public Dictionary<string, EnemyViewBase> EnemiesByName;
    [NonSerialized]
    public Dictionary<string, ObjectEnemyView[]> BreakablesByType;
    [NonSerialized]
    public EnemyViewBase[] Bosses;
    [NonSerialized]
    public Dictionary<string, ItemViewBase> ItemsByName;
    [NonSerialized]
    public ItemViewBase[] ItemsForSale;
    [NonSerialized]
    public ItemViewBase[] ItemsPotion;
    [NonSerialized]
    public ItemViewBase[] ItemsCastable;
    [NonSerialized]
    public ItemViewBase[] ItemsWeapon;
    [NonSerialized]
    public ItemViewBase[] ItemsCoin;
    [NonSerialized]
    public ItemViewBase[] ItemsTalisman;
    [NonSerialized]
    public Transform[] VFXHit;

    /// <summary>
    /// Serialized theme-to-names lists. The MapExtensions.Get overload for StringEntryMulti reads
    /// them with a linear scan that returns the first matching key.
    /// </summary>
    public StringEntryMulti[] EnemyTypesByEnvTheme;
    public StringEntryMulti[] PropTypesByEnvTheme;


    /// <summary>
    /// The seven PreCache calls must come first, because each PreQuery below reads the Values of
    /// those dictionaries.
    /// </summary>
    public override void Init()
    {
        PreCache<EnvironmentViewBase>(EnvironmentPaths, ref Environments);
        PreCache<EnemyViewBase>(EnemyPaths, ref Enemies);
        PreCache<Transform>(PropPaths, ref Props);
        PreCache<ItemViewBase>(ItemPaths, ref Items);
        PreCache<Projectile>(ProjectilePaths, ref Projectiles);
        PreCache<Transform>(VFXPaths, ref VFX);
        PreCache<Transform>(EffectPaths, ref Effects);

        // Organize the data queries
        PreQuery<string, EnvironmentViewBase>(Environments.Values, ref EnvironmentsByTheme, x => x._Theme);
        // Bosses are left out of the rank groups and are collected separately into Bosses by the
        // same "boss" class test.
        PreQuery<Ranks, EnemyViewBase>(Enemies.Values.Where(x => x._Class != "boss"), ref EnemiesByRank, x => x._Rank);
        PreQuery<string, EnemyViewBase>(Enemies.Values, ref EnemiesByType, x => x._Type);
        // The single-value overload keeps only the last enemy seen for each name, so duplicate
        // names silently overwrite earlier ones.
        PreQuery<string, EnemyViewBase>(Enemies.Values, ref EnemiesByName, x => x._Name);
        PreQuery<EnemyViewBase>(Enemies.Values, ref Bosses, x => x._Class == "boss");

        PreQuery<string, ItemViewBase>(Items.Values, ref ItemsByName, x => x._Name);
        PreQuery(Items.Values, ref ItemsForSale, x => x._ForSale);
        PreQuery(Items.Values, ref ItemsPotion, x => null != x.GetComponent<BuffPotionView>());
        PreQuery(Items.Values, ref ItemsCastable, x => null != x.GetComponent<CastableView>());
        PreQuery(Items.Values, ref ItemsWeapon, x => null != x.GetComponent<WeaponView>());
        PreQuery(Items.Values, ref ItemsCoin, x => null != x.GetComponent<CoinView>());
        PreQuery(Items.Values, ref ItemsTalisman, x => null != x.GetComponent<TalismanView>());

        // The regex is case-sensitive and anchored at both ends, so "hit3" and "hit12" match,
        // while "Hit3", "hit" and "hit3a" do not.
        PreQuery<Transform>(VFX.Values, ref VFXHit, x => System.Text.RegularExpressions.Regex.IsMatch(x.gameObject.name, @"^hit\d+$"));

        // Hacky stuff
        List<ObjectEnemyView> breakables = new List<ObjectEnemyView>();
        // Only props that carry an ObjectEnemyView are grouped into BreakablesByType. Props
        // without one are skipped.
        foreach (Transform x in Props.Values)
        {
            ObjectEnemyView y = x.GetComponent<ObjectEnemyView>();
            if (null != y)
            {
                breakables.Add(y);
            }
        }
        PreQuery<string, ObjectEnemyView>(breakables, ref BreakablesByType, x => x._Type);
    }

    /// <summary>
    /// When paths is null, dict is left exactly as it was. Otherwise dict is replaced by a new
    /// dictionary. Resources.Load yields null for a missing asset, and that null is stored. A path
    /// listed twice makes Dictionary.Add throw.
    /// </summary>
    protected void PreCache<T>(string[] paths, ref Dictionary<string, T> dict)
        where T : UnityEngine.Component
    {
        if (null == paths)
        {
            return;
        }

        dict = new Dictionary<string, T>();
        foreach (string x in paths)
        {
            T y = Resources.Load<T>(x);
            dict.Add(x, y);
        }
    }

    /// <summary>
    /// Keeps source order and replaces the array even when nothing matches, which gives an empty
    /// array.
    /// </summary>
    protected void PreQuery<T>(IEnumerable<T> source, ref T[] array, Predicate<T> query)
    {
        List<T> list = new List<T>();
        foreach (T x in source)
        {
            if (query.Invoke(x))
            {
                list.Add(x);
            }
        }

        array = list.ToArray();
    }

    /// <summary>
    /// Last write wins. For example, items named a, b, a leave a mapped to the third item.
    /// </summary>
    protected void PreQuery<TKey, TValue>(IEnumerable<TValue> source, ref Dictionary<TKey, TValue> dict, Func<TValue, TKey> query)
    {
        dict = new Dictionary<TKey, TValue>();
        foreach (TValue x in source)
        {
            TKey key = query.Invoke(x);
            dict[key] = x;
        }
    }

    /// <summary>
    /// Groups values by key. For example, enemies typed a, b, a give a:[first, third] and
    /// b:[second]. A null string key throws from ContainsKey.
    /// </summary>
    protected void PreQuery<TKey, TValue>(IEnumerable<TValue> source, ref Dictionary<TKey, TValue[]> dict, Func<TValue, TKey> query)
    {
        Dictionary<TKey, List<TValue>> temp = new Dictionary<TKey, List<TValue>>();

        foreach (TValue x in source)
        {
            TKey key = query.Invoke(x);
            if (temp.ContainsKey(key))
            {
                temp[key].Add(x);
            }
            else
            {
                temp.Add(key, new List<TValue>() { x });
            }
        }

        dict = new Dictionary<TKey, TValue[]>();
        foreach (KeyValuePair<TKey, List<TValue>> y in temp)
        {
            dict[y.Key] = y.Value.ToArray();
        }
    }
}
