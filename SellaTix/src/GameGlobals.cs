/*
 * Holds tunable game settings and derives values from them: levels and experience on a power
 * curve, weighted random ranks, a speed factor, and matching of type tags against query strings.
 * The type helpers build on each other: ParseTypes turns a comma list into tags, MatchTypesToSet
 * checks one '+'-joined query against those tags, and MatchTypesToAnySet accepts if any of several
 * queries passes.
 */
using System;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class GameGlobals : SingleResource<GameGlobals>
{
    public int BaseXP = 10;
    public float PowerXP = 2f;
    public int RoomsPerTheme = 3;
    public float RoomTransitionDelay = 3f;
    
    public int HealthPerUpgrade = 10;
    public int ArmorPerUpgrade = 10;
    public int StrengthPerUpgrade = 10;
    public int SpeedPerUpgrade = 10;

    public int EnemyLimit = 20;
    public int EnemySpawnsPerRoom = 5;
    public float EnemySpawnInterval = 1f;
    public float EnemyLungeDistance = 0.5f;
    public float EnemyCorpseDuration = 1f;
    public float EnemyHealthBonus = 0.05f;
    public float EnemyArmorBonus = 0.05f;
    public float EnemyStrengthBonus = 0.05f;

    public int[] RankWeights = { 5, 4, 3, 2, 1 };

    public float CoinDropChance = 0.25f;
    public float ItemDropChance = 0.15f;
    public float KeyDropChance = 0.01f;
    public float WeaponDropChance = 0.01f;
    public float TalismanDropChance = 0.001f;

    /// <summary>
    /// Inverse of CalcExp: with BaseXP 10 and PowerXP 2, xp 400 gives sqrt 20, divided by 10 is 2,
    /// plus 1 is level 3; the cast floors, so 399 stays at level 2.
    /// </summary>
    public int CalcLevel(int xp)
    {
        return (int)(Mathf.Pow(xp, 1 / PowerXP) / BaseXP) + 1;
    }

    /// <summary>
    /// With the defaults, level 3 needs (2 * 10)^2 = 400 xp and level 1 needs 0.
    /// </summary>
    public int CalcExp(int level)
    {
        return (int)Mathf.Pow((level - 1) * BaseXP, PowerXP);
    }

    /// <summary>
    /// Returns the rank's share of all weights: with the defaults the total is 15, so rank 0 gives
    /// 5/15 ≈ 0.33; an index past the array throws.
    /// </summary>
    public float CalcRank(int rank)
    {
        float total = 0f;

        foreach (int weight in RankWeights)
            total += weight;

        return RankWeights[rank] / total;
    }

    public int RandomRank(int max)
    {
        // Only ranks up to max are drawn, capped by the Ranks enum size; with max 1 the pool is
        // weights 5 + 4 = 9.
        int ranks = Mathf.Min(max + 1, Enum.GetNames(typeof(Ranks)).Length);
        int total = 0;

        for (int i = 0; i < ranks; i++)
            total += RankWeights[i];

        int down = 0;
        // The integer Random.Range excludes its upper bound, so pick is 0..8 here: 0-4 yields rank
        // 0 and 5-8 yields rank 1.
        int pick = Random.Range(0, total);

        for (int i = 0; i < ranks; i++)
        {
            down += RankWeights[i];
            if (pick < down)
                return i;
        }

        return 0;
    }

    public static float SpeedFactor(int speed)
    {
        // Zero at speed 0, rising with speed and flattening out because of the arctangent.
        return Mathf.Atan(0.006f * speed) / 0.534070751f;
    }

    public static string[] ParseTypes(string types)
    {
        types = types.Replace(" ", string.Empty);
        return types.Split(',');
    }

    public static bool MatchType(string target, string query)
    {
        // A '!' query only rejects the named type, so "!fire" matches every target except "fire";
        // a plain query needs an exact match.
        if (query.Contains("!"))
        {
            string opposite = query.Replace("!", string.Empty);
            if (opposite == target)
                return false;
        }
        else if (query != target)
            return false;

        return true;
    }

    /// <summary>
    /// Every '+' term must hold: "fire+!ice" passes for tags {fire, melee}, while any tag named by
    /// a '!' term fails the whole set at once.
    /// </summary>
    public static bool MatchTypesToSet(string[] target, string query)
    {
        string[] queries = query.Split('+');

        foreach (string q in queries)
        {
            bool not = q.Contains("!");
            // Negated terms start as matched and only fail on a hit; plain terms start unmatched
            // and need one.
            bool match = not;
            string check = not ? q.Replace("!", string.Empty) : q;

            foreach (string type in target)
            {
                if (check == type)
                {
                    if (not)
                        return false;

                    match = true;
                    break;
                }
            }

            if (!match)
                return false;

        }

        return true;
    }

    public static bool MatchTypesToAnySet(string[] target, string[] query)
    {
        foreach (string q in query)
        {
            if (MatchTypesToSet(target, q))
                return true;
        }

        return false;
    }
}
