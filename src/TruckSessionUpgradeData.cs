/// <summary>
/// Records the upgrade status of one item for one truck color.
/// </summary>
public class TruckSessionUpgradeData
{
    public TruckSessionUpgradeData (int argItemId, TruckColor argTruckColor, UpgradeStatus argUpgradeStatus)
    {
        ItemId = argItemId;
        TruckColor = argTruckColor;
        UpgradeStatus = argUpgradeStatus;
    }
    
    public TruckColor TruckColor { get; set; }
    public int ItemId { get; set; }
    /// <summary>
    /// The constructor never sets this, so it stays null until assigned.
    /// </summary>
    public string SessionId { get; set; }
    public UpgradeStatus UpgradeStatus { get; set; }
}
