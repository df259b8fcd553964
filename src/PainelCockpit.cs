using UnityEngine;

/// <summary>
/// An instrument canvas, on the HUD or on a cockpit panel of the aircraft.
/// </summary>
public class PainelCockpit : MonoBehaviour
{
    public GameObject aircraft;
    public bool isOnCockpit;
}
