/// <summary>
/// One aircraft group of Menu/Data/Airplanes/Airplane_Groups.
/// </summary>
public class DefinitionAirplaneGroup : ObjectDefinition
{
    public string name;
    public int menuOrder;
}
