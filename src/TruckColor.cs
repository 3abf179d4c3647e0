/// <summary>
/// Nine colours; truck selection steps through them from Black (0) to Yellow (8).
/// </summary>
public enum TruckColor
{
    Black,
    Blue,
    Green,
    LightBlue,
    Orange,
    Red,
    Silver,
    White,
    Yellow
}
