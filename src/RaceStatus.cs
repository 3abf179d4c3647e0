/// <summary>
/// Race phases; AI trucks in MonsterTruck move only during RaceStarted.
/// </summary>
public enum RaceStatus
{
    RaceCountdown,
    RaceStarted,
    RaceFinished
}
