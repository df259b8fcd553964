using UnityEngine;

/// <summary>
/// Tilt steering: Calibrate takes the device's current tilt as neutral, as it does when added.
/// </summary>
public class CalibrationManager : MonoBehaviour
{
    private static Vector3 neutral;

    void Start()
    {
        Calibrate();
    }

    public static void Calibrate()
    {
        neutral = Input.acceleration;
    }

    /// <summary>
    /// The device tilt measured from the calibrated neutral.
    /// </summary>
    public static Vector3 FixedAcceleration()
    {
        return Input.acceleration - neutral;
    }
}
