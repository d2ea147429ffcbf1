/// <summary>
/// AI and animation state of an entity; None until it is spawned.
/// </summary>
public enum States
{
    None,
    Idle,
    Seek,
    Attack,
    Recovery,
    Dead
}
