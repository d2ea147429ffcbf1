/// <summary>
/// Tier of enemies and loot, 0 to 4; GameGlobals.RankWeights holds one weight per member.
/// </summary>
public enum Ranks
{
    Common,
    Uncommon,
    Rare,
    Epic,
    Legendary
}
