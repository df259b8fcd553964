using UnityEngine;

/// <summary>
/// Engine panel of the HUD: the aircraft's engines and which of them run. All start running.
/// </summary>
public class HUDEngine : HUDScript
{
    [HideInInspector]
    public TurbineManager[] turbines = new TurbineManager[0];
    [HideInInspector]
    public bool[] engineOn = new bool[0];

    public override void init()
    {
        if (alreadyInited())
            return;

        InvokeRepeating("findAircraft", 0.2f, 0.2f);
    }

    void findAircraft()
    {
        TGPlaneControl aircraft = FindObjectOfType<TGPlaneControl>();
        if (aircraft != null)
        {
            turbines = aircraft.GetComponentsInChildren<TurbineManager>();
            engineOn = new bool[turbines.Length];
            for (int i = 0; i < engineOn.Length; i++)
            {
                engineOn[i] = true;
            }
            CancelInvoke("findAircraft");
        }
    }

    /// <summary>
    /// Switches one engine on or off, with the starter or the turning-off sound.
    /// </summary>
    public void toggleEngine(int engine)
    {
        engineOn[engine] = !engineOn[engine];
        if (engineOn[engine])
            turbines[engine].starter.Play();
        else
            turbines[engine].turningOff.Play();
    }
}
