/// <summary>
/// Input kinds; NoInput is zero, the default unset value.
/// </summary>
public enum InputMethodType
{
    NoInput,
    KeyboardMouse,
    Gamepad
}
