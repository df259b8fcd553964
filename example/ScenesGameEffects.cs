using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The game scene's effects: the sky when the scene has none, the reflection probe updater with
    /// its own camera and cubemap, and the version label.
    /// </summary>
    static partial void BuildGameEffects()
    {
        if (Object.FindObjectOfType<TOD_Sky>() == null)
        {
            Make("Sky", null, typeof(TOD_Sky)).SetActive(true);
        }

        GameObject probe = Make("ReflectionProbe", null, typeof(Camera), typeof(ReflectionProbeUpdate));
        ReflectionProbeUpdate probeUpdate = probe.GetComponent<ReflectionProbeUpdate>();
        probeUpdate.rendercam = probe.GetComponent<Camera>();
        probeUpdate.cubemap = new Cubemap { name = "ReflectionCubemap" };
        probeUpdate.shouldUpdateOnStart = true;
        probe.SetActive(true);

        Make("VersionLabel", null, typeof(TextMesh), typeof(VersionDisplay)).SetActive(true);
    }
}
