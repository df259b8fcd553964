/*
 * Prints the menu's aircraft preview and camera as the menu plays on its own. After a second of
 * menu it prints one preview line, then the enabled camera shot every two seconds, five times.
 * Then it clicks learjet and prints the preview again, and clicks c172 to go back to that
 * selection. Each read searches the whole scene, so a print shows whichever preview and camera
 * objects exist at that moment.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Program
{
    /// <summary>
    /// The menu's aircraft preview and its camera show, for the selected aircraft, then for another
    /// one, then the selected one again.
    /// </summary>
    static partial void ShowAircraft()
    {
        Host.RunSeconds(1f);
        PrintPreview();
        // Five samples two seconds apart cover ten seconds of simulated time. The shot named in
        // each line is whichever one is enabled at that sample.
        for (int i = 0; i < 5; i++)
        {
            Host.RunSeconds(2f);
            PrintCamera();
        }

        Object.FindObjectsOfType<MenuButtonAirplane>().First(a => a.airplaneName == "learjet").OnClick();
        // One second of frames runs between the click and the print, so the preview is read after
        // those frames.
        Host.RunSeconds(1f);
        Console.WriteLine("Click learjet:");
        PrintPreview();

        // c172 is selected again, so the steps after this start from the same aircraft that
        // ShowMenu chose.
        Object.FindObjectsOfType<MenuButtonAirplane>().First(a => a.airplaneName == "c172").OnClick();
        Host.RunSeconds(1f);
    }

    static void PrintPreview()
    {
        // Gear, lights and turbines are read from this one preview object and its children. The
        // shadow and CAMERAS lookups search the whole scene, so "on" means only that such an
        // object exists somewhere.
        AircraftInfo info = Object.FindObjectOfType<AircraftInfo>();
        TGLightManager lights = info.GetComponent<TGLightManager>();
        Console.WriteLine("Preview: " + info.name + " at " + info.transform.position + ", scale " + info.transform.localScale.x.ToString("0.00")
            + ", gear " + (info.GetComponent<GearManager>().gearDown ? "down" : "up")
            + ", shadow " + (Object.FindObjectOfType<ShadowManager>() ? "on" : "off")
            + ", cabin " + (lights.cabine.activeSelf ? "full" : "low")
            + ", lights on " + info.GetComponentsInChildren<LightBlinking>().Length
            + ", turbines at " + string.Join("/", info.GetComponentsInChildren<TurbineManager>().Select(t => t.percentPower.ToString("P0")))
            + ", flight cameras " + (GameObject.Find("CAMERAS") ? "on" : "off"));
        PrintCamera();
    }

    static void PrintCamera()
    {
        // First throws if no animation in the controller's list is enabled. If several are
        // enabled, the earliest one in the list is reported.
        CameraAnimation shot = Object.FindObjectOfType<CameraAnimationController>().cameraAnimations.First(a => a.enabled);
        Console.WriteLine("  " + Time.time.ToString("0.0") + " s: " + shot.GetType().Name + ", camera at " + Camera.main.transform.position
            + " field of view " + Camera.main.fieldOfView);
    }
}
