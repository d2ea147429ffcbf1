/// <summary>
/// Kind of device the tutorials describe.
/// </summary>
public enum InputDevice
{
    Touchscreen,
    Gamepad
}
