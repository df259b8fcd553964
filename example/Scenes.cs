using System;
using UnityEngine;

/// <summary>
/// The host's part: the scenes are not files here, so each one is built in code when it loads.
/// Scripts are added to inactive objects and the objects switched on once their fields are set,
/// so Awake sees what the scene would hold.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("Splash", BuildSplash);
        Host.RegisterScene("Loading", BuildLoading);
        Host.RegisterScene("MenuScene", BuildMenu);
        Host.RegisterScene("GameScene", BuildGame);
    }

    /// <summary>
    /// The device the host reports: a mid-range phone at the engine's default quality level.
    /// </summary>
    public static void FirstStartOnAPhone()
    {
        Application.platform = RuntimePlatform.Android;
        QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1);
        SystemInfo.graphicsShaderLevel = 25;
        SystemInfo.processorCount = 4;
        SystemInfo.systemMemorySize = 3072;
        SystemInfo.graphicsMemorySize = 512;
        Screen.width = 1280;
        Screen.height = 720;
    }

    /// <summary>
    /// An inactive object with the given components, under parent when there is one. RectTransform
    /// in the list makes it a UI object.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name, Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new[] { typeof(RectTransform) } : new Type[0]);
        go.SetActive(false);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    static void BuildSplash()
    {
        GameObject splash = Make("Splash", null, typeof(PublishSettingsController), typeof(SplashController));
        splash.GetComponent<PublishSettingsController>().platform = new PublishingPlatform
        {
            applicationVersion = "1.0.0",
            bundleCodeVersion = "100",
            platformFamily = PublishingPlatform.PlatformFamily.Android
        };
        splash.SetActive(true);
    }

    static void BuildLoading()
    {
        Make("Loading", null, typeof(LoadingScene)).SetActive(true);
    }

    // Each part of a scene is built in its own file (Scenes*.cs); an unbuilt part is skipped.
    static partial void BuildMenuScene();
    static partial void BuildMenuCameraRig();
    static partial void BuildMenuFreeFlight();
    static partial void BuildGameScene();
    static partial void BuildGameEffects();
    static partial void BuildGameHud();

    static void BuildMenu()
    {
        BuildMenuScene();
        BuildMenuCameraRig();
        BuildMenuFreeFlight();
    }

    static void BuildGame()
    {
        BuildGameScene();
        BuildGameEffects();
        BuildGameHud();
    }
}
