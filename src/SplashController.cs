using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Linq;

public class SplashController : MonoBehaviour
{
    public bool resetPlayerPrefs;
    /// <summary>
    /// Awake reads the value 6 as an unset level and then picks a level automatically.
    /// </summary>
    private int overallQuality = 6;

    void Awake()
    {
        // Set before LoadScene opens the Loading scene, which is where the menu is loaded from.
        LoadingScene.SceneToLoad = "MenuScene";

        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.backgroundLoadingPriority = ThreadPriority.High;

        // Only applies in debug builds, so a flag left ticked has no effect in a release build.
        if (resetPlayerPrefs && Debug.isDebugBuild)
        {
            PlayerPrefs.DeleteAll();
            Caching.CleanCache();
        }

        //if graphics level is unset, select automatically
        if (overallQuality == 6)
        {
            SelectAutomaticQuality();
        }
        overallQuality = QualitySettings.GetQualityLevel();

        //set anti-aliasing filter off for mobile  
        if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.WP8Player
            || Application.platform == RuntimePlatform.MetroPlayerARM)
        {
            QualitySettings.antiAliasing = 0;
            // Reapplies the current level with expensive changes allowed, right after
            // anti-aliasing is zeroed.
            QualitySettings.SetQualityLevel(QualitySettings.GetQualityLevel(), true);
        }
    }

    void SelectAutomaticQuality()
    {
        // Shadow distance, texture limit and anisotropic mode are captured first so they can be
        // restored if the level stays the same.
        overallQuality = QualitySettings.GetQualityLevel();

        float currentShadowDistance = QualitySettings.shadowDistance;
        int currentTextureLimit = QualitySettings.masterTextureLimit;
        AnisotropicFiltering currentAnisoFiltering = QualitySettings.anisotropicFiltering;
        bool usedAnisoFiltering = currentAnisoFiltering == AnisotropicFiltering.ForceEnable;

        //basic guesstimate of GPU quality
        //GL 2.0 7 year old low end card (fill rate limited)
        //GL 3.0 5 year old low end
        //GL 3.5 4 year old low end
        //GL 4.0 3 year old mid range card (now budget)
        //GL 4.3 2 year old high-end card (less fill rate hit)
        //GL 5.0 1 year old high-end card (uses compute shaders)
        int gpuQuality = SystemInfo.graphicsShaderLevel;

        // Both values are in megabytes. For example, 4096 - 1024 = 3072, which doubles the index
        // below.
        int ramDiff = SystemInfo.systemMemorySize - SystemInfo.graphicsMemorySize;

        //CPU quality
        int cpuQuality = SystemInfo.processorCount;

        //coefficient to influence overall decision very roughly via worst performance measure, GPU
        int performanceIndex;

        //DirectX 10 Shader Model = 40
        //DX11 = 50
        if (gpuQuality < 10)
        {
            performanceIndex = 1000;
        }
        else if (gpuQuality < 20)
        {
            performanceIndex = 1300;
        }
        else if (gpuQuality < 30)
        {
            performanceIndex = 2000;
        }
        else
        {
            performanceIndex = 3000;
        }

        //CPU factor - assume lowest CPU with 2 or fewer cores (often without multithreading, and counts 4 cores on 2 actual threads used because a low value)
        if (cpuQuality >= 6)
        {
            performanceIndex *= 3;
        }
        else if (cpuQuality >= 3)
        {
            performanceIndex *= 2;
        }

        //RAM difference factor
        if (ramDiff < 512)
        {
            performanceIndex /= 2;
        }
        else
        {
            performanceIndex *= 2;
        }

        //cost per frame, rough estimate
        int width = Screen.width;
        int height = Screen.height;
        // For 1920x1080: (2073600 + 120000) * 0.00003 = 65.808.
        float cost = (width * height + 120000) * 0.00003f;

        // Level n is reached when performanceIndex exceeds cost * qualities[n]. At 65.808 the
        // thresholds are about 1974, 5265, 8555, 13162 and 21059.
        float[] qualities = { 5, 30, 80, 130, 200, 320 };

        //Very Low to High graphics index
        int startQuality = 0;
        // If no level name contains "fantastic", this stays -1, the loop never runs and level 0 is
        // chosen.
        int fantasticQuality = -1;
        int maxQuality;
        //find the "fantastic" quality, assuming it must currently be in the name
        for (int i = 0; i < QualitySettings.names.Length; i++)
        {
            if (QualitySettings.names[i].ToLower().Contains("fantastic"))
            {
                fantasticQuality = i;
                break;
            }
        }

        maxQuality = fantasticQuality;

        //find matching quality level with estimate above
        while (startQuality < maxQuality && performanceIndex > cost * qualities[startQuality + 1])
        {
            startQuality++;
        }

        overallQuality = startQuality;
        Debug.Log("SelectAutomaticQuality = " + startQuality);

        // A level change brings that level's own settings. Otherwise the captured settings are
        // written back.
        if (QualitySettings.GetQualityLevel() != overallQuality)
        {
            QualitySettings.SetQualityLevel(overallQuality);
        }
        else
        {//always set, makes no difference if we're recalling overall change then these
            if (QualitySettings.shadowDistance != currentShadowDistance)
            {
                QualitySettings.shadowDistance = currentShadowDistance;
            }
            if (QualitySettings.masterTextureLimit != currentTextureLimit)
            {
                QualitySettings.masterTextureLimit = currentTextureLimit;
            }

            if ((QualitySettings.anisotropicFiltering == AnisotropicFiltering.ForceEnable) != usedAnisoFiltering)
            {
                if (usedAnisoFiltering)
                {
                    QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
                }
                else
                {//otherwise select one manually correctly
                    // Levels 0 and 1 get anisotropic filtering disabled. Every higher level gets
                    // it enabled.
                    if (overallQuality < 2)//lower than Low
                    {
                        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
                    }
                    else
                        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
                }
            }
        }
    }

    void Start()
    {
        // The menu load starts half a second after Start.
        Invoke("CallScene", 0.5f);
    }

    void CallScene()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        // Audio stays paused through the Loading scene, which resumes it once the next scene is in.
        AudioListener.pause = true;

        AsyncOperation async = SceneManager.LoadSceneAsync("Loading");

        while (!async.isDone)
        {
            yield return null;
        }

        yield return async;
    }
}
