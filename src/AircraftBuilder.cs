/// <summary>
/// Holds two enums: AircraftPadrao, which AircraftInfo uses as aircraftType, and EngineType.
/// </summary>
public class AircraftBuilder
{
    public enum AircraftPadrao
    {
        NORMAL,
        Cessna,
        Fighter,
        Jato,
        WW2
    }

    public enum EngineType
    {
        Turbina,
        Helice,
        Helice3,
        TurbinaJato
    }
}
