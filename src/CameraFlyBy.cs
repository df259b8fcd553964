using UnityEngine;

/// <summary>
/// Marks the fly-by camera of a flight.
/// </summary>
public class CameraFlyBy : MonoBehaviour
{
}
