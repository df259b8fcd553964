// Stand-in for the ad mediation SDK's TGMediation: a banner flag, and pausing and resuming game
// time and audio while an ad or the pause screen shows.
using UnityEngine;

public static class TGMediation
{
    public static bool bannerVisible { get; private set; }
    static float savedTimeScale = 1f;

    public static void ShowBanner() => bannerVisible = true;
    public static void HideBanner() => bannerVisible = false;

    public static void PauseGame()
    {
        if (Time.timeScale > 0) savedTimeScale = Time.timeScale;
        Time.timeScale = 0;
        AudioListener.pause = true;
    }

    public static void ResumeGame()
    {
        Time.timeScale = savedTimeScale;
        AudioListener.pause = false;
    }
}
