using UnityEngine;

/// <summary>
/// Holds the guide rings under the terrain.
/// </summary>
public class CanvasWaypoint : MonoBehaviour
{
}
