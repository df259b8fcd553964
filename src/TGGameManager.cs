using UnityEngine;

/// <summary>
/// Script of the game scene: spawns the aircraft of the chosen mission and runs the guide rings.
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

    public void CreateDestinationCollider(bool landing)
    {
    }

    public void FinishMission(bool success)
    {
    }
}
