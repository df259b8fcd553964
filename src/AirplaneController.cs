using UnityEngine;

/// <summary>
/// Control inputs of the aircraft: the stick axes in -1..1 and the throttle.
/// </summary>
public class AirplaneController : MonoBehaviour
{
    public float inputAileron;
    public float inputElevator;
    public float inputRudder;
    public float throttle;
}
