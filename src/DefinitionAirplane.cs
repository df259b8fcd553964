/// <summary>
/// One aircraft of a group's airplanes file. owned and price are filled by the menu from the store.
/// </summary>
public class DefinitionAirplane : ObjectDefinition
{
    public string name;
    public string displayName;
    public int menuOrder;
    public bool owned;
    public string price;
    public float flyingAltitude;
    public float turnRadius;
    public float distanceToTakeoff;
    public float climbRate;
}
