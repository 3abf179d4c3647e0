/// <summary>
/// Links a driver name to a truck color; both are stored as passed and stay settable.
/// </summary>
public class TruckDriver
{
    public TruckDriver (TruckColor argTruckColor, string argDriverName)
    {
        TruckColor = argTruckColor;
        DriverName = argDriverName;
    }
    
    public TruckColor TruckColor { get; set; }
    public string DriverName { get; set; }
}
