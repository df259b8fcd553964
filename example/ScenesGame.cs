using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The pause panel of the game scene, inactive until the player pauses.</summary>
    public static GameObject pausePanel;

    /// <summary>
    /// The current city (the destination on a second leg): its ground, its runways (a threshold at
    /// each end, along the threshold's x axis), the game manager with the ring generator, and the
    /// pause panel.
    /// </summary>
    static partial void BuildGameScene()
    {
        DefinitionCity definition = TGGameManager.currentCityDefinition;
        string city = definition.name.ToLower();
        float size = Mathf.Abs(definition.topMeters - definition.bottomMeters);

        GameObject terrain = Make(city, null, typeof(TerrainScript), typeof(BoxCollider));
        terrain.GetComponent<BoxCollider>().center = new Vector3(0, -5, 0);
        terrain.GetComponent<BoxCollider>().size = new Vector3(size, 10, size);
        GameObject part = Make("TerrainPart", terrain.transform, typeof(MeshFilter), typeof(MeshRenderer));
        part.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = "Terrain" };
        part.SetActive(true);

        // The city's runways that its missions use, one airport apart from the next.
        var missions = new List<DefinitionMission>();
        ObjectDefinition.LoadXmlIntoList(Resources.Load<TextAsset>("Menu/Data/Missions/" + TGGameManager.currentAirplane.name.ToLower() + "_" + city + "_missions").text, missions);
        var cityAirports = new List<DefinitionAirport>();
        ObjectDefinition.LoadXmlIntoList(Resources.Load<TextAsset>("Menu/Data/Cities/" + city + "_airports").text, cityAirports);
        var airports = new Dictionary<string, Transform>();
        foreach (string runway in missions.SelectMany(m => new[] { m.originRunway, m.destRunway }).Distinct()
            .Where(r => cityAirports.Any(a => a.name == r.Split(' ')[0])))
        {
            string airport = runway.Split(' ')[0];
            if (!airports.ContainsKey(airport))
            {
                airports[airport] = Make("Runways_" + airport, terrain.transform).transform;
                airports[airport].position = new Vector3(airports.Count * 6000 - 9000, 0, 0);
                airports[airport].gameObject.SetActive(true);
            }
            AddThreshold(airports[airport], runway, 0);
            int heading = int.Parse(runway.Split(' ')[1]);
            AddThreshold(airports[airport], airport + " " + ((heading + 17) % 36 + 1).ToString("00"), 3000);
        }
        terrain.SetActive(true);

        GameObject manager = Make("GameManager", null, typeof(TGGameManager), typeof(WaypointsGenerator));
        manager.GetComponent<TGGameManager>().ringPrefab = Resources.Load<GameObject>("AircraftCreator/Ring/Ring");
        manager.SetActive(true);

        BuildPausePanel();
    }

    /// <summary>
    /// There is no flight model: the host flies the aircraft, held at the origin, to a point by
    /// moving the terrain under it; only its height is set on the aircraft.
    /// </summary>
    public static void FlyTo(Vector3 point)
    {
        Object.FindObjectOfType<TerrainScript>().transform.position -= new Vector3(point.x, 0, point.z);
        TGGameManager.airplane.transform.position = new Vector3(0, point.y, 0);
    }

    /// <summary>
    /// A threshold for runway "AIRPORT NN" (heading NN * 10 degrees), placed this far along the
    /// heading of the opposite end; a second one of the same name is not added.
    /// </summary>
    static void AddThreshold(Transform airport, string runway, float along)
    {
        string name = "Runway_" + runway.Replace(" ", "_") + "_Threshold";
        if (airport.Find(name) != null)
        {
            return;
        }
        float heading = int.Parse(runway.Split(' ')[1]) * 10;
        GameObject threshold = Make(name, airport);
        threshold.transform.localPosition = Quaternion.Euler(0, heading + 180, 0) * new Vector3(0, 0, along);
        threshold.transform.localRotation = Quaternion.Euler(0, heading - 90, 0);
        threshold.SetActive(true);
    }

    static void BuildPausePanel()
    {
        GameObject canvas = Make("Canvas", null, typeof(RectTransform));
        pausePanel = Make("PausePanel", canvas.transform, typeof(RectTransform));
        PauseScript pause = pausePanel.AddComponent<PauseScript>();
        pause.joysticktext = Make("JoystickText", pausePanel.transform, typeof(RectTransform), typeof(Image), typeof(Outline)).GetComponent<Image>();
        pause.accelerometertext = Make("AccelerometerText", pausePanel.transform, typeof(RectTransform), typeof(Image), typeof(Outline)).GetComponent<Image>();
        pause.glowjoy = Make("GlowJoy", pausePanel.transform, typeof(RectTransform));
        pause.glowphone = Make("GlowPhone", pausePanel.transform, typeof(RectTransform));
        pause.manche = Make("Manche", pausePanel.transform, typeof(RectTransform), typeof(Joystick));
        pause.joystick = pause.manche.GetComponent<Joystick>();
        pause.leavepanel = Make("LeavePanel", pausePanel.transform, typeof(RectTransform));
        pause.controlChangePanel = Make("ControlChangePanel", pausePanel.transform, typeof(RectTransform));
        pause.minusbtn = Make("Minus", pausePanel.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        pause.plusbtn = Make("Plus", pausePanel.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        pause.MinimapImage = Make("MinimapImage", pausePanel.transform, typeof(RectTransform), typeof(RawImage));
        pause.map = (RectTransform)pause.MinimapImage.transform;
        pause.maphelicopter = Make("MapAirplane", pause.map, typeof(RectTransform), typeof(Image));
        pause.mapwaypoint = Make("MapWaypoint", pause.map, typeof(RectTransform), typeof(Image));
        pause.lineAtoB = (RectTransform)Make("Line", pause.map, typeof(RectTransform), typeof(Image)).transform;
        foreach (Transform child in pausePanel.transform.Cast<Transform>().Concat(pause.map.Cast<Transform>()))
        {
            child.gameObject.SetActive(child.name != "LeavePanel" && child.name != "ControlChangePanel");
        }
        canvas.SetActive(true);
    }
}
