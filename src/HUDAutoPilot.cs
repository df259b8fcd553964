using UnityEngine;

/// <summary>
/// The autopilot button of the HUD.
/// </summary>
public class HUDAutoPilot : MonoBehaviour
{
    public static bool autoPilotOn;

    // Each flight starts with the autopilot off, whatever the last one left.
    void Start()
    {
        autoPilotOn = false;
    }

    public void toggleAutoPilot()
    {
        autoPilotOn = !autoPilotOn;
        HUDThrottle throttle = FindObjectOfType<HUDThrottle>();
        if (throttle != null)
        {
            throttle.isAutoPilot = autoPilotOn;
        }
    }
}
