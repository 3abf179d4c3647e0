/// <summary>
/// Two-valued setting, Day (0) or Night (1), by declaration order.
/// </summary>
public enum TimeOfTheDay
{
    Day,
    Night
}
