using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Script of the game scene: spawns the aircraft of the chosen mission on its origin runway and
/// runs the guide rings. The statics are set by the menu before the scene loads.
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

        // The runway runs along the threshold's x axis, so the aircraft's nose is turned 90
        // degrees from it.
        GameObject threshold = GameObject.Find("Runway_" + currentMission.originRunway.Replace(" ", "_") + "_Threshold");
        airplane = (GameObject)Instantiate(Resources.Load("Prefabs/" + currentAirplane.name, typeof(GameObject)));
        airplane.transform.position = threshold.transform.position;
        airplane.transform.rotation = Quaternion.Euler(0, threshold.transform.eulerAngles.y + 90, 0);
        airplaneTransform = airplane.transform;
        planeControl = airplane.GetComponent<TGPlaneControl>();
        airplane.GetComponentInChildren<ShadowManager>().Initialize();

        waypointsGenerator = FindObjectOfType<WaypointsGenerator>();
        waypointsGenerator.gameManager = this;
        waypointsGenerator.GenerateRingsPositions();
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
            finishMissionCollider.AddComponent<BoxCollider>().isTrigger = true;
        }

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
    /// A successful mission is saved as done for this aircraft, so the menu unlocks the next one.
    /// Either way the game goes back to the menu through the Loading scene.
    /// </summary>
    public void FinishMission(bool success)
    {
        if (success)
        {
            PlayerPrefsHelper.SetMissionStatus(currentAirplane.name, currentMission.name, MissionStatus.Done);
        }

        LoadingScene.SceneToLoad = "MenuScene";
        SceneManager.LoadScene("Loading");
    }
}
