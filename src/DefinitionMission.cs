/// <summary>
/// One mission, named "m_NN_city". Runways are "AIRPORT RWY"; destinationCity is set only when the flight ends in another city.
/// </summary>
public class DefinitionMission : ObjectDefinition
{
    public string name;
    public int menuOrder;
    public string originRunway;
    public string destRunway;
    public string destinationCity;
}
