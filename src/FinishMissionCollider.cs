using UnityEngine;

/// <summary>
/// The point that ends the mission: the aircraft entering it lands the mission, or at the end of
/// the origin city's path, takes the flight on into the destination city.
/// </summary>
public class FinishMissionCollider : MonoBehaviour
{
    [HideInInspector]
    public bool landing;
    /// <summary>
    /// Set when the aircraft starts inside the finish, as a free flight does on its runway: that
    /// first entry is not an arrival.
    /// </summary>
    [HideInInspector]
    public bool skipEntry;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject != TGGameManager.airplane)
        {
            return;
        }
        if (skipEntry)
        {
            skipEntry = false;
            return;
        }

        TGGameManager gameManager = FindObjectOfType<TGGameManager>();
        if (landing)
        {
            gameManager.FinishMission(true);
        }
        else
        {
            gameManager.LeaveForDestinationCity();
        }
    }
}
