using System.Collections.Generic;
using UnityEngine;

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

    public Dictionary<string, MenuButtonFreeFlightCities> freeFlightCitiesDictionary = new Dictionary<string, MenuButtonFreeFlightCities>();

    public void HandleMenuCityClick(MenuButtonFreeFlightCities button)
    {
    }

    public void HandleMenuClick(MenuButtonFreeFlightItems button)
    {
    }
}
