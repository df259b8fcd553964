using UnityEngine;

/// <summary>
/// Row of city buttons. Selecting a city opens its missions for the selected aircraft.
/// </summary>
public class MenuContainerCities : MonoBehaviour
{
    [HideInInspector]
    public MenuButtonCity[] cityButtonObjects;
    [HideInInspector]
    public int selectedCity = -1;

    public string GetSelectedCityName()
    {
        return string.Empty;
    }

    public void HandleItemClick(int itemIndex, bool owned, string price, string itemName)
    {
    }

    public bool IsItemVisible(int index)
    {
        return true;
    }

    public void SetPricesVisibility()
    {
    }
}
