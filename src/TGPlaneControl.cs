using UnityEngine;

/// <summary>
/// Flight state of the aircraft that the HUD, the shadow and the guide rings read.
/// </summary>
public class TGPlaneControl : MonoBehaviour
{
    public static float altimeterCorrection;
    public bool grounded = true;
    public float altimeterAltitude;
    public bool isTailWheel;
}
