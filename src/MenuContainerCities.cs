using UnityEngine;

/// <summary>
/// Row of city buttons. Selecting a city opens its missions for the selected aircraft.
/// </summary>
public class MenuContainerCities : MonoBehaviour
{
    public GameObject cityTemplate;
    [HideInInspector]
    public MenuButtonCity[] cityButtonObjects;
    [HideInInspector]
    public int selectedCity = -1;

    private int leftOffsetPixels;
    private MenuController menuController;

    /// <summary>
    /// Creates a button per city of MenuController.citiesDefinitions, in their order.
    /// </summary>
    public void LoadCities(int leftOffsetPixels)
    {
        menuController = FindObjectOfType<MenuController>();
        this.leftOffsetPixels = leftOffsetPixels;
        selectedCity = -1;
        cityButtonObjects = new MenuButtonCity[MenuController.citiesDefinitions.Count];

        int xPosition = leftOffsetPixels;
        for (int i = 0; i < cityButtonObjects.Length; i++)
        {
            GameObject city = Instantiate(cityTemplate);
            city.name = "City_" + MenuController.citiesDefinitions[i].name;
            RectTransform rect = city.GetComponent<RectTransform>();
            rect.SetParent(transform);
            rect.localScale = Vector3.one;
            rect.anchoredPosition = new Vector2(xPosition, 0);
            xPosition += (int)rect.sizeDelta.x + leftOffsetPixels;

            cityButtonObjects[i] = city.GetComponent<MenuButtonCity>();
            cityButtonObjects[i].Initialize(this, i, leftOffsetPixels, MenuController.citiesDefinitions[i].name);
        }
    }

    public string GetSelectedCityName()
    {
        if (selectedCity == -1)
        {
            return string.Empty;
        }

        return MenuController.citiesDefinitions[selectedCity].name;
    }

    /// <summary>
    /// An unowned city is bought. An owned one is selected, moved to the first slot and opens its
    /// missions beside it; clicking the selected city again closes it.
    /// </summary>
    public void HandleItemClick(int itemIndex, bool owned, string price, string itemName)
    {
        if (!owned)
        {
            menuController.inapps.StartPurchase(itemName);
            return;
        }

        if (selectedCity != -1)
        {
            cityButtonObjects[selectedCity].UnselectThisItem();
            cityButtonObjects[selectedCity].myTransform.anchoredPosition = new Vector2(cityButtonObjects[selectedCity].originalXPosition, 0);
        }

        selectedCity = itemIndex == selectedCity ? -1 : itemIndex;
        if (selectedCity != -1)
        {
            cityButtonObjects[selectedCity].myTransform.anchoredPosition = new Vector2(leftOffsetPixels, 0);
        }

        for (int i = 0; i < cityButtonObjects.Length; i++)
        {
            cityButtonObjects[i].CheckVisibleAndAdjust();
        }

        string airplaneName = menuController.GetSelectedAirplaneName();
        if (selectedCity != -1 && airplaneName != string.Empty)
        {
            TextAsset missionsXML = Resources.Load<TextAsset>("Menu/Data/Missions/" + airplaneName.ToLower().Trim() + "_" + GetSelectedCityName().ToLower().Trim() + "_missions");
            cityButtonObjects[selectedCity].CreateMissionsContainer(missionsXML);
        }
    }

    /// <summary>
    /// While a city is selected, only that city is shown; its missions take the rest of the row.
    /// </summary>
    public bool IsItemVisible(int index)
    {
        return selectedCity == -1 || selectedCity == index;
    }

    public void SetPricesVisibility()
    {
        for (int i = 0; i < cityButtonObjects.Length; i++)
        {
            cityButtonObjects[i].ShowPrice(IsItemVisible(i));
        }
    }
}
