using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from an empty engine with the example's scenes registered and the host's
/// device values at a plain desktop.
/// </summary>
public static class TestHost
{
    public static void Reset()
    {
        Host.Reset();
        Store.Reset();
        Scenes.Register();
        Application.platform = RuntimePlatform.WindowsPlayer;
        Application.isPlaying = true;
        Debug.unityLogger.logEnabled = false;
    }
}
