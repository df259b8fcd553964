/*
 * Sets up the menu scene when it opens. Start fills the sprite lookups by sprite name and reloads
 * the city list from Resources. It then has the airplane-group and city containers build their
 * buttons, using the same left offset for both. The static city and airplane definitions outlive
 * the scene: the free-flight menu reads the city list after every Start has run, and the game
 * scene looks up the destination city in it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script of the menu scene: holds what the menu buttons read and starts the menu.
/// </summary>
public class MenuController : MonoBehaviour
{
    /// <summary>
    /// Static, so it stays filled after the game scene loads; TGGameManager finds the destination
    /// city of a second leg in it.
    /// </summary>
    public static List<DefinitionCity> citiesDefinitions = new List<DefinitionCity>();
    public static Dictionary<string, DefinitionAirplane> airplaneDefinitions = new Dictionary<string, DefinitionAirplane>();

    public GameObject airplaneGroupButtonTemplate;
    public GameObject airplanesContainerTemplate;
    public GameObject missionsContainerTemplate;
    public GameObject lockedImagePrefab;

    public Sprite lowerBuyImage;
    public Sprite lowerOwnedImage;
    public Sprite upperBuyImage;
    public Sprite upperOwnedImage;
    public Sprite doneMissionSprite;
    public Sprite[] missionNumberSprites;
    public Sprite[] airplaneGroupsTextures;
    public Sprite[] airplaneTextures;

    /// <summary>
    /// Keyed by sprite name and filled in Start, so a lookup made before Start finds nothing.
    /// </summary>
    public Dictionary<string, Sprite> airplaneGroupsTexturesDictionary = new Dictionary<string, Sprite>();
    public Dictionary<string, Sprite> airplaneTexturesDictionary = new Dictionary<string, Sprite>();
    public Dictionary<string, MenuButtonAirplane> airplanesButtonsBundles = new Dictionary<string, MenuButtonAirplane>();
    public Dictionary<string, MenuButtonCity> citiesButtonsBundles = new Dictionary<string, MenuButtonCity>();
    public Dictionary<string, List<DefinitionAirport>> airportsDefinitions = new Dictionary<string, List<DefinitionAirport>>();

    /// <summary>
    /// MoveRightAndDestroy uses this as the x at which a sliding container has left the screen.
    /// </summary>
    public int canvasX = 1920;
    public Vector2 referenceResolution = new Vector2(1920, 1080);
    [HideInInspector]
    public bool hasMultipleAirplaneGroups;
    public InAppManager inapps;
    public WeekPromotion weeklyPromotion;

    private const int leftOffsetPixels = 20;
    private MenuContainerAirplaneGroups airplaneGroups;

    void Start()
    {
        foreach (Sprite sprite in airplaneGroupsTextures)
        {
            // Assigning through the indexer means a repeated sprite name replaces the earlier
            // sprite instead of throwing.
            airplaneGroupsTexturesDictionary[sprite.name] = sprite;
        }
        foreach (Sprite sprite in airplaneTextures)
        {
            airplaneTexturesDictionary[sprite.name] = sprite;
        }

        // The list is static, so it is read again each time the menu opens.
        citiesDefinitions.Clear();
        // The city buttons follow the order of the cities in this XML.
        ObjectDefinition.LoadXmlIntoList<DefinitionCity>(Resources.Load<TextAsset>("Menu/Data/Cities/Cities").text, citiesDefinitions);

        // Kept so that GetSelectedAirplaneName can forward to it; calling that method before Start
        // runs hits a null field.
        airplaneGroups = FindObjectOfType<MenuContainerAirplaneGroups>();
        airplaneGroups.LoadAirplaneGroups(leftOffsetPixels, canvasX);
        // The cities must be loaded before this call, because the container builds its buttons
        // from citiesDefinitions.
        FindObjectOfType<MenuContainerCities>().LoadCities(leftOffsetPixels);
    }

    /// <summary>
    /// Whether the player owns every product.
    /// </summary>
    public static bool IsFullGame()
    {
        // Static, so it searches the scene instead of reading the inapps field; with no
        // InAppManager present it returns false.
        InAppManager inapps = FindObjectOfType<InAppManager>();
        return inapps != null && inapps.CheckOwnsItem(InAppManager.IAP_ALL_PRODUCTS);
    }

    public string GetSelectedAirplaneName()
    {
        return airplaneGroups.GetSelectedAirplaneName();
    }
}
