/// <summary>
/// Logical input channel passed to input receivers.
/// </summary>
public enum InputCode
{
    Look,
    Cursor,
    Cancel
}
