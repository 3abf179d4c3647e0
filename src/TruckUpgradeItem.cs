/// <summary>
/// Describes an upgrade item with a cost and up to two effects, each a property name paired with a
/// value. Id, category, name, cost and description have private setters, so outside code can fix
/// them only through the full constructor. The effect pairs stay publicly settable.
/// </summary>
public class TruckUpgradeItem
{
    /// <summary>
    /// Leaves every property at its default, zero or null. After that, the privately set properties
    /// can change only from inside this class.
    /// </summary>
    public TruckUpgradeItem ()
    {
    }
    
    public TruckUpgradeItem (int argItemId, string argCategory, string argName, int argCost, string argEffectDescription, string argEffect1Property, int argEffect1Value, string argEffect2Property, int argEffect2Value)
    {
        ItemId = argItemId;
        Category = argCategory;
        Name = argName;
        Cost = argCost;
        EffectDescription = argEffectDescription;
        Effect1Property = argEffect1Property;
        Effect1Value = argEffect1Value;
        Effect2Property = argEffect2Property;
        Effect2Value = argEffect2Value;
    }
    
    public int ItemId { get; private set; }
    public string Category { get; private set; }
    public string Name { get; private set; }
    public int Cost { get; private set; }
    public string EffectDescription { get; private set; }
    public string Effect1Property { get; set; }
    public int Effect1Value { get; set; }
    public string Effect2Property { get; set; }
    public int Effect2Value { get; set; }
}
