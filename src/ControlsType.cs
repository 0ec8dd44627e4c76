/// <summary>
/// Three control modes; None is zero, the default enum value.
/// </summary>
public enum ControlsType
{
    None,
    Gameplay,
    Menu
}
