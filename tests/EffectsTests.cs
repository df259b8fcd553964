/*
 * Checks effect, rendering and utility components one at a time, each on objects built by hand in
 * a reset host with no scene loaded. Make puts a component on an inactive object so the test can
 * set its fields before switching it on, since activation is what starts it. On switches an object
 * on and returns its component. PrintedInFrame captures what the scripts write to the console
 * during one frame. EditModeHud builds the OtimizaHud tool with Application.isPlaying off and
 * named replacement sprites, for the sprite-swap tests.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests
{
    /// <summary>
    /// Activates first and then fetches T, so the component has already woken by the time the
    /// caller uses it.
    /// </summary>
    static T On<T>(GameObject go) where T : Component
    {
        go.SetActive(true);
        return go.GetComponent<T>();
    }

    /// <summary>A T on a new inactive object, switched on by the caller once its fields are set.</summary>
    static T Make<T>(string name, Transform parent = null) where T : Component => Scenes.Make(name, parent, typeof(T)).GetComponent<T>();

    /// <summary>Runs one frame and returns what the scripts printed in it.</summary>
    static string PrintedInFrame()
    {
        // The old writer is kept so it can be put back, and logging is enabled so the scripts' log
        // lines are written while Console.Out points at the StringWriter.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Debug.unityLogger.logEnabled = true;
        Console.SetOut(output);
        Host.RunFrames(1);
        // The writer is restored before returning, so later output goes back to the usual console.
        Console.SetOut(console);
        return output.ToString();
    }

    [Theory]
    [InlineData(0.5f, true, 2f, 0.3f)]
    [InlineData(0f, true, 1f, 0.1f)]
    [InlineData(1f, true, 3f, 0.5f)]
    [InlineData(0.5f, false, 0f, 0f)]
    public void JetEngineSetsBothEnergiesFromItsInspectorMinimum(float power, bool isOn, float fire, float circle)
    {
        // The expected energies fit fire = 1 + 2 × power and circle = 0.1 + 0.4 × power, the same
        // for minimum and maximum: power 0.5 gives 2 and 0.3. An engine that is off sets all four
        // to 0.
        TestHost.Reset();
        JetEngineManager manager = Make<JetEngineManager>("Engine");
        manager.emitterFire = Make<ParticleEmitter>("Fire", manager.transform);
        manager.emitterCircle = Make<ParticleEmitter>("Circle", manager.transform);
        // The circle's inspector minimum is set before the engine starts, so the circle energy is
        // built on 0.1.
        manager.emitterCircle.minEnergy = 0.1f;
        manager.gameObject.SetActive(true);
        Host.RunFrames(1);

        // Running a full-power update first checks that the second update brings the energies back
        // down. The 0.1 base survives it, since power 0 still gives 0.1.
        manager.updateJetEngine(1f, true);
        manager.updateJetEngine(power, isOn);

        // The energies are compared within 1e-4, so float rounding in the scaling does not fail
        // the check.
        Assert.Equal(new[] { fire, fire, circle, circle }, new[] { manager.emitterFire.minEnergy, manager.emitterFire.maxEnergy, manager.emitterCircle.minEnergy, manager.emitterCircle.maxEnergy },
            (x, y) => Mathf.Abs(x - y) < 1e-4f);
    }

    [Fact]
    public void EmissionIsSwitchedAndItsRateRoundTripsThroughTheHandle()
    {
        TestHost.Reset();
        ParticleSystem smoke = On<ParticleSystem>(Scenes.Make("Smoke", null, typeof(ParticleSystem)));

        // Emission is switched off, yet a rate set afterwards still reads back as 25 through the
        // handle.
        smoke.EnableEmission(false);
        smoke.SetEmissionRate(25f);

        Assert.False(smoke.emission.enabled);
        Assert.Equal(25f, smoke.GetEmissionRate());
    }

    [Fact]
    public void RoadSmokeIsDestroyedAfterItsTime()
    {
        TestHost.Reset();
        RoadSmokeManager smoke = Make<RoadSmokeManager>("RoadSmoke");
        smoke.timeToDestroy = 1f;
        smoke.gameObject.SetActive(true);

        // RotateAround's test implies 0.02 s frames, so 45 frames are 0.9 s and 55 frames are 1.1
        // s, either side of the one-second timeToDestroy.
        Host.RunFrames(45);
        // The check uses == null, which Unity's overloaded equality makes true for a destroyed
        // object.
        Assert.True(smoke.gameObject != null);
        Host.RunFrames(10);
        Assert.True(smoke.gameObject == null);
    }

    [Fact]
    public void RotateAroundOrbitsItsTargetOrTheOriginBySpeedPerSecond()
    {
        TestHost.Reset();
        RotateAround orbit = Make<RotateAround>("Orbit"), self = Make<RotateAround>("Self");
        orbit.lookObject = On<Transform>(Scenes.Make("Target")).gameObject;
        orbit.lookObject.transform.position = new Vector3(0, 0, 5);
        orbit.transform.position = new Vector3(10, 0, 5);
        self.rotateAroundSelfCenter = true;
        self.direction = Vector3.up;
        self.transform.position = new Vector3(10, 0, 0);
        // At 90 degrees per second, 50 frames (one second) make a quarter turn. The orbiter goes
        // around the target at (0,0,5) from (10,0,5) to (0,0,15). The self-rotator turns about the
        // origin on Vector3.up from (10,0,0) to (0,0,-10).
        orbit.speed = self.speed = 90;
        orbit.gameObject.SetActive(true);
        self.gameObject.SetActive(true);

        Host.RunFrames(50);

        Assert.True((orbit.transform.position - new Vector3(0, 0, 15)).magnitude < 0.01f);
        Assert.True((self.transform.position - new Vector3(0, 0, -10)).magnitude < 0.01f);
    }

    [Fact]
    public void RotateGameObjectTurnsByAxisTimesSpeedEachFrame()
    {
        TestHost.Reset();
        RotateGameObject rotate = Make<RotateGameObject>("Fan");
        rotate.axis = Vector3.up;
        rotate.speed = 2;
        rotate.gameObject.SetActive(true);

        // Speed 2 over 10 frames gives 20 degrees, so the turn is counted per frame and not scaled
        // by frame time.
        Host.RunFrames(10);

        Assert.Equal(20f, rotate.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void SmoothRandomDriftsSmoothlyWithTime()
    {
        TestHost.Reset();
        Host.RunSeconds(10f);
        Vector3 a = SmoothRandom.GetVector3(10);
        float f = SmoothRandom.Get(1000);

        // One frame later both values have moved less than 0.05; a hundred seconds later both have
        // changed.
        Host.RunFrames(1);
        Assert.True((SmoothRandom.GetVector3(10) - a).magnitude < 0.05f && Mathf.Abs(SmoothRandom.Get(1000) - f) < 0.05f);
        Host.RunSeconds(100f);
        Assert.True((SmoothRandom.GetVector3(10) - a).magnitude > 0.05f && SmoothRandom.Get(1000) != f);
    }

    [Fact]
    public void ReflectionProbeRendersEvery15SecondsAndSetsTheTerrainsDayNightTimeUntilStopped()
    {
        TestHost.Reset();
        // At hour 22 the terrain's _DayNightTime starts at 1.
        TOD_Sky sky = On<TOD_Sky>(Scenes.Make("Sky", null, typeof(TOD_Sky)));
        sky.hour = 22;
        // The manager's own start needs a mission; held off, it still hands over its terrain parts.
        TGGameManager manager = Make<TGGameManager>("GameManager");
        manager.enabled = false;
        manager.terrainParts = On<Transform>(Scenes.Make("Terrain"));
        MeshRenderer part = On<MeshRenderer>(Scenes.Make("Part", manager.terrainParts, typeof(MeshRenderer)));
        // Both parts share one material, and Runways adds a third child with no renderer. The
        // probe collects two terrain materials.
        part.sharedMaterial = new Material((Shader)null);
        On<MeshRenderer>(Scenes.Make("Part2", manager.terrainParts, typeof(MeshRenderer))).sharedMaterial = part.sharedMaterial;
        Scenes.Make("Runways", manager.terrainParts).SetActive(true);
        manager.gameObject.SetActive(true);
        ReflectionProbeUpdate update = Make<ReflectionProbeUpdate>("Probe");
        update.rendercam = update.gameObject.AddComponent<Camera>();
        update.cubemap = new Cubemap();
        update.shouldUpdateOnStart = true;
        update.gameObject.SetActive(true);

        // Because shouldUpdateOnStart is set, the first frame renders the cubemap once, leaves the
        // render camera off and gathers the part materials.
        Host.RunFrames(1);
        Assert.True(update.cubemap.updateCount == 1 && !update.rendercam.enabled && update.terrainMaterials.Length == 2);
        Assert.Equal(1f, part.material.GetFloat("_DayNightTime"));
        sky.hour = 9;
        // Over 31 seconds there are two more renders, 15 seconds apart, for 3 in all, and
        // _DayNightTime follows 1 - sky.LightIntensity for hour 9.
        Host.RunSeconds(31f);
        Assert.Equal(3u, update.cubemap.updateCount);
        Assert.Equal(1 - sky.LightIntensity, part.material.GetFloat("_DayNightTime"), 4);

        // After StopProcessing, 30 more seconds add no render and _DayNightTime no longer follows
        // the sky, so at hour 12 it stays away from 0.
        update.StopProcessing();
        sky.hour = 12;
        Host.RunSeconds(30f);
        Assert.Equal(3u, update.cubemap.updateCount);
        Assert.NotEqual(0f, part.material.GetFloat("_DayNightTime"));
        // Host.Errors covers the whole run, including the disabled game manager handing over its
        // terrain parts.
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RenderTerrainKeepsTheBasemapDistanceAtTheMainCamerasFarPlane()
    {
        TestHost.Reset();
        Terrain terrain = On<Terrain>(Scenes.Make("Terrain", null, typeof(Terrain)));
        Camera camera = Make<Camera>("Camera");
        camera.tag = "MainCamera";
        // The MainCamera tag makes it the camera RenderTerrain follows. The terrain's basemap
        // distance copies its far plane in the first frame, and again after the plane changes.
        camera.farClipPlane = 3000;
        camera.gameObject.SetActive(true);
        On<RenderTerrain>(Scenes.Make("RenderTerrain", null, typeof(RenderTerrain)));

        Host.RunFrames(1);
        Assert.Equal(3000, terrain.basemapDistance);
        camera.farClipPlane = 5000;
        Host.RunFrames(1);
        Assert.Equal(5000, terrain.basemapDistance);
    }

    [Fact]
    public void TheFirstAudioListenerIsTurnedOffOnlyOnce()
    {
        TestHost.Reset();
        On<RemoveAudioListerFromScene>(Scenes.Make("Remover", null, typeof(RemoveAudioListerFromScene)));
        // Two frames pass before any listener exists. A listener added after that is still turned
        // off on the next frame, but once re-enabled, it and a second listener both stay on.
        Host.RunFrames(2);
        AudioListener first = On<AudioListener>(Scenes.Make("First", null, typeof(AudioListener)));

        Host.RunFrames(1);
        Assert.False(first.enabled);
        first.enabled = true;
        AudioListener second = On<AudioListener>(Scenes.Make("Second", null, typeof(AudioListener)));
        Host.RunFrames(2);
        Assert.True(first.enabled && second.enabled);
    }

    [Fact]
    public void VersionLabelShowsVersionBundleCodeAndQualityLevel()
    {
        TestHost.Reset();
        // The label joins v with the version, the bundle code in brackets and Q with the quality
        // level: v2.1.0 (210) Q3.
        QualitySettings.SetQualityLevel(3);
        PublishSettingsController settings = Make<PublishSettingsController>("Settings");
        settings.platform = new PublishingPlatform { applicationVersion = "2.1.0", bundleCodeVersion = "210" };
        settings.gameObject.SetActive(true);
        // TextMesh and VersionDisplay sit on one object, so the display writes to its own mesh.
        TextMesh label = On<TextMesh>(Scenes.Make("Version", null, typeof(TextMesh), typeof(VersionDisplay)));

        Host.RunFrames(1);

        Assert.Equal("v2.1.0 (210) Q3", label.text);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, true)]
    [InlineData(RuntimePlatform.IPhonePlayer, true)]
    [InlineData(RuntimePlatform.WP8Player, true)]
    [InlineData(RuntimePlatform.TizenPlayer, true)]
    [InlineData(RuntimePlatform.BlackBerryPlayer, true)]
    [InlineData(RuntimePlatform.WindowsPlayer, false)]
    [InlineData(RuntimePlatform.OSXEditor, false)]
    public void OnlyHandheldPlatformsAreMobile(RuntimePlatform platform, bool mobile)
    {
        // Android, iPhone, WP8, Tizen and BlackBerry players count as mobile; the Windows player
        // and the macOS editor do not.
        TestHost.Reset();
        Application.platform = platform;
        Assert.Equal(mobile, DevicePlatform.IsMobile());
    }

    static OtimizaHud EditModeHud(string backgroundName)
    {
        TestHost.Reset();
        // isPlaying is false, so the tool runs its edit-mode path when its flags are ticked.
        Application.isPlaying = false;
        // The root carries its own Image, which the tool clears instead of swapping.
        OtimizaHud tool = Scenes.Make("Hud", null, typeof(Image), typeof(OtimizaHud)).GetComponent<OtimizaHud>();
        // The sprite names let the asserts tell which replacement was used: Blank for a missing
        // sprite, the background name for backgrounds and Atlas for uisprite names.
        tool.whenNull = new Sprite { name = "Blank" };
        tool.whenBackground = new Sprite { name = backgroundName };
        tool.whenUISprite = new Sprite { name = "Atlas" };
        return tool;
    }

    [Fact]
    public void OtimizaHudTickedInEditModeSwapsEveryChildsSpriteAndFont()
    {
        OtimizaHud tool = EditModeHud("Bg");
        // Icon has only a UIBitmapFont while Inner has an Image and a font, so two fonts change
        // but only one image is swapped. Inner's missing sprite becomes Blank and its font index
        // ends at 2.
        GameObject icon = Scenes.Make("Icon", tool.transform, typeof(UIBitmapFont));
        Image inner = On<Image>(Scenes.Make("Inner", icon.transform, typeof(Image), typeof(UIBitmapFont)));
        icon.SetActive(true);
        tool.gameObject.SetActive(true);

        // Ticking both flags runs the sprite swap and the font change in the next frame, after
        // which both flags read false.
        tool.executar = tool.exec_changeFont = true;
        string printed = PrintedInFrame();

        // The tool prints its font count and its image count (Qtde) to the console.
        Assert.Contains("Mudou 2 fontes!", printed);
        Assert.Contains("Qtde: 1", printed);
        Assert.Equal("Blank", inner.sprite.name);
        Assert.Null(tool.GetComponent<Image>().sprite);
        Assert.Equal(2, inner.GetComponent<UIBitmapFont>().fontIndex);
        Assert.False(tool.executar || tool.exec_changeFont);
    }

    [Theory]
    [InlineData(null, "Bg", 1, "Blank")]
    [InlineData("Panel_Background", "Bg", 1, "Bg")]
    [InlineData("Panel_Background", "UISprite_Bg", 1, "UISprite_Bg")]
    [InlineData("Button_uisprite", "Bg", 1, "Atlas")]
    [InlineData("Icon", "Bg", 0, "Icon")]
    public void OtimizaHudCountsEachSwapOfAnImage(string sprite, string backgroundName, int count, string result)
    {
        // A null sprite becomes Blank, and Panel_Background takes the background sprite even when
        // that sprite's name holds UISprite. A uisprite name takes the atlas; Icon is left as it
        // is and not counted.
        OtimizaHud tool = EditModeHud(backgroundName);
        Image image = On<Image>(Scenes.Make("Image", tool.transform, typeof(Image)));
        image.sprite = sprite == null ? null : new Sprite { name = sprite };
        tool.gameObject.SetActive(true);

        tool.executar = true;

        // The count printed is the number of images swapped in that frame, 1 or 0 here.
        Assert.Contains("Qtde: " + count, PrintedInFrame());
        Assert.Equal(result, image.sprite.name);
    }
}
