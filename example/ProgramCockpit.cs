/*
 * Works the game scene's HUD by hand and prints what the aircraft controller holds after each
 * input. The inputs are throttle values, an engine switched off and on, the autopilot, device
 * tilt, a drag on the on-screen stick, and desktop axes. It returns at once outside GameScene,
 * because every lookup below is dereferenced without a null check. Each input is undone after it
 * is printed, so the next step starts from neutral. The pose is restored, acceleration is zeroed,
 * the axes are reset and the platform is set back to Android.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

public static partial class Program
{
    /// <summary>
    /// The cockpit in flight: the throttle levers and reverse, an engine switched off, the
    /// autopilot, then the stick by tilt, by the on-screen stick and by keys.
    /// </summary>
    static partial void ShowCockpit()
    {
        if (Host.ActiveScene != "GameScene")
        {
            return;
        }
        HUDThrottle throttle = Object.FindObjectOfType<HUDThrottle>();
        HUDEngine engines = Object.FindObjectOfType<HUDEngine>();
        AirplaneController controller = throttle.airplaneController;
        // The HUD builds 1 + 2 + 4 = 7 bars across the one-, two- and four-engine sets. The
        // printed count is how many of them the throttle left enabled for this aircraft.
        int levers = throttle.barLever1.Concat(throttle.barLever2).Concat(throttle.barLever4).Count(b => b.enabled);
        Console.WriteLine("Cockpit: " + levers + " throttle lever for " + engines.turbines.Length + " engine, range "
            + throttle.slider.minValue + " to " + throttle.slider.maxValue + ", throttle tutorial " + (throttle.newPhantom ? "on" : "off"));
        Console.WriteLine("  instruments: " + string.Join(", ", Object.FindObjectOfType<HUDInstrumentsAirplane>().transform.Cast<Transform>()
            .Select(i => i.name.Replace("(Clone)", "") + " at y " + i.localPosition.y))
            + "; lights: " + Lights());
        HUDLights lightsPanel = Object.FindObjectOfType<HUDLights>();
        // Setting isOn fires the toggle's listener, which calls HUDLights.clicked("1"). It is set
        // back on so that the later prints start with every light.
        lightsPanel.toggleNav.isOn = false;
        Console.WriteLine("  nav light toggle tapped off: " + Lights());
        lightsPanel.toggleNav.isOn = true;
        // The values go forward, then negative, then slightly negative near zero, then forward
        // again. For each one, the line shows the resulting throttle and reverse flag as the
        // controller holds them.
        foreach (float value in new[] { 0.8f, -0.3f, -0.05f, 0.6f })
        {
            throttle.SetThrottle(value);
            Console.WriteLine("  throttle " + value + ": " + Throttle(throttle) + ", gyro tutorial " + (throttle.gyroTuto.activeSelf ? "on" : "off"));
        }

        // The same engine index is toggled twice, off and then on. The 0.2 s of frames after each
        // toggle run before the sound's play count is read.
        engines.toggleEngine(0);
        Host.RunSeconds(0.2f);
        Console.WriteLine("  engine 1 off: " + Throttle(throttle) + ", turning-off sound played " + engines.turbines[0].turningOff.playCount);
        engines.toggleEngine(0);
        Host.RunSeconds(0.2f);
        Console.WriteLine("  engine 1 on: " + Throttle(throttle) + ", starter played " + engines.turbines[0].starter.playCount);

        Vector3 pose = controller.transform.eulerAngles;
        // A 15 degree roll on z is set before the autopilot is switched on, so its stick output is
        // read while banked. The saved pose is put back once the autopilot is off again.
        controller.transform.eulerAngles = new Vector3(pose.x, pose.y, 15);
        HUDAutoPilot autoPilot = Object.FindObjectOfType<HUDAutoPilot>();
        autoPilot.toggleAutoPilot();
        Host.RunSeconds(0.2f);
        Console.WriteLine("Autopilot on, banked 15 left: " + Stick(controller) + ", slider " + throttle.GetThrottle() + ", " + Throttle(throttle));
        autoPilot.toggleAutoPilot();
        Host.RunSeconds(0.2f);
        Console.WriteLine("Autopilot off, tilt blend: " + Stick(controller));
        controller.transform.eulerAngles = pose;

        // One frame runs after the acceleration is set, so the controls have had an update in
        // which to read it.
        Input.acceleration = new Vector3(0.1f, -0.2f, 0);
        Host.RunFrames(1);
        Console.WriteLine("Tilt " + Input.acceleration + ": " + Stick(controller));
        Input.acceleration = Vector3.zero;

        // The stick as the pause screen's stick choice leaves it: tilt off, the Manche dragged.
        JoystickManche.usingAccelerometer = false;
        Joystick stick = Object.FindObjectOfType<Joystick>();
        // The drag point is half a radius right of and one radius below the stick's centre. With a
        // radius of 100, it lands at (+50, -100) from the centre.
        stick.OnDrag(new PointerEventData { position = (Vector2)stick.transform.position + new Vector2(stick.radius / 2, -stick.radius) });
        Host.RunFrames(1);
        Console.WriteLine("Stick dragged right and down: " + Stick(controller));
        stick.OnPointerUp(new PointerEventData());
        Host.RunFrames(1);
        Console.WriteLine("Stick released: " + Stick(controller));

        // Keys are read on a desktop only.
        Application.platform = RuntimePlatform.WindowsPlayer;
        // The rudder is given 1.5, outside the -1 to 1 span of the other two axes. The printed
        // rudder value shows what the controls make of it.
        Input.SetAxis("aileron", -0.5f);
        Input.SetAxis("elevator", 0.25f);
        Input.SetAxis("rudder", 1.5f);
        Host.RunFrames(1);
        Console.WriteLine("Keys on a desktop: " + Stick(controller));
        Input.SetAxis("aileron", 0);
        Input.SetAxis("elevator", 0);
        Input.SetAxis("rudder", 0);
        // Android is restored so that the rest of the run behaves like the phone set up in Main.
        Application.platform = RuntimePlatform.Android;
    }

    /// <summary>
    /// These are the names of the LightBlinking components currently under the aircraft, so a light
    /// that has been switched off drops out of the list.
    /// </summary>
    static string Lights() => string.Join(", ", TGGameManager.airplane.GetComponentsInChildren<LightBlinking>().Select(l => l.name));

    static string Throttle(HUDThrottle throttle)
    {
        return "throttle " + throttle.airplaneController.throttle.ToString("0.00") + ", reverse "
            + (throttle.airplaneController.GetComponent<ReverseManager>().isReverse ? "on" : "off");
    }

    static string Stick(AirplaneController controller)
    {
        // Each axis is printed with two decimals, so tiny values print as 0.00.
        return "aileron " + controller.inputAileron.ToString("0.00") + ", elevator " + controller.inputElevator.ToString("0.00")
            + ", rudder " + controller.inputRudder.ToString("0.00");
    }
}
