/// <summary>
/// Holds one truck's outcome from a numbered race within a session as a mutable record. The
/// constructor copies its eight arguments into the matching properties without checks. Every value,
/// including a null truck or session id, is stored as passed and can be reassigned later.
/// </summary>
public class RaceResult
{
    public RaceResult (MonsterTruck argTruck, TruckColor argColor, string argSessionId, int argSessionRaceNumber, int argLapProgressTotalScore, int argPosition, int argMoney, int argBestLapTimeMilliseconds)
    {
        Truck = argTruck;
        TruckColor = argColor;
        SessionId = argSessionId;
        SessionRaceNumber = argSessionRaceNumber;
        LapProgressTotalScore = argLapProgressTotalScore;
        Position = argPosition;
        Money = argMoney;
        BestLapTimeMilliseconds = argBestLapTimeMilliseconds;
    }
    
    public MonsterTruck Truck { get; set; }
    public TruckColor TruckColor { get; set; }
    public string SessionId { get; set; }
    public int SessionRaceNumber { get; set; }
    public int LapProgressTotalScore { get; set; }
    public int Position { get; set; }
    public int Money { get; set; }
    public int BestLapTimeMilliseconds { get; set; }
}
