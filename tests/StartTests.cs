/*
 * Checks app start on a first phone launch: loading Splash sets quality level 4 with antialiasing
 * off, then within a second opens Loading and then MenuScene, with audio no longer paused.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashPicksAQualityLevelAndTheLoadingSceneOpensTheMenuWithTheSoundBack()
    {
        TestHost.Reset();
        var loaded = new List<string>();
        Host.SceneLoaded += loaded.Add;
        Scenes.FirstStartOnAPhone();

        SceneManager.LoadScene("Splash");

        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Assert.Equal(0, QualitySettings.antiAliasing);
        Host.RunSeconds(1f);
        Assert.Equal(new[] { "Splash", "Loading", "MenuScene" }, loaded);
        Assert.False(AudioListener.pause);
    }
}
