/// <summary>
/// An upgrade item's state: New, Owned or Equipped, numbered 0 to 2.
/// </summary>
public enum UpgradeStatus
{
    New,
    Owned,
    Equipped
}
