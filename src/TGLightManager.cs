using UnityEngine;

/// <summary>
/// Cabin meshes and lights of an aircraft: the landing lights are its Light components, the
/// passenger lights the "_Lights" value of the aircraft material.
/// </summary>
public class TGLightManager : MonoBehaviour
{
    public GameObject cabine;
    public GameObject cabineLow;
    public Material materialAviao;

    public void turnLandingLights(bool on)
    {
        foreach (Light light in GetComponentsInChildren<Light>(true))
        {
            light.enabled = on;
        }
    }

    public void turnPassangerLights(bool on)
    {
        materialAviao.SetFloat("_Lights", on ? 1f : 0f);
    }
}
