using UnityEngine;

/// <summary>
/// What the menu and the HUD need to know of an aircraft: its size, its type and its cockpit.
/// </summary>
public class AircraftInfo : MonoBehaviour
{
    public float aircraftSize = 30;
    public AircraftBuilder.AircraftPadrao aircraftType;
    public JoystickCockpit cockpitType;
}
