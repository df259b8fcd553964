/*
 * Drives the cockpit HUD of the game scene and checks how the throttle slider, engine panel, phone
 * tilt, on-screen stick, key axes and autopilot become the aircraft controller's throttle and
 * stick inputs. Each test calls Fly, which resets the host, loads the city, airplane and mission
 * definitions into the game manager's statics, loads GameScene and runs it for half a second
 * before returning the HUD throttle. The constructor and Dispose reset the same static input
 * state: the accelerometer flag, the autopilot flag, the joystick axes, the acceleration and the
 * calibration. So every test starts and ends from neutral controls. Theories vary the aircraft,
 * extra engine copies, platform and input values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class CockpitTests : IDisposable
{
    /// <summary>
    /// Runs the same reset as Dispose, so a test starts from the reset statics whatever ran before
    /// it.
    /// </summary>
    public CockpitTests() => Dispose();

    public void Dispose()
    {
        JoystickManche.usingAccelerometer = true;
        HUDAutoPilot.autoPilotOn = false;
        Joystick.JoyX = Joystick.JoyY = 0;
        Input.acceleration = Vector3.zero;
        // Calibrate runs after the acceleration is zeroed, so the neutral it records is the zero
        // vector and not the tilt the last test left.
        CalibrationManager.Calibrate();
    }

    /// <summary>
    /// The game scene of the aircraft's first mission, with the statics set as the play button sets
    /// them; prefs runs before the scene loads, setup on the spawned aircraft before the HUD finds it.
    /// </summary>
    static HUDThrottle Fly(string airplane = "c172", Action prefs = null, Action<GameObject> setup = null)
    {
        // The reset comes first, so anything prefs changes is not wiped before the scene starts.
        TestHost.Reset();
        prefs?.Invoke();
        // The city list is static and is cleared before loading, so repeated flights do not append
        // duplicate cities for First to find.
        MenuController.citiesDefinitions.Clear();
        ObjectDefinition.LoadXmlIntoList(Resources.Load<TextAsset>("Menu/Data/Cities/Cities").text, MenuController.citiesDefinitions);
        var airplanes = new List<DefinitionAirplane>();
        // Both airplane groups are loaded so any aircraft in either can be named; First throws if
        // the name is in neither.
        foreach (string group in new[] { "general", "airliner" })
        {
            ObjectDefinition.LoadXmlIntoList(Resources.Load<TextAsset>("Menu/Data/Airplanes/" + group + "_airplanes").text, airplanes);
        }
        var missions = new List<DefinitionMission>();
        // The mission file name is built from the airplane name: "c172" reads
        // Menu/Data/Missions/c172_riverton_missions, and missions[0] is the first mission listed
        // there.
        ObjectDefinition.LoadXmlIntoList(Resources.Load<TextAsset>("Menu/Data/Missions/" + airplane + "_riverton_missions").text, missions);
        TGGameManager.currentAirplane = airplanes.First(a => a.name == airplane);
        TGGameManager.currentMission = missions[0];
        TGGameManager.currentCityDefinition = MenuController.citiesDefinitions.First(c => c.name == "riverton");
        SceneManager.LoadScene("GameScene");
        // One frame lets the scene spawn the aircraft into TGGameManager.airplane, so setup has an
        // aircraft to change.
        Host.RunFrames(1);
        setup?.Invoke(TGGameManager.airplane);
        Host.RunSeconds(0.5f);
        return Object.FindObjectOfType<HUDThrottle>();
    }

    /// <summary>
    /// Clones the aircraft's first TurbineManager object count times under the same parent, so the
    /// HUD finds count more turbines; with 0 the aircraft is unchanged, and a b737 with 2 extra
    /// shows four levers.
    /// </summary>
    static Action<GameObject> ExtraEngines(int count) => aircraft =>
    {
        Transform engine = aircraft.GetComponentInChildren<TurbineManager>().transform;
        for (int i = 0; i < count; i++)
        {
            Object.Instantiate(engine.gameObject, engine.parent);
        }
    };

    static HUDEngine Engines => Object.FindObjectOfType<HUDEngine>();
    static ReverseManager Reverse(HUDThrottle t) => t.airplaneController.GetComponent<ReverseManager>();
    /// <summary>
    /// Packs aileron, elevator and rudder as x, y and z, so a whole stick position is checked in
    /// one assert.
    /// </summary>
    static Vector3 Stick(AirplaneController c) => new Vector3(c.inputAileron, c.inputElevator, c.inputRudder);

    [Fact]
    public void ThrottleTurnsTheSliderIntoThrustAndReverseAndRunsTheTutorials()
    {
        HUDThrottle throttle = Fly();
        // On a first flight the tutorial pref reads 1 and the phantom hand sits under the throttle
        // tutorial.
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        Assert.Same(throttle.phantomTuto.transform, throttle.newPhantom.transform.parent);
        Assert.Equal(-0.2f, throttle.slider.minValue);

        // Moving the throttle destroys the phantom and shows the gyro tutorial in its place.
        throttle.SetThrottle(0.8f);
        Host.RunFrames(1);
        Assert.Equal(0.8f, throttle.airplaneController.throttle, 4);
        Assert.True(throttle.newPhantom == null);
        Assert.True(throttle.gyroTuto.activeSelf);

        // -0.5 is below the c172's slider minimum of -0.2, so the slider clamps it, reverse goes
        // on and the reverse sound plays once.
        throttle.SetThrottle(-0.5f);
        Assert.Equal(-0.2f, throttle.GetThrottle());
        Assert.Equal(-0.2f, throttle.airplaneController.throttle, 4);
        Assert.True(Reverse(throttle).isReverse);
        Assert.Equal(1, Reverse(throttle).reverseSound.playCount);
        // After changing(-1) the slider reads 0 and reverse is off; the sound has played a second
        // time, once for each switch.
        throttle.changing(-1);
        Assert.Equal(0f, throttle.GetThrottle());
        Assert.False(Reverse(throttle).isReverse);
        Assert.Equal(2, Reverse(throttle).reverseSound.playCount);
        throttle.ResetThrottle();
        Assert.Equal(0f, throttle.airplaneController.throttle);

        // The gyro tutorial ends once the stick moves past 0.2.
        Input.SetAxis("elevator", -0.5f);
        Host.RunSeconds(2.5f);
        Assert.False(throttle.gyroTuto.activeSelf);
    }

    [Fact]
    public void EnginePanelSlidesInAndOutAndSwitchesEngines()
    {
        // The learjet has two turbines, and the engine HUD holds both in child order with both on.
        HUDThrottle throttle = Fly("learjet");
        HUDEngine engines = Engines;
        HUDPainel panel = engines.GetComponent<HUDPainel>();
        TurbineManager[] turbines = TGGameManager.airplane.GetComponentsInChildren<TurbineManager>();
        Assert.Equal(turbines, engines.turbines);
        Assert.Equal(new[] { true, true }, engines.engineOn);

        // Toggling engine 1 plays its turn-off sound, and init afterwards keeps the on flags as
        // they were.
        engines.toggleEngine(1);
        engines.init();
        Host.RunSeconds(0.5f);
        Assert.Equal(new[] { true, false }, engines.engineOn);
        Assert.Equal(1, turbines[1].turningOff.playCount);
        // Toggling it again starts it back up through its starter sound.
        engines.toggleEngine(1);
        Assert.Equal(1, turbines[1].starter.playCount);

        // toFront slides the panel to x 618 within a second and enables the engine HUD.
        panel.toFront();
        Host.RunSeconds(1f);
        Assert.Equal(618, ((RectTransform)panel.transform).anchoredPosition.x);
        Assert.True(engines.enabled);
        // toBack disables the HUD at once but keeps the panel active while it slides to -1979,
        // then deactivates it.
        panel.toBack();
        Assert.False(engines.enabled);
        Host.RunFrames(1);
        Assert.True(panel.gameObject.activeSelf);
        Host.RunSeconds(1f);
        Assert.Equal(-1979, ((RectTransform)panel.transform).anchoredPosition.x);
        Assert.False(panel.gameObject.activeSelf);
        // With the panel hidden and both engines on, the throttle still passes through unscaled:
        // 0.5 in gives 0.5 out.
        throttle.SetThrottle(0.5f);
        Assert.Equal(0.5f, throttle.airplaneController.throttle, 4);
    }

    [Fact]
    public void FlightControlsTurnTiltStickAndAutopilotIntoTheAircraftsStick()
    {
        HUDThrottle throttle = Fly();
        AirplaneController controller = throttle.airplaneController;
        Assert.NotNull(Object.FindObjectOfType<JoystickManche>().GetComponent<CalibrationManager>());
        // Tilt is read only on a mobile platform, so Android is set before any tilt is applied.
        Application.platform = RuntimePlatform.Android;
        JoystickManche.usingAccelerometer = true;

        // Calibrating at (0.1, 0.1, -1) makes that tilt neutral, so the stick reads zero at it.
        Input.acceleration = new Vector3(0.1f, 0.1f, -1f);
        CalibrationManager.Calibrate();
        Host.RunFrames(1);
        Assert.Equal(Vector3.zero, Stick(controller));
        // From neutral, x rises by 0.1 and y falls by 0.1, and the stick then reads aileron 0.3
        // and elevator 0.4.
        Input.acceleration = new Vector3(0.2f, 0f, -1f);
        Host.RunFrames(1);
        Assert.Equal(new Vector3(0.3f, 0.4f, 0), Stick(controller));

        JoystickManche.usingAccelerometer = false;
        Joystick stick = Object.FindObjectOfType<Joystick>();
        // The drag point is half a radius left and two radii up from the stick's centre, and the
        // stick reads (-0.3, 0.6).
        stick.OnDrag(new PointerEventData { position = (Vector2)stick.transform.position + new Vector2(-stick.radius / 2, stick.radius * 2) });
        Host.RunFrames(1);
        Assert.Equal(new Vector3(-0.3f, 0.6f, 0), Stick(controller));
        // Releasing the stick brings all three inputs back to zero on the next frame.
        stick.OnPointerUp(new PointerEventData());
        Host.RunFrames(1);
        Assert.Equal(Vector3.zero, Stick(controller));

        throttle.SetThrottle(0.8f);
        // Banked 15 degrees with the autopilot on, the stick holds aileron 0.5 with elevator and
        // rudder at 0. The slider shows 0.5 while the controller keeps the 0.8 set before.
        controller.transform.eulerAngles = new Vector3(0, 90, 15);
        Object.FindObjectOfType<HUDAutoPilot>().toggleAutoPilot();
        Host.RunSeconds(0.2f);
        Assert.True(throttle.isAutoPilot);
        Assert.Equal(new Vector3(0.5f, 0, 0), Stick(controller));
        Assert.Equal(0.5f, throttle.GetThrottle());
        Assert.Equal(0.8f, controller.throttle, 4);
        // Switching the autopilot off hands the slider's 0.5 to the controller and zeroes the
        // stick.
        Object.FindObjectOfType<HUDAutoPilot>().toggleAutoPilot();
        Host.RunSeconds(0.2f);
        Assert.False(throttle.isAutoPilot);
        Assert.Equal(0.5f, controller.throttle, 4);
        Assert.Equal(Vector3.zero, Stick(controller));
    }

    [Fact]
    public void ANewFlightStartsWithTheAutopilotOff()
    {
        // The static flag is left on from a previous flight, to check that loading the scene
        // clears it.
        HUDAutoPilot.autoPilotOn = true;

        HUDThrottle throttle = Fly();

        Assert.False(HUDAutoPilot.autoPilotOn);
        Assert.False(throttle.isAutoPilot);
    }

    [Fact]
    public void ANewFlightTakesThePhonesTiltAsNeutral()
    {
        // The tilt is set before the scene loads and becomes the new flight's neutral, so the
        // stick reads zero at that angle.
        HUDThrottle throttle = Fly(prefs: () =>
        {
            Application.platform = RuntimePlatform.Android;
            Input.acceleration = new Vector3(0, -0.6f, -0.8f);
        });

        Assert.Equal(Vector3.zero, Stick(throttle.airplaneController));
    }

    [Theory]
    [InlineData("c172", 0, 1)]
    [InlineData("learjet", 0, 2)]
    [InlineData("b737", 2, 4)]
    public void ThrottleShowsOneTwoOrFourLeversByTurbineCount(string airplane, int extra, int levers)
    {
        // c172 has one turbine, the learjet two, and the b737 two plus two clones. The lever count
        // picks which bars are enabled and the sprite names Throttle<n> and Lever<n>.
        HUDThrottle throttle = Fly(airplane, null, ExtraEngines(extra));
        Assert.Equal(levers == 1, throttle.barLever1[0].enabled);
        Assert.All(throttle.barLever2, b => Assert.Equal(levers == 2, b.enabled));
        Assert.All(throttle.barLever4, b => Assert.Equal(levers == 4, b.enabled));
        Assert.Equal("Throttle" + levers, throttle.throttleBkg.sprite.name);
        Assert.Equal("Lever" + levers, throttle.lever.sprite.name);
    }

    [Theory]
    [InlineData(0, 0, 0.8f)]
    [InlineData(0, 1, 0.4f)]
    [InlineData(0, 2, 0f)]
    [InlineData(2, 3, 0.2f)]
    [InlineData(1, 1, 0.5333f)]
    public void ThrustIsScaledByTheShareOfEnginesRunning(int extra, int off, float thrust)
    {
        // Thrust is 0.8 times the share of engines running: one of two off gives 0.4, three of
        // four off give 0.2, and one of three off gives 0.8 × 2/3 ≈ 0.5333.
        HUDThrottle throttle = Fly("b737", null, ExtraEngines(extra));
        // Engines are switched off from index 0 upward, one toggle each.
        for (int i = 0; i < off; i++)
        {
            Engines.toggleEngine(i);
        }
        throttle.SetThrottle(0.8f);
        Assert.Equal(thrust, throttle.airplaneController.throttle, 4);
    }

    [Theory]
    [InlineData(true, -0.05f, true)]
    [InlineData(true, 0f, true)]
    [InlineData(true, 0.01f, false)]
    [InlineData(false, -0.09f, false)]
    [InlineData(false, -0.1f, true)]
    public void ReverseGoesOnAtMinusATenthAndOffAboveZeroOnly(bool reverse, float value, bool expected)
    {
        HUDThrottle throttle = Fly();
        // The first call puts reverse on at -0.2 or leaves it off at 0.5. From on, 0 keeps it on
        // and 0.01 turns it off; from off, -0.09 keeps it off and -0.1 turns it on.
        throttle.SetThrottle(reverse ? -0.2f : 0.5f);
        throttle.SetThrottle(value);
        Assert.Equal(expected, Reverse(throttle).isReverse);
        // The sound plays once per switch: once if the first call went into reverse, and once more
        // if the second value flips the state.
        Assert.Equal((reverse ? 1 : 0) + (reverse != expected ? 1 : 0), Reverse(throttle).reverseSound.playCount);
    }

    [Theory]
    [InlineData(AircraftBuilder.AircraftPadrao.Cessna, -0.5f, -0.2f)]
    [InlineData(AircraftBuilder.AircraftPadrao.Jato, -0.5f, -0.2f)]
    [InlineData(AircraftBuilder.AircraftPadrao.NORMAL, -0.5f, 0f)]
    [InlineData(AircraftBuilder.AircraftPadrao.WW2, -0.1f, 0f)]
    [InlineData(AircraftBuilder.AircraftPadrao.NORMAL, 1.5f, 1f)]
    public void SliderIsClampedToTheAircraftsReverseRange(AircraftBuilder.AircraftPadrao type, float value, float expected)
    {
        // Setup changes the aircraft type before the HUD starts, so the slider range follows the
        // type: Cessna and Jato reach down to -0.2, NORMAL and WW2 stop at 0, and the top is 1.
        HUDThrottle throttle = Fly("c172", null, a => a.GetComponent<AircraftInfo>().aircraftType = type);
        throttle.SetThrottle(value);
        Assert.Equal(expected, throttle.GetThrottle());
        Assert.Equal(expected, throttle.airplaneController.throttle, 4);
    }

    [Theory]
    [InlineData("aileron", 1.5f, 1f)]
    [InlineData("rudder", -3f, -1f)]
    [InlineData("aileron", 0.009f, 0f)]
    [InlineData("aileron", 0.01f, 0.01f)]
    [InlineData("elevator", 0.009f, 0.009f)]
    [InlineData("elevator", -0.0009f, 0f)]
    public void KeyAxesAreClampedToOneAndSmallValuesSnapToZero(string axis, float value, float expected)
    {
        AirplaneController controller = Fly().airplaneController;
        // Axes are clamped to ±1. An aileron value of 0.009 snaps to 0 while 0.01 passes; the
        // elevator keeps 0.009 and drops only -0.0009.
        Input.SetAxis(axis, value);
        Host.RunFrames(1);
        Vector3 stick = Stick(controller);
        Assert.Equal(expected, axis == "aileron" ? stick.x : axis == "elevator" ? stick.y : stick.z);
    }

    [Theory]
    [InlineData(0f, 0.125f, 0.375f)]
    [InlineData(10f, 0f, 0.1111f)]
    [InlineData(-30f, 0.125f, 0.0417f)]
    [InlineData(90f, 1f, 1.75f)]
    public void TiltBlendsThreeQuartersOfTheInputWithTheAircraftsRoll(float roll, float tilt, float aileron)
    {
        // The expected values fit aileron = 0.75 × min(4 × tilt, 1) + roll / 90. Tilt 0.125 gives
        // 0.375, roll -30 takes that to 0.0417, and tilt 1 at roll 90 gives 0.75 + 1 = 1.75. The
        // elevator takes 4 × 0.1 = 0.4.
        AirplaneController controller = Fly().airplaneController;
        Application.platform = RuntimePlatform.Android;
        JoystickManche.usingAccelerometer = true;
        controller.transform.eulerAngles = new Vector3(0, 90, roll);
        Input.acceleration = new Vector3(tilt, -0.1f, 0);
        Host.RunFrames(1);
        Assert.Equal(aileron, controller.inputAileron, 4);
        Assert.Equal(0.4f, controller.inputElevator, 4);
    }

    [Theory]
    [InlineData(15f, 0.5f)]
    [InlineData(-15f, -0.5f)]
    [InlineData(60f, 1f)]
    [InlineData(-90f, -1f)]
    public void AutopilotOverridesTheKeysToLevelTheWings(float roll, float aileron)
    {
        // The keys are held fully deflected, yet the expected aileron fits roll / 30 clamped to ±1
        // with elevator and rudder at 0. 15 gives 0.5, and 60 would give 2 but stops at 1.
        AirplaneController controller = Fly().airplaneController;
        Input.SetAxis("aileron", -1);
        Input.SetAxis("elevator", 1);
        Input.SetAxis("rudder", 1);
        controller.transform.eulerAngles = new Vector3(0, 90, roll);
        Object.FindObjectOfType<HUDAutoPilot>().toggleAutoPilot();
        // The autopilot works its input out in its own physics step, so the stick takes it a step later.
        Host.RunFrames(2);
        Assert.Equal(new Vector3(aileron, 0, 0), Stick(controller));
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, true, 0.15f)]
    [InlineData(RuntimePlatform.Android, false, 0.3f)]
    [InlineData(RuntimePlatform.IPhonePlayer, false, 0.3f)]
    [InlineData(RuntimePlatform.OSXEditor, true, 0.1f)]
    public void StickAndTiltSteerOnlyOnMobileAndKeysOnlyOnDesktop(RuntimePlatform platform, bool tilt, float aileron)
    {
        // A tilt of x 0.05 would give 0.15, JoyX 0.5 gives 0.3 and the key 0.1 passes as it is.
        // Android uses tilt or the stick by the flag, iPhone uses the stick, and the editor uses
        // the key even with tilt on.
        AirplaneController controller = Fly().airplaneController;
        Application.platform = platform;
        JoystickManche.usingAccelerometer = tilt;
        Input.acceleration = new Vector3(0.05f, 0, 0);
        Joystick.JoyX = 0.5f;
        Input.SetAxis("aileron", 0.1f);
        Host.RunFrames(1);
        Assert.Equal(aileron, controller.inputAileron, 4);
    }
}
