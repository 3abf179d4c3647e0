/// <summary>
/// Pairs a truck color and driver name with a points total. The constructor stores all three
/// without checks, and each stays settable.
/// </summary>
public class RaceStanding
{
    public RaceStanding (TruckColor argColor, string argDriverName, int argPoints)
    {
        TruckColor = argColor;
        DriverName = argDriverName;
        Points = argPoints;
    }
    
    public TruckColor TruckColor { get; set; }
    public string DriverName { get; set; }
    public int Points { get; set; }
}
