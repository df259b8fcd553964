using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Free flight menu: a button per city, then the runways of the chosen city.
/// </summary>
public class MenuContainerFreeFlight : MonoBehaviour
{
    public enum FreeFlightSubMenuOption
    {
        Runway
    }

    public enum FreeFlightButtonType
    {
        City,
        Item
    }

    public GameObject cityButtonTemplate;
    public GameObject itemButtonTemplate;
    public Sprite[] cityTextures;

    public Dictionary<string, MenuButtonFreeFlightCities> freeFlightCitiesDictionary = new Dictionary<string, MenuButtonFreeFlightCities>();

    private const int leftOffsetPixels = 20;
    private DefinitionCity selectedCity;

    void Start()
    {
        // MenuController reads the cities in its own Start, so the buttons wait for every Start.
        Invoke("LoadCities", 0f);
    }

    /// <summary>
    /// Creates a city button per city of MenuController.citiesDefinitions, in their order.
    /// </summary>
    private void LoadCities()
    {
        int xPosition = leftOffsetPixels;
        foreach (DefinitionCity city in MenuController.citiesDefinitions)
        {
            RectTransform rect = CreateButton(cityButtonTemplate, "FreeFlightCity_" + city.name, xPosition, 0);
            xPosition += (int)rect.sizeDelta.x + leftOffsetPixels;

            MenuButtonFreeFlightCities button = rect.GetComponent<MenuButtonFreeFlightCities>();
            button.myType = FreeFlightButtonType.City;
            button.SetContent(cityTextures.First(s => s.name == city.name), city.name, city);
        }
    }

    /// <summary>
    /// Selects an owned city and replaces the item buttons with a button per runway of its airports.
    /// </summary>
    public void HandleMenuCityClick(MenuButtonFreeFlightCities button)
    {
        selectedCity = button.cityDefinition;
        foreach (MenuButtonFreeFlightItems item in GetComponentsInChildren<MenuButtonFreeFlightItems>())
        {
            Destroy(item.gameObject);
        }

        List<DefinitionAirport> airports = new List<DefinitionAirport>();
        ObjectDefinition.LoadXmlIntoList(Resources.Load<TextAsset>("Menu/Data/Cities/" + selectedCity.name.ToLower().Trim() + "_airports").text, airports);

        int xPosition = leftOffsetPixels;
        foreach (DefinitionAirport airport in airports)
        {
            foreach (string runway in airport.runways.Split(' '))
            {
                RectTransform rect = CreateButton(itemButtonTemplate, "FreeFlightRunway_" + airport.name + "_" + runway, xPosition, -250);
                xPosition += (int)rect.sizeDelta.x + leftOffsetPixels;

                MenuButtonFreeFlightItems item = rect.GetComponent<MenuButtonFreeFlightItems>();
                item.myType = FreeFlightButtonType.Item;
                item.myOption = FreeFlightSubMenuOption.Runway;
                item.SetContent(airport.name + " " + runway);
            }
        }
    }

    /// <summary>
    /// Starts the free flight as Play starts a mission: it starts and ends on the clicked runway,
    /// "AIRPORT NN", in the selected city, with the selected aircraft, or buys that aircraft.
    /// </summary>
    public void HandleMenuClick(MenuButtonFreeFlightItems button)
    {
        string runway = button.GetComponentInChildren<Text>().text;
        FindObjectOfType<ButtonPlay>().Play(new DefinitionMission { name = "m_00_" + selectedCity.name.ToLower().Trim(), originRunway = runway, destRunway = runway }, selectedCity.name);
    }

    private RectTransform CreateButton(GameObject template, string name, int x, int y)
    {
        GameObject button = Instantiate(template);
        button.name = name;
        RectTransform rect = button.GetComponent<RectTransform>();
        rect.SetParent(transform);
        rect.localScale = Vector3.one;
        rect.anchoredPosition = new Vector2(x, y);
        return rect;
    }
}
