using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The play button: buys the selected aircraft or starts the selected mission.
/// </summary>
public class ButtonPlay : MonoBehaviour
{
    public Sprite buyImage;
    public Sprite playImage;
    [HideInInspector]
    public DefinitionMission selectedMission;

    private DefinitionAirplane airplane;

    public void SetSelectedAirplane(DefinitionAirplane airplane)
    {
        this.airplane = airplane;
        SetTextAndImage(airplane.owned ? string.Empty : airplane.price, airplane.owned, airplane.owned);
    }

    /// <summary>
    /// Shows the price of an aircraft to buy, or the play image for an owned one.
    /// </summary>
    public void SetTextAndImage(string text, bool owned, bool options)
    {
        GetComponentInChildren<UIBitmapFont>().text = text;
        GetComponent<Image>().sprite = owned ? playImage : buyImage;
    }

    public void OnClick()
    {
        MenuController menuController = FindObjectOfType<MenuController>();
        if (!airplane.owned)
        {
            menuController.inapps.StartPurchase(airplane.name);
            return;
        }

        string cityName = FindObjectOfType<MenuContainerCities>().GetSelectedCityName();
        if (selectedMission != null && cityName != string.Empty)
        {
            PlayerPrefsHelper.SetLastAirplane(airplane.name);
            PlayerPrefsHelper.SetLastAirplaneGroup(FindObjectOfType<MenuContainerAirplaneGroups>().GetSelectedAirplaneGroupName());
            TGGameManager.currentAirplane = airplane;
            TGGameManager.currentMission = selectedMission;
            TGGameManager.currentCityDefinition = MenuController.citiesDefinitions.First(c => c.name == cityName);
            LoadingScene.SceneToLoad = "GameScene";
            SceneManager.LoadScene("Loading");
        }
    }
}
