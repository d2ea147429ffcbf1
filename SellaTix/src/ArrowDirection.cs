/// <summary>
/// Side from which a tutorial arrow points at its target.
/// </summary>
public enum ArrowDirection
{
    Left,
    Right,
    Up,
    Down
}
