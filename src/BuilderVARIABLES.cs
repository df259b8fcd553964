/// <summary>
/// Names that the aircraft builder looks for in the part names of a model: lights are tagged with
/// bracketed names, cockpit panels with the instrument keys, which are also the instrument prefab
/// names.
/// </summary>
public static class BuilderVARIABLES
{
    public const string LIGHT_RED = "[LIGHT_RED]";
    public const string LIGHT_GREEN = "[LIGHT_GREEN]";
    public const string LIGHT_FAROL = "[LIGHT_FAROL]";
    public const string LIGHT_BLINK = "[LIGHT_BLINK]";
    public const string LIGHT_TRANSPONDER = "[LIGHT_TRANSPONDER]";
    public const string LIGHT_WHITE = "[LIGHT_WHITE]";

    public const string BOEING_ALT_SPEED = "BOEING_ALT_SPEED";
    public const string BOEING_COMPASS = "BOEING_COMPASS";
    public const string BOEING_DIGITAL = "BOEING_DIGITAL";
    public const string BOEING_ENGINE = "BOEING_ENGINE";
    public const string BOEING_RADIO = "BOEING_RADIO";
    public const string CSA_ALTIMETER = "CSA_ALTIMETER";
    public const string CSA_COMPASS = "CSA_COMPASS";
    public const string CSA_COMPASS_MINI = "CSA_COMPASS_MINI";
    public const string CSA_VERTICAL = "CSA_VERTICAL";
    public const string CSA_INC = "CSA_INC";
    public const string CSA_ROLL = "CSA_ROLL";
    public const string CSA_SPEED = "CSA_SPEED";
    public const string LEARJET_ALT_SPEED = "LEARJET_ALT_SPEED";
    public const string LEARJET_GPS_ENGINE = "LEARJET_GPS_ENGINE";
}
