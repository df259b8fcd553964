using UnityEngine;

/// <summary>
/// Marks the city terrain object; its name is the city name.
/// </summary>
public class TerrainScript : MonoBehaviour
{
}
