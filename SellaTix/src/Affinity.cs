/// <summary>
/// Damage and resistance element.
/// </summary>
public enum Affinity
{
    Physical,
    Fire,
    Ice
}
