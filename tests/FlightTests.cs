/*
 * Loads GameScene the way a mission is started and checks where the aircraft, terrain, ring path,
 * finish and markers are placed. It then moves the aircraft with Scenes.FlyTo and runs the host
 * clock to check ring shifting, the target marker, the pause screen and mission completion. Fly
 * loads the cities and general airplanes and the airplane's Riverton missions, picks the mission
 * by name, loads the scene and runs one frame. The aircraft stays at the origin and the terrain
 * moves, so the helpers subtract the terrain's position to compare points in the path's terrain
 * coordinates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class FlightTests
{
    /// <summary>The game scene of a mission, with the statics set as the play button sets them.</summary>
    static TGGameManager Fly(string mission, string airplane = "c172")
    {
        TestHost.Reset();
        MenuController.citiesDefinitions.Clear();
        ObjectDefinition.LoadXmlIntoList(Resources.Load<TextAsset>("Menu/Data/Cities/Cities").text, MenuController.citiesDefinitions);
        var airplanes = new List<DefinitionAirplane>();
        // Only the general group is loaded, so the airplane must be a general aircraft or First
        // throws.
        ObjectDefinition.LoadXmlIntoList(Resources.Load<TextAsset>("Menu/Data/Airplanes/general_airplanes").text, airplanes);
        var missions = new List<DefinitionMission>();
        ObjectDefinition.LoadXmlIntoList(Resources.Load<TextAsset>("Menu/Data/Missions/" + airplane + "_riverton_missions").text, missions);
        TGGameManager.currentAirplane = airplanes.First(a => a.name == airplane);
        // The mission is picked by name, so tests can fly a mission other than the first in the
        // file.
        TGGameManager.currentMission = missions.First(m => m.name == mission);
        TGGameManager.currentCityDefinition = MenuController.citiesDefinitions.First(c => c.name == "riverton");
        SceneManager.LoadScene("GameScene");
        // One frame lets the scene spawn the aircraft and build the path; tests that need movement
        // run more time themselves.
        Host.RunFrames(1);
        return Object.FindObjectOfType<TGGameManager>();
    }

    /// <summary>
    /// The rings are the direct children of the CanvasWaypoint, in child order.
    /// </summary>
    static Transform[] Rings => Object.FindObjectOfType<CanvasWaypoint>().transform.Cast<Transform>().ToArray();
    /// <summary>
    /// The generator's path points, in terrain coordinates.
    /// </summary>
    static List<RingPosition> Path => Object.FindObjectOfType<WaypointsGenerator>().ringsPositions;
    static Vector3 Terrain => Object.FindObjectOfType<TerrainScript>().transform.position;
    // In terrain coordinates, as the path is kept.
    static Vector3 Threshold(string runway) => GameObject.Find("Runway_" + runway + "_Threshold").transform.position - Terrain;
    /// <summary>
    /// The finish collider's position, moved into terrain coordinates so it compares directly with
    /// thresholds and path points.
    /// </summary>
    static Vector3 Finish => Object.FindObjectOfType<FinishMissionCollider>().transform.position - Terrain;

    [Fact]
    public void GameSceneSpawnsTheAircraftOnTheOriginRunwayAndHandsItselfToTheRings()
    {
        TGGameManager manager = Fly("m_01_riverton");

        // The aircraft stays at the origin and the terrain moves to put the runway under it.
        Assert.Equal("c172(Clone)", TGGameManager.airplane.name);
        // The aircraft heads 90 degrees, and the RIV_09 threshold moved by the terrain offset also
        // lands at the origin.
        Assert.Equal(Vector3.zero, manager.airplaneTransform.position);
        Assert.Equal(Vector3.zero, Threshold("RIV_09") + Terrain);
        Assert.Equal(90f, manager.airplaneTransform.eulerAngles.y, 2);
        Assert.Same(TGGameManager.airplane.GetComponent<TGPlaneControl>(), manager.planeControl);
        Assert.Equal("riverton", manager.terrain.name);
        Assert.Same(manager.terrain.transform, manager.terrainParts);
        // Mission 1 starts and ends in riverton.
        Assert.Equal(("riverton", "riverton"), (manager.originCity, manager.destinationCity));
        Assert.Same(manager, Object.FindObjectOfType<WaypointsGenerator>().gameManager);
        // Five rings are shown, and the first stands on the first path point moved by the terrain
        // offset.
        Assert.Equal(5, Rings.Length);
        Assert.Equal(Path[0].position + Terrain, Rings[0].position);
    }

    [Fact]
    public void LandingPathRunsFromTheRunwayToTheRolloutPastTheDestinationThreshold()
    {
        Fly("m_01_riverton");
        List<RingPosition> path = Path;

        // The takeoff run starts one step down the runway; the path ends distanceToTakeoff past
        // the destination threshold, along the runway.
        Assert.Equal(0, path[0].position.y);
        // The first point lies east of the RIV_09 threshold on the ground, matching a run down
        // runway 09.
        Assert.True(path[0].position.x > Threshold("RIV_09").x);
        // Euler(0, 180, 0) turns (d, 0, 0) into (-d, 0, 0), so the rollout lies distanceToTakeoff
        // west of the OKF_27 threshold, along runway 27.
        Vector3 rollout = Threshold("OKF_27") + Quaternion.Euler(0, 270 - 90, 0) * new Vector3(TGGameManager.currentAirplane.distanceToTakeoff, 0, 0);
        Assert.True(Vector3.Distance(rollout, path[path.Count - 1].position) < 0.1f);
        Assert.Contains(path, p => Vector3.Distance(p.position, Threshold("OKF_27")) < 0.1f);
        // The highest point is the aircraft's flyingAltitude, to one decimal place.
        Assert.Equal(TGGameManager.currentAirplane.flyingAltitude, path.Max(p => p.position.y), 1);
        // Neighbouring points are between 1 and 1200 m apart, so none repeat and no gap is longer
        // than that.
        for (int i = 1; i < path.Count; i++)
        {
            float step = Vector3.Distance(path[i - 1].position, path[i].position);
            Assert.InRange(step, 1f, 1200f);
        }
        // The finish stands on the destination threshold itself.
        Assert.Equal(Threshold("OKF_27"), Finish);
    }

    [Fact]
    public void PathToTheOtherCityEndsAtTheEdgeOfTheTerrainWhereTheFinishIs()
    {
        TGGameManager manager = Fly("m_03_riverton");

        // Mission 3 goes to harbor, so the path ends near x 8000 (within 100 m) at flying
        // altitude, not on a runway, and the finish is placed at that end.
        Vector3 end = Path[Path.Count - 1].position;
        Assert.Equal("harbor", manager.destinationCity);
        Assert.InRange(end.x, 8000f - 100f, 8000f + 100f);
        Assert.Equal(TGGameManager.currentAirplane.flyingAltitude, end.y, 1);
        Assert.True(Vector3.Distance(end, Finish) < 0.1f);
    }

    [Fact]
    public void TheShadowLiesOnTheRunwayUnderTheAircraft()
    {
        Fly("m_01_riverton");
        // After 0.3 s the shadow is at the origin, under the aircraft and on the runway the
        // terrain has put there.
        Host.RunSeconds(0.3f);

        Assert.Equal(Vector3.zero, Object.FindObjectOfType<ShadowManager>().transform.position);
    }

    [Fact]
    public void RingWindowShiftsAsTheAircraftPassesARingAndRegeneratesFarFromIt()
    {
        Fly("m_01_riverton");
        WaypointsGenerator rings = Object.FindObjectOfType<WaypointsGenerator>();
        RingDescriptionCanvas second = Rings[1].GetComponent<RingDescriptionCanvas>();
        // The first ring has an empty value. The second shows Path[2]'s distance in whole km by
        // integer division, so 5400 m would read "5 km".
        Assert.Equal("", Rings[0].GetComponent<RingDescriptionCanvas>().textMeshValor.text);
        Assert.Equal("Distance to Airport", second.textMeshTitulo.text);
        Assert.Equal((int)(Path[2].distance / 1000) + " km", second.textMeshValor.text);

        Vector3 next = Rings[1].position;
        // At the second ring, 1.1 s later, ring 0 has moved to the aircraft's spot at the ring's
        // height and ring 1 shows path point 2, while generateCount stays at 1.
        Scenes.FlyTo(next);
        Host.RunSeconds(1.1f);
        Assert.Equal(new Vector3(0, next.y, 0), Rings[0].position);
        Assert.Equal(Path[2].position + Terrain, Rings[1].position);
        Assert.Equal(1, rings.generateCount);

        // 5 km west, far from every ring, the path is generated again and the count goes to 2.
        Scenes.FlyTo(new Vector3(-5000, next.y, 0));
        Host.RunSeconds(1.1f);
        Assert.Equal(2, rings.generateCount);
    }

    [Fact]
    public void TargetMarkerStepsItsScaleAndShowsOnlyInTheAirFarFromIt()
    {
        TGGameManager manager = Fly("m_01_riverton");
        Host.RunSeconds(2.5f);
        // The marker stands on the second-to-last path point, shifted by the terrain offset.
        GameObject target = GameObject.Find("TargetMission(Clone)");
        Assert.Equal(Path[Path.Count - 2].position + Terrain, target.transform.position);

        // At 400 m, 4 km from it, the size aims at (400 + 100) / 100 = 5 and steps there by 0.1
        // each half second.
        manager.planeControl.grounded = false;
        Scenes.FlyTo(new Vector3(2000, 400, 0));
        // One second is two 0.1 steps from 1, so y reads 1.2 while x reads 0.3.
        Host.RunSeconds(1f);
        Assert.Equal(1.2f, target.transform.localScale.y, 3);
        Assert.Equal(0.3f, target.transform.localScale.x, 3);
        // 20 more seconds allow 40 steps, more than enough to reach 5 and stay there.
        Host.RunSeconds(20f);
        Assert.Equal(5f, target.transform.localScale.y, 3);
        Assert.True(target.activeSelf);

        // Back on the ground, the marker is hidden within 5 s.
        manager.planeControl.grounded = true;
        Host.RunSeconds(5f);
        Assert.False(target.activeSelf);
    }

    [Fact]
    public void PauseScreenMapsTheFinishAtBothZoomsSavesTheControlAndLeavesToTheMenu()
    {
        Fly("m_01_riverton");
        var loaded = new List<string>();
        Host.SceneLoaded += loaded.Add;
        // Showing the pause panel stops time, and the timescale reads 0.
        Scenes.pausePanel.SetActive(true);
        PauseScript pause = Scenes.pausePanel.GetComponent<PauseScript>();
        RectTransform waypoint = (RectTransform)pause.mapwaypoint.transform, aircraft = (RectTransform)pause.maphelicopter.transform;

        // Riverton is 16000 m across on a 6250 px map, three times that when zoomed in; the
        // aircraft (west) and the finish (east) are at their spots on the terrain.
        Assert.Equal(0f, Time.timeScale);
        // 16000 / 6250 = 2.56 m per pixel, so a point 5120 m east of the terrain origin maps to
        // 2000 px.
        Assert.Equal(-Terrain.x / (16000f / 6250f), aircraft.anchoredPosition.x, 2);
        Assert.Equal(Finish.x / (16000f / 6250f), waypoint.anchoredPosition.x, 2);
        // PlusMap zooms the map to 18750 px square.
        pause.PlusMap();
        Assert.Equal(new Vector2(18750, 18750), pause.map.sizeDelta);
        Assert.Equal(Finish.x / (16000f / 18750f), waypoint.anchoredPosition.x, 1);
        // The connecting line is as long as the pixel distance from aircraft to finish.
        Assert.Equal((waypoint.anchoredPosition - aircraft.anchoredPosition).magnitude, pause.lineAtoB.sizeDelta.x, 1);
        // A second PlusMap leaves ampliCount at 1, so the map zooms in by one level only.
        pause.PlusMap();
        Assert.Equal(1, pause.ampliCount);
        // With the aircraft at the finish, MinusMap redraws the markers, and both land on the same
        // spot.
        Scenes.FlyTo(Finish + Terrain);
        pause.MinusMap();
        Assert.Equal(aircraft.anchoredPosition, waypoint.anchoredPosition);

        // The tilt and the stick setting are in place before ControlsActivatePanel reads them. The
        // stick panel shows, tilt steering is off and FixedAcceleration reads zero at that tilt.
        Input.acceleration = new Vector3(0.2f, 0.1f, -1f);
        PlayerPrefs.SetInt("Control", 1);
        pause.ControlsActivatePanel();
        Assert.True(pause.manche.activeSelf);
        Assert.False(JoystickManche.usingAccelerometer);
        Assert.Equal(Vector3.zero, CalibrationManager.FixedAcceleration());
        // AcceleromterEnabled stores 0 under Control and turns tilt steering back on.
        pause.AcceleromterEnabled();
        Assert.Equal(0, PlayerPrefs.GetInt("Control"));
        Assert.True(JoystickManche.usingAccelerometer);

        // Resuming restores the timescale to 1 and hides the panel.
        pause.ResumeGame();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Scenes.pausePanel.activeSelf);
        Scenes.pausePanel.SetActive(true);
        pause.BackToMenu();
        Assert.True(pause.leavepanel.activeSelf);
        // Confirming loads Loading and then MenuScene. Leaving this way leaves the mission Locked.
        pause.Yestomenu();
        Host.RunSeconds(1f);
        Assert.Equal(new[] { "Loading", "MenuScene" }, loaded);
        Assert.Equal(MissionStatus.Locked, PlayerPrefsHelper.GetMissionStatus("c172", "m_01_riverton"));
    }

    [Fact]
    public void LandingOnTheDestinationRunwayEndsTheMissionAndTheMenuUnlocksTheNext()
    {
        Fly("m_01_riverton");
        // The last group and airplane are stored so the menu shown after landing can list the
        // c172's missions.
        PlayerPrefsHelper.SetLastAirplaneGroup("general");
        PlayerPrefsHelper.SetLastAirplane("c172");
        Host.RunSeconds(1f);
        Assert.Equal("GameScene", Host.ActiveScene);

        // Reaching the finish and waiting 2 s ends the mission, and clicking riverton then opens
        // its mission buttons in MenuScene.
        Scenes.FlyTo(Finish + Terrain);
        Host.RunSeconds(2f);
        Object.FindObjectsOfType<MenuButtonCity>().First(c => c.name == "City_riverton").OnClick();

        Assert.Equal("MenuScene", Host.ActiveScene);
        // Sorted by name: the flown mission is Done, the next is Unlocked and the third is still
        // Locked.
        Assert.Equal(new[] { MissionStatus.Done, MissionStatus.Unlocked, MissionStatus.Locked },
            Object.FindObjectsOfType<MenuButtonMission>().OrderBy(m => m.missionName).Select(m => m.missionStatus));
    }

    [Fact]
    public void TheEndOfThePathToAnotherCityFliesTheSecondLegIntoItsRunway()
    {
        Fly("m_03_riverton");
        // Reaching the end of the path at riverton's edge loads harbor and sets
        // goToDestinationCity.
        Scenes.FlyTo(Finish + Terrain);
        Host.RunSeconds(1f);

        // Coming in over the western edge of harbor at flying altitude, heading east.
        TGGameManager manager = Object.FindObjectOfType<TGGameManager>();
        Assert.True(TGGameManager.goToDestinationCity);
        Assert.Equal(("harbor", "harbor"), (TGGameManager.currentCityDefinition.name, manager.terrain.name));
        // The aircraft is 300 m up and airborne. The terrain is shifted about 8000 m east, so its
        // western edge lies under the aircraft.
        Assert.Equal(new Vector3(0, 300, 0), manager.airplaneTransform.position);
        Assert.Equal(90f, manager.airplaneTransform.eulerAngles.y, 2);
        Assert.False(manager.planeControl.grounded);
        Assert.InRange(-Terrain.x, -8100f, -7900f);
        // The finish of this leg is harbor's HBR_04 threshold.
        Assert.Equal(Threshold("HBR_04"), Finish);

        // Reaching it marks mission 3 Done and clears goToDestinationCity.
        Scenes.FlyTo(Finish + Terrain);
        Host.RunSeconds(1f);
        Assert.Equal(MissionStatus.Done, PlayerPrefsHelper.GetMissionStatus("c172", "m_03_riverton"));
        Assert.False(TGGameManager.goToDestinationCity);
    }
}
