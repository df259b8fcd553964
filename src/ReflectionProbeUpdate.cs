/*
 * Keeps a cubemap refreshed from a normally disabled camera and passes the sky's light level to
 * the terrain materials each frame. Initialize renders once and, when shouldUpdateCubemap is set,
 * again every 15 seconds after a 15-second delay. It also collects the materials of terrainParts'
 * children. StopProcessing halts both.
 */
using UnityEngine;

public class ReflectionProbeUpdate : MonoBehaviour
{
    public Camera rendercam;
    public Cubemap cubemap;
    public bool shouldUpdateOnStart;

    public Transform terrainParts;

    int i;

    public Material[] terrainMaterials;
    
    public bool shouldUpdateCityLights = true;
    public bool shouldUpdateCubemap = true;

    public void Start()
    {
        if (shouldUpdateOnStart)
            Initialize();

    }

    public void Initialize()
    {

        rendercam.enabled = false;
        UpdateCubemap();

        if (shouldUpdateCubemap)
            InvokeRepeating("UpdateCubemap", 15f, 15f);

        if (FindObjectOfType<TGGameManager>())
        {

            terrainParts = FindObjectOfType<TGGameManager>().terrainParts;

            var materials = new System.Collections.Generic.List<Material>();
            // Only direct children with a Renderer are collected; deeper objects are not updated.
            for (i = 0; i < terrainParts.childCount; ++i)
                if (terrainParts.GetChild(i).GetComponent<Renderer>() != null)
                    materials.Add(terrainParts.GetChild(i).GetComponent<Renderer>().material);

            terrainMaterials = materials.ToArray();

        }
    }

    public void StopProcessing()
    {
        CancelInvoke("UpdateCubemap");
        shouldUpdateCityLights = false;
    }

    void LateUpdate()
    {
        if (shouldUpdateCityLights && terrainMaterials != null)
        {

            for (i = 0; i < terrainMaterials.Length; i++)
                terrainMaterials[i].SetFloat("_DayNightTime", 1 - TOD_Sky.Instance.LightIntensity);

        }
    }

    void UpdateCubemap()
    {

        if (rendercam == null || cubemap == null)
            return;

        // Enabled only around the manual render, as Initialize leaves the camera disabled.
        rendercam.enabled = true;
        rendercam.RenderToCubemap(cubemap);
        rendercam.enabled = false;

    }

}
