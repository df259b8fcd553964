using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Script of the game scene: spawns the aircraft of the chosen mission on its origin runway, or
/// coming into the destination city on a second leg, and runs the guide rings. The statics are set
/// by the menu before the scene loads.
/// </summary>
public class TGGameManager : MonoBehaviour
{
    public static DefinitionMission currentMission;
    public static DefinitionAirplane currentAirplane;
    public static DefinitionCity currentCityDefinition;
    public static bool goToDestinationCity;
    public static GameObject airplane;

    public GameObject ringPrefab;
    public Texture minimapTexture;
    [HideInInspector]
    public GameObject terrain;
    [HideInInspector]
    public Transform terrainParts;
    [HideInInspector]
    public TGPlaneControl planeControl;
    [HideInInspector]
    public Transform airplaneTransform;
    [HideInInspector]
    public Transform myTransform;
    [HideInInspector]
    public string originCity;
    [HideInInspector]
    public string destinationCity;
    [HideInInspector]
    public GameObject startRunwayStartThreshold;
    [HideInInspector]
    public GameObject endRunwayStartThreshold;

    private WaypointsGenerator waypointsGenerator;
    private GameObject finishMissionCollider;

    void Start()
    {
        myTransform = transform;
        terrain = FindObjectOfType<TerrainScript>().gameObject;
        terrainParts = terrain.transform;

        // The city is the third '_' part of the mission name, e.g. "m_01_riverton".
        originCity = currentMission.name.Split('_')[2].ToLower().Trim();
        destinationCity = string.IsNullOrEmpty(currentMission.destinationCity) ? originCity : currentMission.destinationCity.ToLower().Trim();

        airplane = (GameObject)Instantiate(Resources.Load("Prefabs/" + currentAirplane.name, typeof(GameObject)));
        airplaneTransform = airplane.transform;
        planeControl = airplane.GetComponent<TGPlaneControl>();
        waypointsGenerator = FindObjectOfType<WaypointsGenerator>();
        waypointsGenerator.gameManager = this;

        if (goToDestinationCity)
        {
            // The second leg comes in from the origin city at flying altitude; the spawn point looks
            // back toward that city, so the aircraft is turned to keep its way.
            RingPosition spawn = waypointsGenerator.GetSecondCityAirplaneSpawnPosition();
            airplaneTransform.position = spawn.position;
            airplaneTransform.rotation = Quaternion.Euler(0, spawn.rotation.eulerAngles.y + 180, 0);
            planeControl.grounded = false;
        }
        else
        {
            // The runway runs along the threshold's x axis, so the aircraft's nose is turned 90
            // degrees from it.
            GameObject threshold = GameObject.Find("Runway_" + currentMission.originRunway.Replace(" ", "_") + "_Threshold");
            airplaneTransform.position = threshold.transform.position;
            airplaneTransform.rotation = Quaternion.Euler(0, threshold.transform.eulerAngles.y + 90, 0);
        }
        airplane.GetComponentInChildren<ShadowManager>().Initialize();

        // The path is laid out with the terrain still at the origin, so it is kept in terrain
        // coordinates.
        waypointsGenerator.GenerateRingsPositions();
        // A free flight starts on its finish runway.
        finishMissionCollider.GetComponent<FinishMissionCollider>().skipEntry =
            finishMissionCollider.GetComponent<BoxCollider>().bounds.Intersects(airplane.GetComponent<BoxCollider>().bounds);

        // Floating origin: the aircraft stays at the world origin and the terrain moves under it.
        terrainParts.position -= new Vector3(airplaneTransform.position.x, 0, airplaneTransform.position.z);
        airplaneTransform.position = new Vector3(0, airplaneTransform.position.y, 0);
    }

    void Update()
    {
        waypointsGenerator.UpdateRings();
    }

    /// <summary>
    /// Places the finish point: on the destination runway for a landing, else at the end of the
    /// path, where the flight leaves for the next city.
    /// </summary>
    public void CreateDestinationCollider(bool landing)
    {
        if (finishMissionCollider == null)
        {
            finishMissionCollider = new GameObject("FinishMissionCollider");
            finishMissionCollider.AddComponent<FinishMissionCollider>();
            BoxCollider box = finishMissionCollider.AddComponent<BoxCollider>();
            box.isTrigger = true;
            // Takes a touchdown anywhere near the threshold.
            box.size = new Vector3(400, 100, 400);
        }
        finishMissionCollider.GetComponent<FinishMissionCollider>().landing = landing;

        if (landing)
        {
            finishMissionCollider.transform.position = endRunwayStartThreshold.transform.position;
        }
        else
        {
            finishMissionCollider.transform.position = waypointsGenerator.ringsPositions[waypointsGenerator.ringsPositions.Count - 1].position;
        }
        finishMissionCollider.transform.SetParent(terrain.transform, true);
    }

    /// <summary>
    /// The second leg: the destination city becomes the current one and the game scene loads
    /// again, with the aircraft coming into it.
    /// </summary>
    public void LeaveForDestinationCity()
    {
        goToDestinationCity = true;
        currentCityDefinition = MenuController.citiesDefinitions.First(c => c.name.ToLower().Trim() == destinationCity);
        LoadingScene.SceneToLoad = "GameScene";
        SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// A successful mission is saved as done for this aircraft, so the menu unlocks the next one.
    /// Either way the game goes back to the menu through the Loading scene.
    /// </summary>
    public void FinishMission(bool success)
    {
        goToDestinationCity = false;
        if (success)
        {
            PlayerPrefsHelper.SetMissionStatus(currentAirplane.name, currentMission.name, MissionStatus.Done);
        }

        LoadingScene.SceneToLoad = "MenuScene";
        SceneManager.LoadScene("Loading");
    }
}
