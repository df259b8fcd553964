/// <summary>
/// One airport of a city's airports file.
/// </summary>
public class DefinitionAirport : ObjectDefinition
{
    public string name;
    public string displayName;
}
