using UnityEngine;

/// <summary>
/// The flight camera. The statics say which view is on.
/// </summary>
public class GameCamera : MonoBehaviour
{
    public static bool isCameraPassanger;
    public static bool isCameraCockpit;
}
