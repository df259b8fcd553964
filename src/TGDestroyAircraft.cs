using UnityEngine;

/// <summary>
/// Marks the aircraft model object whose children are its meshes.
/// </summary>
public class TGDestroyAircraft : MonoBehaviour
{
}
