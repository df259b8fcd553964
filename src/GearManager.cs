using UnityEngine;

/// <summary>
/// Landing gear of the aircraft.
/// </summary>
public class GearManager : MonoBehaviour
{
    public AudioSource gearSound;
    public GameObject[] gears;
    public bool gearDown = true;

    /// <summary>
    /// Raises the gear at once, with no animation or sound.
    /// </summary>
    public void CloseGearNow()
    {
        gearDown = false;
        if (gears == null)
        {
            return;
        }
        foreach (GameObject gear in gears)
        {
            gear.SetActive(false);
        }
    }
}
