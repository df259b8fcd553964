/// <summary>
/// One city of the cities list: its map bounds, and the same bounds in meters.
/// </summary>
public class DefinitionCity : ObjectDefinition
{
    public string name;
    public bool owned;
    public float top;
    public float bottom;
    public float left;
    public float right;
    public float topMeters;
    public float bottomMeters;
}
