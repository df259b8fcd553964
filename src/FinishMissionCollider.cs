using UnityEngine;

/// <summary>
/// Marks the point that ends the mission.
/// </summary>
public class FinishMissionCollider : MonoBehaviour
{
}
