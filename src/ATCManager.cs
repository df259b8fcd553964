using UnityEngine;

/// <summary>
/// Marks the air traffic control of a flight.
/// </summary>
public class ATCManager : MonoBehaviour
{
}
