/*
 * xUnit tests that build the trainer, the light and instrument HUDs, the shadow and the menu
 * preview, then step simulated time and assert on the resulting hierarchy, components and static
 * fields. Each test begins with TestHost.Reset, directly or through its helper, and only then sets
 * static values such as ShadowManager.altitudeShadow or the GameCamera flags. Time moves only when
 * a test calls Host.RunFrames, Host.RunSeconds or Host.Step, so each assertion depends on how many
 * frames or seconds ran before it. Most tests end by requiring Host.Errors to be empty, so an
 * error logged during the run fails them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static AircraftBuilder;
using static JoystickCockpit;
using Object = UnityEngine.Object;

public class AircraftTests
{
    /// <summary>
    /// Clones the prefab at the Resources path, so each test changes its own instance and not the
    /// loaded asset.
    /// </summary>
    static GameObject Load(string path) => Object.Instantiate(Resources.Load<GameObject>(path));
    /// <summary>
    /// Active on return, unlike a bare Scenes.Make, which the flare and instrument tests keep
    /// inactive until their children or setup are in place.
    /// </summary>
    static GameObject Made(string name, Transform parent, params Type[] types)
    {
        GameObject go = Scenes.Make(name, parent, types);
        go.SetActive(true);
        return go;
    }

    /// <summary>The trainer model with its parts registered as the aircraft builder's editor does.</summary>
    static TGAircraftCreator RegisteredModel(string panel = "CSA_SPEED")
    {
        TestHost.Reset();
        var creator = Load("AircraftCreator/Models/Trainer").GetComponent<TGAircraftCreator>();
        GameObject Part(string path) => creator.transform.Find("_model/" + path).gameObject;
        // Renames the speed panel to the argument before it is registered at the
        // addToCockpitPainel call, so the cockpit theory can test which instrument a given name
        // selects.
        Part("cabine_low/CSA_SPEED").name = panel;
        // Glass and the wing light are registered as meshes too; the install test expects both
        // dropped from lstMeshsAvioesVetor.
        foreach (string mesh in new[] { "Body", "cabine", "cabine_low", "Glass", "Wing_L[LIGHT_RED]" }) creator.addToMeshAvioes(Part(mesh));
        foreach (string light in new[] { "Wing_L[LIGHT_RED]", "Wing_R[LIGHT_GREEN]", "Tail[LIGHT_BLINK][LIGHT_TRANSPONDER]", "Nose[LIGHT_FAROL]" }) creator.addToLights(Part(light));
        creator.addToEngines(Part("Engine"));
        creator.addToCockpitPainel(Part("cabine_low/" + panel));
        creator.addToCockpitPainel(Part("cabine_low/CSA_COMPASS_MINI"));
        creator.addToRotatingWheels(Part("Wheel"));
        creator.addToGlass(Part("Glass"));
        creator.addToCromo(Part("Exhaust"));
        return creator;
    }

    [Fact]
    public void InstallFitsEnginesSoundsLightsPanelsMaterialsShadowAndLightManager()
    {
        TGAircraftCreator creator = RegisteredModel();
        Transform model = creator.transform.Find("_model");

        creator.install();
        // One frame is stepped after install so that start-up work, such as the panel merge
        // checked below, has run.
        Host.RunFrames(1);

        // The engine part is expected to get a turbine clone scaled 1.2 and wired to the creator's
        // own TGEnginesManager, and to lose its MeshRenderer.
        var turbine = model.Find("Engine/ENGINE_HELICE2(Clone)").GetComponent<TurbineManager>();
        Assert.Equal(1.2f, turbine.transform.localScale.x, 4);
        Assert.Same(creator.GetComponent<TGEnginesManager>(), turbine.engineManager);
        Assert.Equal("Engine_Starter Engine_Off", turbine.starter.clip.name + " " + turbine.turningOff.clip.name);
        Assert.Equal("TG_Explosion", creator.soundExplosion.GetComponent<AudioSource>().clip.name);
        Assert.Null(model.Find("Engine").GetComponent<MeshRenderer>());

        // The four light parts yield seven lights, all under the left wing's canvas: each wing
        // part gets its colour plus a LIGHT_BLINK, the tail gets one light per tag, and the nose
        // gets LIGHT_FAROL.
        LightBlinking[] lights = model.Find("Wing_L[LIGHT_RED]/CanvasLight(Clone)").GetComponentsInChildren<LightBlinking>();
        Assert.Equal("LIGHT_RED LIGHT_BLINK LIGHT_GREEN LIGHT_BLINK LIGHT_BLINK LIGHT_TRANSPONDER LIGHT_FAROL", string.Join(" ", lights.Select(l => l.name)));
        // Only the two blinks added to the wings are strobes, and only the first four lights, the
        // wing ones, project on the floor.
        Assert.Equal(new[] { false, true, false, true, false, false, false }, lights.Select(l => l.isStrobe));
        Assert.Equal(new[] { true, true, true, true, false, false, false }, lights.Select(l => l.projectOnFloor));
        Assert.All(lights, l => Assert.True(l.isBigFlare && l.transform.localScale.x == 0.08f));

        // Start put both panels under one PainelCanvas where the first one was.
        Transform canvas = model.Find("cabine_low/PainelCanvas(Clone)");
        // Each child's name is the panel name followed by its scale, which the next two assertions
        // check: 0.002 for the upright speed panel, 0.003 for the flat compass.
        Assert.Equal(new[] { "CSA_SPEED0.002", "CSA_COMPASS_MINI0.003" }, canvas.Cast<Transform>().Select(t => t.name));
        Transform upright = canvas.GetChild(0).GetChild(0), flat = canvas.GetChild(1).GetChild(0);
        Assert.Equal(new Vector3(0.002f, 0.002f, 1), upright.localScale);
        Assert.Equal(new Vector3(0.003f, 0.003f, 1), flat.localScale);
        Assert.Same(creator.gameObject, upright.GetComponent<PainelCockpit>().aircraft);

        Assert.True(model.Find("cabine_low").gameObject.activeSelf);
        string Material(string part) => model.Find(part).GetComponent<MeshRenderer>().sharedMaterial.name;
        // The yoke is never registered, yet it is still expected to get WheelPilot; the glass gets
        // a per-renderer instance of its material.
        Assert.Equal("WheelPilot WheelMaterial Glass (Instance) Cromo", string.Join(" ", new[] { "cabine_low/Yoke", "Wheel", "Glass", "Exhaust" }.Select(Material)));
        Transform shadow = creator.transform.Find("AircraftShadow(Clone)");
        Assert.Equal(6f, shadow.GetComponentInChildren<Camera>().orthographicSize);
        Assert.Equal(10f, shadow.GetComponentInChildren<ShadowManager>().transform.localScale.x);
        Assert.Null(creator.transform.Find("Destroyed/Debris").GetComponent<RotatingWheels>());

        Assert.NotNull(creator.transform.Find("Cog/AircraftReflectionProbe(Clone)").GetComponent<ReflectionProbe>());
        var lightManager = creator.GetComponent<TGLightManager>();
        Assert.Equal("cabine cabine_low", lightManager.cabine.name + " " + lightManager.cabineLow.name);
        // The glass and the light mesh without a renderer are dropped from the airplane meshes.
        Assert.Equal(new[] { "Body", "cabine", "cabine_low" }, creator.lstMeshsAvioesVetor.Select(m => m.name));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// A key with a suffix still matches (BOEING_RADIO_panel); with two keys the expected
    /// instrument is not always the one written first (CSA_ALTIMETER BOEING_ENGINE gives
    /// BOEING_ENGINE); a name with no key (Clock) falls back to CSA_SPEED.
    /// </summary>
    [Theory]
    [InlineData("BOEING_RADIO_panel", "BOEING_RADIO")]
    [InlineData("CSA_ALTIMETER BOEING_ENGINE", "BOEING_ENGINE")]
    [InlineData("CSA_ROLL CSA_SPEED", "CSA_ROLL")]
    [InlineData("Clock", "CSA_SPEED")]
    public void CockpitPanelGetsTheInstrumentOfTheFirstKeyInItsName(string panel, string instrument)
    {
        TGAircraftCreator creator = RegisteredModel(panel);

        creator.install();

        // The instrument is expected as the first child of the first registered panel, the renamed
        // one.
        Assert.Equal(instrument + "(Clone)", creator.lstCockpitPanelVetor[0].transform.GetChild(0).name);
    }

    /// <summary>The game HUD's lights panel, its toggles on, the sky at the hour and the trainer.</summary>
    static (HUDLights hud, GameObject plane) LightsPanel(float hour)
    {
        TestHost.Reset();
        // The sky is made before the HUD and the plane so that its hour is already set when they
        // first run; 0.3 s then gives the HUD time to find the aircraft.
        Made("Sky", null, typeof(TOD_Sky)).GetComponent<TOD_Sky>().hour = hour;
        HUDLights hud = Scenes.LightsPanel(null);
        GameObject plane = Load("Prefabs/c172");
        Host.RunSeconds(0.3f);
        return (hud, plane);
    }

    /// <summary>
    /// Only active lights count, since GetComponentsInChildren is called without includeInactive,
    /// so a group that is switched off drops out; Distinct merges the several LIGHT_BLINK objects
    /// into one name.
    /// </summary>
    static string Lit(GameObject plane) =>
        string.Join(",", plane.GetComponentsInChildren<LightBlinking>().Select(l => l.name).Distinct().OrderBy(n => n));

    [Fact]
    public void LightsPanelFindsTheAircraftAndFlipsAGroupPerToggleTap()
    {
        (HUDLights hud, GameObject plane) = LightsPanel(22f);
        Material material = plane.GetComponent<TGLightManager>().materialAviao;
        // Passing true finds the landing light even once it is switched off.
        Light landing = plane.GetComponentInChildren<Light>(true);
        Assert.Equal("LIGHT_BLINK,LIGHT_FAROL,LIGHT_GREEN,LIGHT_RED,LIGHT_TRANSPONDER", Lit(plane));
        // At hour 22 every group is on, the passenger toggle included, and the cabin material's
        // _Lights is 1.
        Assert.True(landing.enabled && hud.togglePassanger.isOn && material.GetFloat("_Lights") == 1);

        hud.toggleLanding.isOn = false;
        hud.togglePassanger.isOn = false;
        hud.toggleNoSmoke.isOn = false;

        // Switching the landing toggle off removes only LIGHT_FAROL from the set; after the three
        // taps the seat-belt sound is expected to be playing.
        Assert.Equal("LIGHT_BLINK,LIGHT_GREEN,LIGHT_RED,LIGHT_TRANSPONDER", Lit(plane));
        Assert.False(landing.enabled);
        Assert.Equal(0f, material.GetFloat("_Lights"));
        Assert.True(plane.GetComponent<TGPlaneSoundControl>().SeatBelt.isPlaying);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// At noon the full set is LIGHT_BLINK,LIGHT_FAROL,LIGHT_GREEN,LIGHT_RED,LIGHT_TRANSPONDER;
    /// toggle 0 removes green and red, 2 removes the blink and 3 the transponder.
    /// </summary>
    [Theory]
    [InlineData(0, "LIGHT_BLINK,LIGHT_FAROL,LIGHT_TRANSPONDER")]
    [InlineData(2, "LIGHT_FAROL,LIGHT_GREEN,LIGHT_RED,LIGHT_TRANSPONDER")]
    [InlineData(3, "LIGHT_BLINK,LIGHT_FAROL,LIGHT_GREEN,LIGHT_RED")]
    public void EachToggleFlipsOnlyItsGroupAndPassengerLightsStartOffByDay(int toggle, string lit)
    {
        (HUDLights hud, GameObject plane) = LightsPanel(12f);

        // The index follows the order of the Toggle components under the HUD.
        hud.GetComponentsInChildren<Toggle>()[toggle].isOn = false;

        Assert.Equal(lit, Lit(plane));
        Assert.False(hud.togglePassanger.isOn || plane.GetComponent<TGLightManager>().materialAviao.GetFloat("_Lights") == 1);
    }

    [Fact]
    public void NightfallSwitchesTheCabinLightsOnThroughThePassengerToggle()
    {
        (HUDLights hud, GameObject plane) = LightsPanel(12f);

        Object.FindObjectOfType<TOD_Sky>().hour = 22f;
        // After the hour is moved to night, 3 s are enough for the passenger toggle to switch
        // itself on and the cabin material to light.
        Host.RunSeconds(3f);

        Assert.True(hud.togglePassanger.isOn);
        Assert.Equal(1f, plane.GetComponent<TGLightManager>().materialAviao.GetFloat("_Lights"));
    }

    /// <summary>
    /// Patterns are seconds on, off, on, and so on: a strobe blink flashes twice (0.1 on, 0.1 off,
    /// 0.1 on) before its 1.2 s gap, a plain blink or transponder flashes once, and an empty
    /// pattern means steady.
    /// </summary>
    [Theory]
    [InlineData("LIGHT_BLINK", true, "1,1,1", "0.1,1.2,0.1,0.1,0.1,1.2")]
    [InlineData("LIGHT_BLINK", false, "1,1,1", "0.1,1.2,0.1")]
    [InlineData("LIGHT_TRANSPONDER", false, "1,0,0", "0.1,1.2,0.1")]
    [InlineData("LIGHT_GREEN", false, "0,1,0", "")]
    public void LightsTakeTheirColourAndBlinkPatternFromTheirName(string name, bool strobe, string rgb, string pattern)
    {
        TestHost.Reset();
        GameObject light = Load("AircraftCreator/Lights/AIRCRAFT_LIGHT_OPTIMIZED");
        light.name = name;
        light.GetComponent<LightBlinking>().isStrobe = strobe;
        Image quad = light.transform.Find("Quad").GetComponent<Image>();
        // One 0.01 s frame sets the quad's first state before sampling starts.
        Host.RunFrames(1, 0.01f);

        // The seconds the quad stays on, off, on... from the first time it comes on.
        var spans = new List<string>();
        bool on = quad.enabled;
        // -1 means not started: a falling edge before the first rising edge records nothing, and
        // the first rising edge only starts the clock.
        float since = -1;
        // 380 steps of 0.01 s cover 3.8 s, enough for two strobe cycles of 2.8 s only partly, but
        // the six spans checked fit after the first flash.
        for (int i = 0; i < 380; i++)
        {
            Host.Step(0.01f);
            if (quad.enabled == on) continue;
            on = quad.enabled;
            // One decimal in the invariant culture absorbs float step error and keeps a dot as
            // separator, so 0.1 never prints as 0,1.
            if (since >= 0) spans.Add((Time.time - since).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture));
            if (since >= 0 || on) since = Time.time;
        }

        float[] c = rgb.Split(',').Select(float.Parse).ToArray();
        Assert.Equal(new Color(c[0], c[1], c[2]), quad.color);
        // Only as many spans as expected are compared. For green, "" splits into one empty entry,
        // so Take(1) of no spans gives "", and any change of state would fail.
        Assert.Equal(pattern, string.Join(",", spans.Take(pattern.Split(',').Length)));
    }

    /// <summary>
    /// With the floor at -3 the light stands 9, 4 and 15 above it: the first two glow, at scales
    /// 300 and 150 (the second a strobe), while the last stays dark at scale 1.
    /// </summary>
    [Theory]
    [InlineData(6f, false, true, 300f)]
    [InlineData(1f, true, true, 150f)]
    [InlineData(12f, false, false, 1f)]
    public void ALowLightGlowsOnTheFloorAtTheShadowHeight(float height, bool strobe, bool glows, float size)
    {
        TestHost.Reset();
        // Set after the reset and before the light is loaded; it is the floor height the glow is
        // expected to sit at.
        ShadowManager.altitudeShadow = -3f;
        GameObject light = Load("AircraftCreator/Lights/AIRCRAFT_LIGHT_OPTIMIZED");
        light.name = "LIGHT_RED";
        light.transform.position = new Vector3(4, height, 2);
        light.GetComponent<LightBlinking>().projectOnFloor = true;
        light.GetComponent<LightBlinking>().isStrobe = strobe;

        Host.RunSeconds(1.1f);

        Transform floor = light.transform.Find("Floor");
        Assert.Equal(glows, floor.GetComponent<Image>().enabled);
        Assert.Equal(size, floor.localScale.x, 3);
        // A glowing floor sits straight under the light at the shadow height: (4, -3, 2).
        Assert.True(!glows || floor.position == new Vector3(4, -3, 2));
    }

    [Fact]
    public void FlareScalesBlinksAndTurnsWithTheGameCamera()
    {
        TestHost.Reset();
        GameObject wing = Scenes.Make("Wing");
        GameObject flare = Scenes.Make("Flare", wing.transform, typeof(LightManager));
        var manager = flare.GetComponent<LightManager>();
        (manager.aircraftSize, manager.blinkTime, manager.isFarol) = (20, 1, true);
        GameObject quad = Made("Quad", flare.transform, typeof(MeshRenderer));
        Made("Farol", flare.transform, typeof(Light));
        Made("Camera", null, typeof(Camera), typeof(GameCamera)).transform.rotation = Quaternion.Euler(0, 90, 0);
        flare.SetActive(true);
        // The flare and then the wing are activated only after every child exists.
        wing.SetActive(true);

        // The first 1.1 s are skipped; then 100 steps of 0.01 s count the frames in which the quad
        // is on, about a tenth of one second.
        Host.RunSeconds(1.1f, 0.01f);
        int lit = 0;
        for (int i = 0; i < 100; i++)
        {
            Host.Step(0.01f);
            lit += quad.activeSelf ? 1 : 0;
        }

        Assert.Equal(Vector3.one * 2, flare.transform.localScale);
        Assert.Same(wing.transform, wing.GetComponentInChildren<Light>().transform.parent);
        Assert.InRange(lit, 9, 11);
        // The camera looks along +x, so a flare turned toward it faces along -x.
        Assert.True(Vector3.Distance(Vector3.left, flare.transform.forward) < 1e-4f);
    }

    /// <summary>The HUD's instrument panel, 400 wide, and the aircraft that setup makes.</summary>
    static Transform[] Instruments(Action setup)
    {
        TestHost.Reset();
        // The panel stays inactive until setup has made the aircraft, then four frames run before
        // it is moved.
        GameObject panel = Scenes.Make("Instruments", null, typeof(RectTransform), typeof(HUDInstrumentsAirplane));
        panel.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 200);
        setup();
        panel.SetActive(true);
        Host.RunFrames(4);
        // Both camera flags are cleared first, since move is expected to do nothing in the
        // passenger or cockpit view.
        GameCamera.isCameraPassanger = GameCamera.isCameraCockpit = false;
        panel.GetComponent<HUDInstrumentsAirplane>().move(true);
        return panel.transform.Cast<Transform>().ToArray();
    }

    [Fact]
    public void InstrumentsLineUpBelowAndSlideUpThenHideWhenMovedUp()
    {
        Transform[] instruments = Instruments(() => Load("Prefabs/learjet"));

        Assert.Equal("LEARJET_ALT_SPEED(Clone) LEARJET_GPS_ENGINE(Clone) BOEING_COMPASS(Clone)", string.Join(" ", instruments.Select(t => t.name)));
        // The learjet's three instruments are spaced 480 apart, and move(true) is expected to drop
        // them below -1400 and deactivate them.
        Assert.Equal(new[] { -280f, 200f, 680f }, instruments.Select(t => t.localPosition.x));
        Assert.All(instruments, t => Assert.True(t.localPosition.y < -1400 && t.localScale.x == 1.5f && !t.gameObject.activeSelf));
        var hud = instruments[0].parent.GetComponent<HUDInstrumentsAirplane>();
        hud.move(false);
        // move(false) and 300 frames bring them back up to y 0 and active; the two later
        // move(true) calls, in passenger and then cockpit view, must leave them there.
        Host.RunFrames(300);
        // Not moved in the passenger or cockpit view.
        GameCamera.isCameraPassanger = true;
        hud.move(true);
        (GameCamera.isCameraPassanger, GameCamera.isCameraCockpit) = (false, true);
        hud.move(true);
        GameCamera.isCameraCockpit = false;
        Assert.All(instruments, t => Assert.True(t.localPosition.y == 0 && t.gameObject.activeSelf));
    }

    /// <summary>
    /// A Cessna and the WW2 plane get the CSA set whatever the cockpit; for a jet the cockpit picks
    /// the learjet or the Boeing set.
    /// </summary>
    [Theory]
    [InlineData(AircraftPadrao.Cessna, JOYSTICK_CESSNA, "CSA_SPEED CSA_ALTIMETER CSA_INC")]
    [InlineData(AircraftPadrao.Jato, JOYSTICK_AIRBUS, "LEARJET_ALT_SPEED LEARJET_GPS_ENGINE BOEING_COMPASS")]
    [InlineData(AircraftPadrao.Jato, JOYSTICK_BOEING, "BOEING_ALT_SPEED BOEING_COMPASS BOEING_ENGINE")]
    [InlineData(AircraftPadrao.WW2, JOYSTICK_BOEING, "CSA_SPEED CSA_ALTIMETER CSA_INC")]
    public void InstrumentsArePickedByAircraftTypeThenCockpit(AircraftPadrao type, JoystickCockpit cockpit, string names)
    {
        Transform[] instruments = Instruments(() =>
        {
            var info = Made("Plane", null, typeof(TGPlaneControl), typeof(AircraftInfo)).GetComponent<AircraftInfo>();
            (info.aircraftType, info.cockpitType) = (type, cockpit);
        });

        Assert.Equal(names, string.Join(" ", instruments.Select(t => t.name.Replace("(Clone)", ""))));
    }

    /// <summary>The trainer at the height over a ground whose top is at 5, its shadow initialized.</summary>
    static GameObject ShadowedPlane(float height, bool grounded, float altimeter)
    {
        TestHost.Reset();
        // A box of height 10 centred on the origin has its top at y 5, the ground height the
        // shadow assertions expect.
        Made("Ground", null, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(1000, 10, 1000);
        GameObject plane = Load("Prefabs/c172");
        plane.transform.position = new Vector3(100, height, 50);
        plane.transform.rotation = Quaternion.Euler(0, 30, 0);
        var control = plane.GetComponent<TGPlaneControl>();
        (control.grounded, control.altimeterAltitude) = (grounded, altimeter);
        plane.GetComponentInChildren<ShadowManager>().Initialize();
        return plane;
    }

    [Fact]
    public void ShadowLiesFlatOnTheGroundUnderThePlane()
    {
        var shadow = ShadowedPlane(20, true, 0).GetComponentInChildren<ShadowManager>();

        Host.RunSeconds(0.3f);

        // The shadow rig is expected to be detached to the scene root, its camera off, and to lie
        // at (100, 5, 50), flat and turned with the plane's 30 degree yaw.
        Assert.Null(shadow.transform.parent.parent);
        Assert.False(shadow.transform.parent.GetComponentInChildren<Camera>().enabled);
        Assert.True(shadow.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(new Vector3(100, 5, 50), shadow.transform.position);
        Assert.True(Vector3.Distance(Quaternion.Euler(90, 30, 0) * Vector3.up, shadow.transform.up) < 1e-4f);
    }

    /// <summary>
    /// Grounded, the height changes on frame 2 and not 1; in the air at altimeter 30, on frame 50
    /// and not 49. At altimeter 300 it is 0 after one frame, and at 800 with the plane at 850 it is
    /// 850.
    /// </summary>
    [Theory]
    [InlineData(true, 0f, 20f, -1f, 1, -1f)]
    [InlineData(true, 0f, 20f, -1f, 2, 5f)]
    [InlineData(false, 30f, 20f, -1f, 49, -1f)]
    [InlineData(false, 30f, 20f, -1f, 50, 5f)]
    [InlineData(false, 300f, 20f, -1f, 1, 0f)]
    [InlineData(false, 800f, 850f, 900f, 1, 850f)]
    public void ShadowHeightIsRaycastEverySecondFrameGroundedAndEveryFiftiethInTheAir(bool grounded, float altimeter, float height, float start, int frames, float expected)
    {
        ShadowedPlane(height, grounded, altimeter);
        // Set after the helper, whose reset and Initialize run first, so that -1 or 900 is the
        // value the frames start from.
        ShadowManager.altitudeShadow = start;

        Host.RunFrames(frames);

        Assert.Equal(expected, ShadowManager.altitudeShadow);
    }

    /// <summary>The menu opened on the trainer, run to the frame its preview started the camera show.</summary>
    static void MenuPreview(Action<string> loaded = null)
    {
        TestHost.Reset();
        // The stored group and airplane make the menu open on the trainer.
        PlayerPrefsHelper.SetLastAirplaneGroup("general");
        PlayerPrefsHelper.SetLastAirplane("c172");
        // Subscribed before LoadScene, so the callback sees MenuScene load before its first frame.
        Host.SceneLoaded += loaded;
        SceneManager.LoadScene("MenuScene");
        // Steps 0.02 s at a time, at most 100 times (2 s), until the main camera leaves its 60
        // degree field of view, the sign that the camera show has started.
        for (int i = 0; i < 100 && Camera.main.fieldOfView == 60; i++) Host.Step(0.02f);
    }

    static bool FacesPreview() =>
        Vector3.Dot(Camera.main.transform.forward, (new Vector3(0, 2000, 0) - Camera.main.transform.position).normalized) > 0.999f;

    [Fact]
    public void MenuPreviewSwapsInTheSelectedAircraftFrozenWithItsSystemsOff()
    {
        MenuPreview();

        Object.FindObjectsOfType<MenuButtonAirplane>().First(a => a.airplaneName == "learjet").OnClick();
        Host.RunSeconds(1f);

        // Clicking the learjet must replace the trainer, leaving one aircraft, placed at the
        // preview spot and scaled 60/17, about 3.529.
        AircraftInfo info = Assert.Single(Object.FindObjectsOfType<AircraftInfo>());
        Assert.Equal("learjet(Clone)", info.name);
        Assert.Equal(new Vector3(0, 2000, 0), info.transform.position);
        Assert.Equal(60f / 17f, info.transform.localScale.x, 4);
        Assert.True(info.GetComponent<Rigidbody>().isKinematic && !info.GetComponent<GearManager>().gearDown);
        Assert.True(Object.FindObjectOfType<ShadowManager>() == null && Object.FindObjectOfType<LightBlinking>() == null);
        Assert.Null(GameObject.Find("CAMERAS"));
        var lights = info.GetComponent<TGLightManager>();
        Assert.True(!lights.cabine.activeSelf && lights.cabineLow.activeSelf && lights.materialAviao.GetFloat("_Lights") == 0);
        Assert.All(info.GetComponentsInChildren<TurbineManager>(), t => Assert.True(t.percentPower == 1 && !t.IsInvoking()));
        Assert.Equal(1f, info.GetComponent<AirplaneController>().throttle);
        Assert.Equal(info.transform.position, Object.FindObjectOfType<ReflectionProbe>().transform.position);
        Image loading = GameObject.Find("LoadingAirplanePanel").GetComponent<Image>();
        // crossFadeAlpha is the alpha the loading panel last faded toward; 0 with raycastTarget
        // off means it is hidden and no longer blocks clicks.
        Assert.True(loading.crossFadeAlpha == 0 && !loading.raycastTarget);
        Assert.True(FacesPreview());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CameraShowTakesEachShotInTurnAroundThePreview()
    {
        MenuPreview();
        CameraAnimation[] shots = Object.FindObjectOfType<CameraAnimationController>().cameraAnimations;
        var taken = new List<string>();

        // Each pass runs 4 s, samples the single enabled shot, then runs 4 s more, so samples are
        // 8 s apart.
        for (int i = 0; i < 9; i++)
        {
            Host.RunSeconds(4f, 0.05f);
            // Substring(6) drops the first six characters of the shot's type name, which the
            // expected list leaves out.
            taken.Add(Assert.Single(shots, s => s.enabled).GetType().Name.Substring(6));
            Assert.True(FacesPreview());
            Host.RunSeconds(4f, 0.05f);
        }

        // Eight distinct shots, then Front again, so the show wraps around after the eighth.
        Assert.Equal("Front Back FrontSide RotateBackwards BackAlternate Foward RotateTop FlyLeft Front", string.Join(" ", taken));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Each row gives a fixed shot's start as offsets from the preview (x, height above 2000, z)
    /// and its field of view.
    /// </summary>
    [Theory]
    [InlineData(0, 37.05f, 18.65f, 64.47f, 15f)]
    [InlineData(1, -87.4f, 64.9f, -91.1f, 20f)]
    [InlineData(2, -22.05235f, 56.38491f, 142.6327f, 15f)]
    [InlineData(3, 95.67728f, 45.3973f, -65.49682f, 20f)]
    [InlineData(4, -85.02218f, 51f, -193.8261f, 15f)]
    [InlineData(5, 199.729f, 74.56721f, -104.9677f, 20f)]
    [InlineData(6, 47.85692f, 82.20704f, 108.6002f, 15f)]
    [InlineData(7, 146.6059f, 56.67799f, -13.59322f, 15f)]
    public void AFixedShotStartsAtItsPlaceAboveThePreviewAndKeepsMoving(int index, float x, float above, float z, float fieldOfView)
    {
        // On load the controller is told to use the given shot index, before the preview starts
        // the show.
        MenuPreview(scene => (Object.FindObjectOfType<CameraAnimationController>().useCameraIndex,
            Object.FindObjectOfType<CameraAnimationController>().cameraIndex) = (true, index));
        Vector3 start = Camera.main.transform.position;

        // The start must lie within 0.01 of the row's point.
        Assert.True(Vector3.Distance(new Vector3(x, 2000 + above, z), start) < 0.01f);
        Assert.Equal(fieldOfView, Camera.main.fieldOfView);
        Host.RunSeconds(10f, 0.05f);
        CameraAnimation[] shots = Object.FindObjectOfType<CameraAnimationController>().cameraAnimations;
        Assert.Same(shots[index], Assert.Single(shots, s => s.enabled));
        // After 10 s the chosen shot must still be the only one enabled, the camera must have
        // moved more than one unit, and it must still face the preview.
        Assert.True(Vector3.Distance(start, Camera.main.transform.position) > 1f && FacesPreview());
    }
}
