/// <summary>
/// Holds one truck color's state within one session: player type, driver name, current money, total
/// earnings and nitro refill count. The constructor copies all seven arguments without checks.
/// Every property is publicly settable, so the counts can be changed in place.
/// </summary>
public class TruckSessionData
{
    public TruckSessionData (string argSessionId, TruckColor argTruckColor, string argPlayerType, string argDriverName, int argCurrentMoney, int argTotalEarnings, int argNitroRefills)
    {
        SessionId = argSessionId;
        TruckColor = argTruckColor;
        PlayerType = argPlayerType;
        DriverName = argDriverName;
        CurrentMoney = argCurrentMoney;
        TotalEarnings = argTotalEarnings;
        NitroRefills = argNitroRefills;
    }
    
    public string SessionId { get; set; }
    public TruckColor TruckColor { get; set; }
    public string PlayerType { get; set; }
    public string DriverName { get; set; }
    public int CurrentMoney { get; set; }
    public int TotalEarnings { get; set; }
    public int NitroRefills { get; set; }
}
