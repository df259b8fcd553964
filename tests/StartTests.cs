using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashPicksAQualityLevelAndTheLoadingSceneOpensTheMenu()
    {
        TestHost.Reset();
        var loaded = new List<string>();
        Host.SceneLoaded += loaded.Add;
        Application.platform = RuntimePlatform.Android;
        QualitySettings.SetQualityLevel(6);
        SystemInfo.graphicsShaderLevel = 25;
        SystemInfo.processorCount = 4;
        SystemInfo.systemMemorySize = 3072;
        SystemInfo.graphicsMemorySize = 512;
        Screen.width = 1280;
        Screen.height = 720;

        SceneManager.LoadScene("Splash");

        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Assert.Equal(0, QualitySettings.antiAliasing);
        Host.RunSeconds(1f);
        Assert.Equal(new[] { "Splash", "Loading", "MenuScene" }, loaded);
    }
}
