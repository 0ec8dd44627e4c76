/// <summary>
/// Six colour choices, valued zero to five in declared order.
/// </summary>
public enum ColorOption
{
    Blue,
    Green,
    Pink,
    Purple,
    Red,
    Yellow
}
