/*
 * Holds the player's progress, settings and collections as one shared instance, and saves and
 * loads it as JSON in PlayFab user data under the "savedData" key. Both constructors store the new
 * object in _Instance, so the most recently built PlayerData is the one Singleton returns and Save
 * writes. Load replaces _Instance with the object read back, and calls Save when the key is
 * missing or the request fails. The ISerializable members write and read a named subset of fields;
 * each read is wrapped so that a missing or mistyped entry logs a warning and gives a default.
 * NullCheck then fills in default names and empty collections.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;

[Serializable]
public class PlayerData : ISerializable
{
    /// <summary>
    /// SAVE_FILE is also the name shown in the warning that Singleton logs.
    /// </summary>
    const string
            SAVE_DIR = "save",
            SAVE_FILE = "PlayerData",
            SAVE_EXT = "sav";

    #region Progress
    /// <summary>
    /// GetObjectData writes only some of these fields. MaxCombo, the damage and critical counters,
    /// MaxDPS, MinDamageTakenBoss, MaxDamageTakenLife, TimePlayed and the four interval floats are
    /// not written, so the deserializing constructor leaves them at zero.
    /// </summary>
    public string Name;
    public int TotalXP;
    public int Cash;
    public int Gems;
    public string Weapon;
    /// <summary>
    /// Can be null after deserialization until NullCheck replaces it with an empty array.
    /// </summary>
    public string[] Talismans;

    public bool AudioMute;
    public bool AutoAttack;
    public bool AutoPotion;

    public bool DidMeleeTutorial;
    public bool DidItemTutorial;
    public bool DidUpgradeTutorial;

    public int LastStage;
    public int LastHealth;
    public int StagesCleared;
    public int MaxStage;
    public int Deaths;
    public int EnemiesDefeated;
    public int BossesDefeated;
    public int PropsSmashed;
    public int MaxCombo;
    public int ItemsAcquired;
    public int ItemsUsed;
    public int HealthRestored;
    public int DamageDealt;
    public int DamageTaken;
    public int CriticalsDealt;
    public int CriticalsTaken;
    public int MaxDPS;
    public int MinDamageTakenBoss;
    public int MaxDamageTakenLife;
    public int GoldAcquired;
    public int GoldSpent;
    public int GemsAcquired;
    public int GemsSpent;
    public float TimePlayed;
    public float MinTapInterval;
    public float MaxTapInterval;
    public float MinDeathInterval;
    public float MaxDeathInterval;
    public bool GiftizCompleted;
    #endregion

    #region Objects
    /// <summary>
    /// Maps an upgrade name to its level. NullCheck makes sure the Health, Armor, Strength and
    /// Speed keys exist, and TotalUpgrades sums the values.
    /// </summary>
    [NonSerialized]
    public Dictionary<string, int> Upgrades = new Dictionary<string, int>();
    /// <summary>
    /// Keyed by item name. ModInventory and SetInventory add entries as they are needed.
    /// </summary>
    [NonSerialized]
    public Dictionary<string, ItemData> Inventory = new Dictionary<string, ItemData>();

    /// <summary>
    /// These kill counters become null when the deserializing constructor finds no entry for them,
    /// and stay null until NullCheck runs.
    /// </summary>
    [NonSerialized]
    public Dictionary<string, int> EnemiesDefeatedByName = new Dictionary<string, int>();
    [NonSerialized]
    public Dictionary<string, int> EnemiesDefeatedByType = new Dictionary<string, int>();
    [NonSerialized]
    public Dictionary<Ranks, int> EnemiesDefeatedByRank = new Dictionary<Ranks, int>();

    /// <summary>
    /// Written by both constructors, by Load's success callback, and by Save when it is null.
    /// </summary>
    [NonSerialized]
    static PlayerData _Instance;
    #endregion

    #region Properties
    /// <summary>
    /// Returns _Instance even when it is null and only logs a warning, so callers must check the
    /// result themselves.
    /// </summary>
    public static PlayerData Singleton
    {
        get
        {
            if (_Instance == null) Debug.LogWarning(
                string.Format("{0} not loaded!", SAVE_FILE));

            return _Instance;
        }
    }

    /// <summary>
    /// Sums every level. For example, Health 2, Armor 1, Strength 0 and Speed 3 give 6. Upgrades
    /// must not be null, because foreach over a null dictionary throws; after NullCheck it is never
    /// null.
    /// </summary>
    public int TotalUpgrades
    {
        get
        {
            var total = 0;
            foreach (var upgrade in Upgrades.Values)
                total += upgrade;
            
            return total;
        }
    }
    #endregion


    /// <summary>
    /// Each name written here must match the key that the deserializing constructor reads. If one
    /// side is renamed and the other is not, that field loads as its default. Collections are
    /// written with their declared types.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("Name", Name);
        info.AddValue("TotalXP", TotalXP);
        info.AddValue("Cash", Cash);
        info.AddValue("Gems", Gems);
        info.AddValue("Weapon", Weapon);
        info.AddValue("LastStage", LastStage);
        info.AddValue("LastHealth", LastHealth);
        info.AddValue("Upgrades",
            Upgrades, typeof(Dictionary<string, int>));
        info.AddValue("Inventory",
            Inventory, typeof(Dictionary<string, ItemData>));
        info.AddValue("EnemiesDefeatedByName",
            EnemiesDefeatedByName, typeof(Dictionary<string, int>));
        info.AddValue("EnemiesDefeatedByType",
            EnemiesDefeatedByType, typeof(Dictionary<string, int>));
        info.AddValue("EnemiesDefeatedByRank",
            EnemiesDefeatedByRank, typeof(Dictionary<Ranks, int>));
        info.AddValue("Talismans",
            Talismans, typeof(string[]));

        info.AddValue("AudioMute", AudioMute);
        info.AddValue("AutoAttack", AutoAttack);
        info.AddValue("AutoPotion", AutoPotion);
        info.AddValue("DidMeleeTutorial", DidMeleeTutorial);
        info.AddValue("DidItemTutorial", DidItemTutorial);
        info.AddValue("DidUpgradeTutorial", DidUpgradeTutorial);
        info.AddValue("StagesCleared", StagesCleared);
        info.AddValue("MaxStage", MaxStage);
        info.AddValue("Deaths", Deaths);
        info.AddValue("EnemiesDefeated", EnemiesDefeated);
        info.AddValue("BossesDefeated", BossesDefeated);
        info.AddValue("PropsSmashed", PropsSmashed);
        info.AddValue("ItemsAcquired", ItemsAcquired);
        info.AddValue("ItemsUsed", ItemsUsed);
        info.AddValue("HealthRestored", HealthRestored);
        info.AddValue("GoldAcquired", GoldAcquired);
        info.AddValue("GoldSpent", GoldSpent);
        info.AddValue("GemsAcquired", GemsAcquired);
        info.AddValue("GemsSpent", GemsSpent);
        info.AddValue("GiftizCompleted", GiftizCompleted);
    }

    /// <summary>
    /// Building any PlayerData, including one that a deserializer creates, replaces the shared
    /// instance.
    /// </summary>
    public PlayerData()
    {
        _Instance = this;
    }

    /// <summary>
    /// Every value is read through a TryGet helper, so a missing entry gives 0, false or null
    /// instead of throwing, and loading continues with the next field.
    /// </summary>
    public PlayerData(SerializationInfo info, StreamingContext context)
    {
        _Instance = this;

        Name = TryGetString(info, "Name");
        TotalXP = TryGetInt32(info, "TotalXP");
        Cash = TryGetInt32(info, "Cash");
        Gems = TryGetInt32(info, "Gems");
        Weapon = TryGetString(info, "Weapon");
        LastStage = TryGetInt32(info, "LastStage");
        LastHealth = TryGetInt32(info, "LastHealth");

        // The constructor body runs after the field initializers, so a missing entry overwrites
        // the initialized dictionary with null.
        Upgrades = TryGet<Dictionary<string, int>>(info, "Upgrades");

        Inventory = TryGet<Dictionary<string, ItemData>>(info, "Inventory");

        EnemiesDefeatedByName = TryGet<Dictionary<string, int>>(info, "EnemiesDefeatedByName");

        EnemiesDefeatedByType = TryGet<Dictionary<string, int>>(info, "EnemiesDefeatedByType");

        EnemiesDefeatedByRank = TryGet<Dictionary<Ranks, int>>(info, "EnemiesDefeatedByRank");

        Talismans = TryGetStringArray(info, "Talismans");

        AudioMute = TryGetBool(info, "AudioMute");
        AutoAttack = TryGetBool(info, "AutoAttack");
        AutoPotion = TryGetBool(info, "AutoPotion");
        StagesCleared = TryGetInt32(info, "StagesCleared");
        MaxStage = TryGetInt32(info, "MaxStage");
        Deaths = TryGetInt32(info, "Deaths");
        EnemiesDefeated = TryGetInt32(info, "EnemiesDefeated");
        BossesDefeated = TryGetInt32(info, "BossesDefeated");
        PropsSmashed = TryGetInt32(info, "PropsSmashed");
        ItemsAcquired = TryGetInt32(info, "ItemsAcquired");
        ItemsUsed = TryGetInt32(info, "ItemsUsed");
        HealthRestored = TryGetInt32(info, "HealthRestored");
        GoldAcquired = TryGetInt32(info, "GoldAcquired");
        GoldSpent = TryGetInt32(info, "GoldSpent");
        GemsAcquired = TryGetInt32(info, "GemsAcquired");
        GemsSpent = TryGetInt32(info, "GemsSpent");
        GiftizCompleted = TryGetBool(info, "GiftizCompleted");
        DidMeleeTutorial = TryGetBool(info, "DidMeleeTutorial");
        DidItemTutorial = TryGetBool(info, "DidItemTutorial");
        DidUpgradeTutorial = TryGetBool(info, "DidUpgradeTutorial");
    }

    #region Helpers
    /// <summary>
    /// Shared by all the TryGet helpers. A failed read only logs a warning, and the caller gets a
    /// default value.
    /// </summary>
    static void LogDeserializationError(Exception e)
    {
        Debug.LogWarning(string.Format("Couldn't load value! Reason: {0}", e.Message));
    }

    /// <summary>
    /// The "as" cast also turns a stored value of another array type into null, so null means
    /// either a missing value or a wrong type.
    /// </summary>
    static int[] TryGetIntArray(SerializationInfo info, string name)
    {
        try
        {
            return info.GetValue(name, typeof(int[])) as int[];
        }
        catch (Exception e)
        {
            LogDeserializationError(e);
        }
        return null;
    }

    static string[] TryGetStringArray(SerializationInfo info, string name)
    {
        try
        {
            return info.GetValue(name, typeof(string[])) as string[];
        }
        catch (Exception e)
        {
            LogDeserializationError(e);
        }
        return null;
    }

    static Ranks[] TryGetRanksArray(SerializationInfo info, string name)
    {
        try
        {
            return info.GetValue(name, typeof(Ranks[])) as Ranks[];
        }
        catch (Exception e)
        {
            LogDeserializationError(e);
        }
        return null;
    }

    /// <summary>
    /// A value of the wrong type throws InvalidCastException inside the try block. The helper then
    /// logs it and returns default(T), which is null for the dictionary types.
    /// </summary>
    static T TryGet<T>(SerializationInfo info, string name)
    {
        try
        {
            return (T)info.GetValue(name, typeof(T));
        }
        catch (Exception e)
        {
            LogDeserializationError(e);
        }
        return default(T);
    }

    /// <summary>
    /// A missing or unconvertible value gives false.
    /// </summary>
    static bool TryGetBool(SerializationInfo info, string name)
    {
        try
        {
            return info.GetBoolean(name);
        }
        catch (Exception e)
        {
            LogDeserializationError(e);
        }
        return false;
    }

    /// <summary>
    /// A missing or unconvertible value gives 0.
    /// </summary>
    static int TryGetInt32(SerializationInfo info, string name)
    {
        try
        {
            return info.GetInt32(name);
        }
        catch (Exception e)
        {
            LogDeserializationError(e);
        }
        return 0;
    }

    /// <summary>
    /// A missing or unconvertible value gives 0f.
    /// </summary>
    static float TryGetFloat(SerializationInfo info, string name)
    {
        try
        {
            return info.GetSingle(name);
        }
        catch (Exception e)
        {
            LogDeserializationError(e);
        }
        return 0f;
    }

    /// <summary>
    /// A missing value gives null. NullCheck later turns a null or empty Name into "Player" and a
    /// null or empty Weapon into "None".
    /// </summary>
    static string TryGetString(SerializationInfo info, string name)
    {
        try
        {
            return info.GetString(name);
        }
        catch (Exception e)
        {
            LogDeserializationError(e);
        }
        return null;
    }
    #endregion

    #region Save/Load
    /// <summary>
    /// Creates a default instance when none exists, so a Save before any Load still writes a
    /// record. The result callbacks only write a player event: "PlayerDataSaved" on success, or
    /// "PlayerDataSavedError" carrying the error text.
    /// </summary>
    public static void Save()
    {
        if (_Instance == null) _Instance = new PlayerData();

        // The JSON goes into a single private user-data value, so the whole save is replaced on
        // each call.
        var json = JsonWrapper.SerializeObject(_Instance);
        Debug.Log("Save");
        var request = new UpdateUserDataRequest()
        {
            Data = new Dictionary<string, string> { { "savedData", json } },
            Permission = UserDataPermission.Private
        };
        PlayFabClientAPI.UpdateUserData(request,
            result => 
            {
                PlayFabClientAPI.WritePlayerEvent(new WriteClientPlayerEventRequest()
                {
                    EventName = "PlayerDataSaved",
                    Body = new Dictionary<string, object>()
                },
                null,
                null,
                null);
            },
            playfaberror =>
            {
                var body = new Dictionary<string, object>();
                body.Add("playfaberror", playfaberror.ToString());
                PlayFabClientAPI.WritePlayerEvent(new WriteClientPlayerEventRequest()
                {
                    EventName = "PlayerDataSavedError",
                    Body = body
                },
                null,
                null,
                null);
            });
            // Runs as soon as the request is queued, before any response, so this log does not
            // show that the save succeeded.
            Debug.LogFormat("Serialized PlayerData Json: {0}", json);
    }

    /// <summary>
    /// Asks for the "savedData" key only. The result arrives in a callback, so Singleton keeps
    /// returning the earlier instance, or null, until the callback has run.
    /// </summary>
    public static void Load()
    {
        var request = new GetUserDataRequest()
        {
            Keys = new List<string>{"savedData"}
        };

        PlayFabClientAPI.GetUserData(request, (result) =>
        {
            if (result.Data.ContainsKey("savedData")) {
                var userDataRecord = result.Data["savedData"];
                // The deserialized object becomes the shared instance. NullCheck is not run here.
                _Instance = JsonWrapper.DeserializeObject<PlayerData>(userDataRecord.Value);
                Debug.Log(
                    string.Format("Loaded game from {0}", "PlayFab"));
            } else {
                // If there is no saved record, whatever _Instance holds, or a new default object,
                // is written so that the next Load finds the key.
                Save();
            }
        }, (error) => {
            // The callback may run after Load has returned, so the new save that the caller makes
            // when Load throws is made here.
            Debug.LogWarning(string.Format("Could not load savedata, creating new file. Reason: {0}", error.ErrorMessage));
            // Save writes whatever _Instance holds at this point, or a new default PlayerData if
            // it is null.
            Save();
        });
    }

    /// <summary>
    /// The format text skips indexes 7 and 8, so Upgrades and Inventory are passed but their labels
    /// print with no value. The argument list must stay in order so that indexes 9 to 40 line up
    /// with their labels.
    /// </summary>
    public override string ToString()
    {
        return string.Format(
            "Name: {0}\r\nWeapon: {1}\r\nTotalXP: {2}"
            + "\r\nCash: {3}\r\nGems: {4}\r\nLastStage: {5}"
            + "\r\nLastHealth: {6}\r\nUpgrades: \r\nInventory: \r\n"
            + "AudioMute: {9}\r\nAutoAttack: {10}\r\nAutoPotion: {11}\r\n"
            + "DidMeleeTutorial: {12}\r\nDidItemTutorial: {13}\r\n"
            + "DidUpgradeTutorial: {14}\r\nStagesCleared: {15}\r\nMaxStage: {16}\r\n"
            + "Deaths: {17}\r\nEnemiesDefeated: {18}\r\nBossesDefeated: {19}\r\n"
            + "PropsSmashed: {20}\r\nMaxCombo: {21}\r\nItemsAcquired: {22}\r\n"
            + "ItemsUsed: {23}\r\nHealthRestored: {24}\r\nDamageDealt: {25}\r\n"
            + "DamageTaken: {26}\r\nCriticalsDealt: {27}\r\nCriticalsTaken: {28}\r\n"
            + "MaxDPS: {29}\r\nMinDamageTakenBoss: {30}\r\nMaxDamageTakenLife: {31}\r\n"
            + "GoldAcquired: {32}\r\nGoldSpent: {33}\r\nGemsAcquired: {34}\r\n"
            + "GemsSpent: {35}\r\nTimePlayed: {36}\r\nMinTapInterval: {37}\r\n"
            + "MaxTapInterval: {38}\r\nMinDeathInterval: {39}\r\n"
            + "MaxDeathInterval: {40}",
            Name, Weapon, TotalXP, Cash, Gems, LastStage, LastHealth, Upgrades,
            Inventory, AudioMute, AutoAttack, AutoPotion, DidMeleeTutorial,
            DidItemTutorial, DidUpgradeTutorial, StagesCleared, MaxStage,
            Deaths, EnemiesDefeated, BossesDefeated, PropsSmashed, MaxCombo,
            ItemsAcquired, ItemsUsed, HealthRestored, DamageDealt,
            DamageTaken, CriticalsDealt, CriticalsTaken, MaxDPS,
            MinDamageTakenBoss, MaxDamageTakenLife, GoldAcquired,
            GoldSpent, GemsAcquired, GemsSpent, TimePlayed, MinTapInterval,
            MaxTapInterval, MinDeathInterval, MaxDeathInterval);
    }
    #endregion

    /// <summary>
    /// Can be run more than once: only missing or empty values are replaced, and existing upgrade
    /// levels are kept. For example, Upgrades {Health: 3} becomes {Health: 3, Armor: 0, Strength:
    /// 0, Speed: 0}.
    /// </summary>
    public void NullCheck()
    {
        if (string.IsNullOrEmpty(Name)) Name = "Player";
        if (string.IsNullOrEmpty(Weapon)) Weapon = "None";

        if (Inventory == null) Inventory = new Dictionary<string, ItemData>();

        if (Upgrades == null)
            Upgrades = new Dictionary<string, int>();
        if (!Upgrades.ContainsKey("Health"))
            Upgrades.Add("Health", 0);
        if (!Upgrades.ContainsKey("Armor"))
            Upgrades.Add("Armor", 0);
        if (!Upgrades.ContainsKey("Strength"))
            Upgrades.Add("Strength", 0);
        if (!Upgrades.ContainsKey("Speed"))
            Upgrades.Add("Speed", 0);

        if (Talismans == null) Talismans = new string[] { };

        if (EnemiesDefeatedByName == null)
            EnemiesDefeatedByName = new Dictionary<string, int>();
        if (EnemiesDefeatedByType == null)
            EnemiesDefeatedByType = new Dictionary<string, int>();
        if (EnemiesDefeatedByRank == null)
            EnemiesDefeatedByRank = new Dictionary<Ranks, int>();
    }

    /// <summary>
    /// Adds amount to the current quantity and clamps the sum at zero, keeping the item's favorite
    /// index. For example, quantity 2 with amount -5 gives max(0, -3) = 0, and the entry stays with
    /// quantity 0. An unknown item starts from 0 with index -1. Inventory must not be null.
    /// </summary>
    public void ModInventory(string itemName, int amount)
    {
        var current = 0;
        var favIndex = -1;
        if (Inventory.ContainsKey(itemName))
        {
            var item = Inventory[itemName];
            current = item.Quantity;
            favIndex = item.FavoriteIndex;
        }

        // The clamp means removing more than is held never leaves a negative quantity.
        current = Mathf.Max(0, current + amount);
        SetInventory(itemName, current, favIndex);
    }

    /// <summary>
    /// Creates the entry when it is missing. ItemData is a class, so the changes below update the
    /// object stored in the dictionary directly.
    /// </summary>
    public void SetInventory(string itemName, int quantity, int favIndex)
    {
        if (!Inventory.ContainsKey(itemName))
            Inventory.Add(itemName, new ItemData());
        var item = Inventory[itemName];
        item.Quantity = quantity;
        item.FavoriteIndex = favIndex;
    }
}

#region Helpers
/// <summary>
/// Binds each serialized type name to a type in the running assembly, whatever assembly name the
/// stream recorded.
/// </summary>
public sealed class AssemblyBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        // Gives null when either name is missing or empty.
        if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
        {
            Type typeToDeserialize = null;

            // Replacing the recorded name lets data whose stored assembly name differs from the
            // running one still resolve its types.
            assemblyName = Assembly.GetExecutingAssembly().FullName;

            // Get the type using the typeName and assemblyName
            typeToDeserialize = Type.GetType(string.Format("{0}, {1}",
                typeName, assemblyName));

            // Type.GetType returns null when no type of that name exists in the assembly.
            return typeToDeserialize;
        }

        return null;
    }
}
#endregion

/// <summary>
/// Per-item state stored in PlayerData.Inventory.
/// </summary>
[Serializable]
public class ItemData
{
    public int Quantity;
    /// <summary>
    /// Starts at -1, the same index that ModInventory passes for an item with no entry yet.
    /// </summary>
    public int FavoriteIndex = -1;
}
