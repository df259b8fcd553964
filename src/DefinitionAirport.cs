/// <summary>
/// One airport of a city's airports file; runways lists the ends of its runways, e.g. "09 27".
/// </summary>
public class DefinitionAirport : ObjectDefinition
{
    public string name;
    public string displayName;
    public string runways;
}
