using UnityEngine;

/// <summary>
/// Engine panel of the HUD: the aircraft's engines and which of them run.
/// </summary>
public class HUDEngine : HUDScript
{
    [HideInInspector]
    public TurbineManager[] turbines = new TurbineManager[0];
    [HideInInspector]
    public bool[] engineOn = new bool[0];

    public override void init()
    {
    }
}
