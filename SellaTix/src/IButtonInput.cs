/// <summary>
/// Receiver of button presses and releases.
/// </summary>
public interface IButtonInput
{
    void SetButton(InputCode code, bool pressed);
}
