using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Boots the game in the engine stand-in as a phone would: the splash picks a quality level, then
/// the Loading scene brings up the menu.
/// </summary>
public static partial class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.SceneLoaded += name => Console.WriteLine("-- scene loaded: " + name);
        Scenes.FirstStartOnAPhone();

        SceneManager.LoadScene("Splash");
        Host.RunFrames(1);
        int level = QualitySettings.GetQualityLevel();
        Console.WriteLine("Quality: " + level + " (" + QualitySettings.names[level] + "), anti-aliasing " + QualitySettings.antiAliasing);
        Host.RunSeconds(1f);

        // What each part of the game shows, in the order a player meets it (Program*.cs).
        ShowMenu();
        ShowAircraft();
        Play();
        ShowFlight();
        ShowCockpit();
        ShowEffects();
        ShowPause();
        ShowLanding();
        ShowFreeFlight();
    }

    static partial void ShowMenu();
    static partial void ShowAircraft();
    static partial void ShowFreeFlight();
    static partial void ShowFlight();
    static partial void ShowCockpit();
    static partial void ShowEffects();
    static partial void ShowPause();
    static partial void ShowLanding();
}
