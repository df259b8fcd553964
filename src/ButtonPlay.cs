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
        Play(selectedMission, FindObjectOfType<MenuContainerCities>().GetSelectedCityName());
    }

    /// <summary>
    /// Buys the selected aircraft when it is not owned, else flies it on the mission in the city;
    /// the free flight menu starts its flights here too.
    /// </summary>
    public void Play(DefinitionMission mission, string cityName)
    {
        MenuController menuController = FindObjectOfType<MenuController>();
        if (!airplane.owned)
        {
            menuController.inapps.StartPurchase(airplane.name);
            return;
        }

        if (mission != null && cityName != string.Empty)
        {
            PlayerPrefsHelper.SetLastAirplane(airplane.name);
            PlayerPrefsHelper.SetLastAirplaneGroup(FindObjectOfType<MenuContainerAirplaneGroups>().GetSelectedAirplaneGroupName());
            TGGameManager.currentAirplane = airplane;
            TGGameManager.currentMission = mission;
            TGGameManager.currentCityDefinition = MenuController.citiesDefinitions.First(c => c.name == cityName);
            LoadingScene.SceneToLoad = "GameScene";
            SceneManager.LoadScene("Loading");
        }
    }
}
