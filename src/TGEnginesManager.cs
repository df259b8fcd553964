using UnityEngine;

/// <summary>
/// Marks the aircraft root that holds the engines and the AirplaneController.
/// </summary>
public class TGEnginesManager : MonoBehaviour
{
}
