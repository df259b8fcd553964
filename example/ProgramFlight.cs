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
            + ", aircraft at " + manager.airplaneTransform.position);
        PrintRings();
        TargetMarker();

        // Flies to the second ring of the window each second, so the window moves on by one.
        for (int i = 0; i < 3; i++)
        {
            manager.airplaneTransform.position = Rings()[1].position;
            Host.RunSeconds(1.1f);
            Console.WriteLine("Flew to ring " + (i + 2) + ":");
            PrintRings();
        }
    }

    /// <summary>
    /// The pause screen's minimap at both zooms, then the way back to the menu.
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
        pause.Yestomenu();
        Host.RunSeconds(1f);
        Console.WriteLine("Left the flight: now in " + Host.ActiveScene);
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
