/// <summary>
/// Three jewel kinds, implicitly valued zero through two in order.
/// </summary>
public enum JewelType
{
    Red,
    Blue,
    Cursed
}
