using System;
using System.Linq;
using UnityEngine;

public static partial class Program
{
    /// <summary>
    /// After Play: the guide rings and the target, then a short flight along the rings.
    /// </summary>
    static partial void ShowFlight()
    {
        if (Host.ActiveScene != "GameScene")
        {
            return;
        }
        Host.RunSeconds(2.5f);
        TGGameManager manager = UnityEngine.Object.FindObjectOfType<TGGameManager>();
        Console.WriteLine("Flight: " + TGGameManager.currentAirplane.name + ", mission " + TGGameManager.currentMission.name
            + " from " + TGGameManager.currentMission.originRunway + " to " + TGGameManager.currentMission.destRunway
            + ", aircraft at " + manager.airplaneTransform.position + ", its shadow at " + UnityEngine.Object.FindObjectOfType<ShadowManager>().transform.position);
        PrintRings();
        TargetMarker();

        // Flies to the second ring of the window each second, so the window moves on by one.
        for (int i = 0; i < 3; i++)
        {
            Scenes.FlyTo(Rings()[1].position);
            Host.RunSeconds(1.1f);
            Console.WriteLine("Flew to ring " + (i + 2) + ":");
            PrintRings();
        }
    }

    /// <summary>
    /// The pause screen's minimap at both zooms, the leave dialog declined, and back to the flight.
    /// </summary>
    static partial void ShowPause()
    {
        if (Host.ActiveScene != "GameScene")
        {
            return;
        }
        Scenes.pausePanel.SetActive(true);
        PauseScript pause = Scenes.pausePanel.GetComponent<PauseScript>();
        Console.WriteLine("Paused (time scale " + Time.timeScale + "): " + Minimap(pause));
        pause.PlusMap();
        Console.WriteLine("Zoom +: " + Minimap(pause));
        pause.MinusMap();
        Console.WriteLine("Zoom -: " + Minimap(pause));
        pause.BackToMenu();
        pause.Notomenu();
        pause.ResumeGame();
        Console.WriteLine("Stayed in the flight (time scale " + Time.timeScale + ")");
    }

    /// <summary>
    /// On along the rings; they go under the ground for the last 5 km, where the aircraft heads for
    /// the destination runway and the mission ends by itself.
    /// </summary>
    static partial void ShowLanding()
    {
        if (Host.ActiveScene != "GameScene")
        {
            return;
        }
        TGGameManager manager = UnityEngine.Object.FindObjectOfType<TGGameManager>();
        DefinitionMission mission = TGGameManager.currentMission;
        int flown = 0;
        for (; Rings()[1].position.y >= 0 && flown < 60; flown++)
        {
            Scenes.FlyTo(Rings()[1].position);
            Host.RunSeconds(1.1f);
        }
        Console.WriteLine("Flew on " + flown + " rings, now at " + (TGGameManager.airplane.transform.position - manager.terrainParts.position) + " over the terrain; rings under the ground");
        Scenes.FlyTo(manager.endRunwayStartThreshold.transform.position);
        Host.RunSeconds(1f);
        Console.WriteLine("Landed on " + mission.destRunway + ": now in " + Host.ActiveScene);
        UnityEngine.Object.FindObjectsOfType<MenuButtonCity>().First(c => c.name == "City_riverton").OnClick();
        PrintMissions();
    }

    static Transform[] Rings()
    {
        return UnityEngine.Object.FindObjectOfType<CanvasWaypoint>().transform.Cast<Transform>().ToArray();
    }

    static void PrintRings()
    {
        foreach (Transform ring in Rings())
        {
            RingDescriptionCanvas label = ring.GetComponent<RingDescriptionCanvas>();
            Console.WriteLine("  ring at " + ring.position + " " + label.textMeshTitulo.text + " " + label.textMeshValor.text);
        }
    }

    static void TargetMarker()
    {
        GameObject target = GameObject.Find("TargetMission(Clone)");
        Console.WriteLine(target == null ? "  no target marker" : "  target marker at " + target.transform.position + ", scale " + target.transform.localScale);
    }

    static string Minimap(PauseScript pause)
    {
        return "map " + pause.map.sizeDelta + ", aircraft " + ((RectTransform)pause.maphelicopter.transform).anchoredPosition
            + ", finish " + ((RectTransform)pause.mapwaypoint.transform).anchoredPosition + ", line " + pause.lineAtoB.sizeDelta.x.ToString("F0");
    }
}
