using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button for one mission. Initialize must run first, as it sets the mission and status used by the
/// other methods.
/// </summary>
public class MenuButtonMission : MonoBehaviour
{
    [HideInInspector]
    public float originalXPosition;
    [HideInInspector]
    public  RectTransform myTransform;                  // Transform component of this menu button
    [HideInInspector]
    public string missionName;
    private MenuContainerMissions parentContainer;      // This button container, which is the missions container
    private int myIndex;                                // This item's index
    private Image myFrame;
    private DefinitionMission mission;

    private GameObject lockedImage;

    [HideInInspector]
    public MissionStatus missionStatus;

    private MenuController menuController;

    /// <summary>
    /// This function shows a single mission button.
    /// </summary>
    /// <param name="parent">Parent missions container</param>
    /// <param name="index">This element's index</param>
    /// <param name="mission">The mission object</param>
    public void Initialize(MenuContainerMissions parent, int index, DefinitionMission mission)
    {

        menuController = FindObjectOfType<MenuController>();
        this.mission = mission;
        myTransform = GetComponent<RectTransform>();
        myFrame = myTransform.FindChild("AirportImageFrame").GetComponent<Image>();
        parentContainer = parent;
        originalXPosition = myTransform.anchoredPosition.x;
        myIndex = index;
        missionName = mission.name;

        // The third '_' part of the mission name, lowercased, names the city, e.g. "m_01_paris"
        // gives "paris_airports". The file is loaded once and cached.
        if (!FindObjectOfType<MenuController>().airportsDefinitions.ContainsKey(mission.name.Split('_')[2].ToLower() + "_airports"))
        {
            List<DefinitionAirport> airports = new List<DefinitionAirport>();
            TextAsset airportsXml = Resources.Load<TextAsset>("Menu/Data/Cities/" + mission.name.Split('_')[2].ToLower() + "_airports");
            ObjectDefinition.LoadXmlIntoList<DefinitionAirport>(airportsXml.text, airports);

            FindObjectOfType<MenuController>().airportsDefinitions.Add(mission.name.Split('_')[2].ToLower() + "_airports", airports);
        }

        // Matches the airport by the first space-separated token of originRunway, ignoring case.
        // First throws if no airport matches.
        string airportName = FindObjectOfType<MenuController>().airportsDefinitions[mission.name.Split('_')[2].ToLower() + "_airports"].Where(a => a.name.ToLower().Trim() == mission.originRunway.Split(' ')[0].ToLower().Trim()).First().displayName;
        string[] split = airportName.Split(' ');
        airportName = string.Empty;
        // Inserts at most one line break, where the text first reaches 11 characters. "Charles de
        // Gaulle" becomes "Charles de" and "Gaulle". A first word of 10 or more letters breaks
        // right after it, since its check counts the trailing space.
        bool foundFirstLine = true;
        for (int i = 0; i < split.Length; i++)
        {
            if (i > 0)
            {
                string attempt = airportName + " " + split[i];
                if (attempt.Length >= 11 && foundFirstLine)
                {
                    foundFirstLine = false;
                    airportName += System.Environment.NewLine + split[i];
                }
                else
                {
                    airportName += " " + split[i];

                }
            }
            else
            {
                string attempt = split[i] + " ";
                if (attempt.Length >= 11 && foundFirstLine)
                {
                    foundFirstLine = false;
                    airportName = split[i] + System.Environment.NewLine;
                }
                else
                {
                    airportName = split[i];

                }
            }
        }

        myTransform.FindChild("TextAirportName").GetComponent<UIBitmapFont>().text = airportName;

        // menuOrder is split into tens and units, e.g. 23 uses sprites "2" and "3". Sprites must
        // be named "0" to "9", and values of 100 or more find no tens sprite.
        myTransform.FindChild("MissionNumber1").GetComponent<Image>().sprite = menuController.missionNumberSprites.Where(s => s.name == (mission.menuOrder/10).ToString()).First();
        myTransform.FindChild("MissionNumber2").GetComponent<Image>().sprite = menuController.missionNumberSprites.Where(s => s.name == (mission.menuOrder%10).ToString()).First();

        myTransform.FindChild("TextICAOs").GetComponent<UIBitmapFont>().text = mission.originRunway + System.Environment.NewLine + mission.destRunway;



        // Status is stored per selected aircraft and mission, so each aircraft has its own
        // progress.
        missionStatus = PlayerPrefsHelper.GetMissionStatus(menuController.GetSelectedAirplaneName(), mission.name);


        // If the status in PlayerPrefs is done, set it directly
        if (missionStatus == MissionStatus.Done)
        {
            myFrame.sprite = menuController.doneMissionSprite;
        }
        else if (missionStatus == MissionStatus.Locked)
        {
            // Create a new locked image
            lockedImage = Instantiate(menuController.lockedImagePrefab);
            // The lock overlay is a centered child of the button, removed again in UnlockMission.
            RectTransform rect = lockedImage.GetComponent<RectTransform>();
            rect.SetParent(myTransform);
            rect.anchoredPosition = Vector2.zero;
            rect.localScale = Vector3.one;
        }

    }

    /// <summary>
    /// This function is called by MenuMissionsContainer when you see the end up animation of a missioon,
    /// it changes the button's status data in PlayerPrefs
    /// </summary>
    public void UnlockMission()
    {
        // Only a locked mission changes. The new Unlocked state is saved for the selected
        // aircraft.
        if (missionStatus == MissionStatus.Locked)
        {
            Destroy(lockedImage);
            missionStatus = MissionStatus.Unlocked;
            PlayerPrefsHelper.SetMissionStatus(menuController.GetSelectedAirplaneName(), mission.name, MissionStatus.Unlocked);
        }
    }

    public void AdjustVisibility(bool visible)
    {
        // The image of the button itself cannot be disabled, only the children images
        for (int i = 0; i < myTransform.childCount; i++)
        {
            myTransform.GetChild(i).gameObject.SetActive(visible);
        }
    }

    /// <summary>
    /// Get if the item should be visible at a given moment
    /// </summary>
    public void CheckVisibleAndAdjust()
    {
        AdjustVisibility(parentContainer.IsItemVisible(myIndex));
    }

    /// <summary>
    /// On click, check if this mission is allowed to be played, as in, if it's not locked.
    /// Then select this mission.
    /// </summary>
    public void OnClick()
    {
        // Clicks on locked missions are ignored.
        if (missionStatus != MissionStatus.Locked)
        {
            SelectThisMission();
        }
    }

    /// <summary>
    /// Direct missions container to select this mission
    /// </summary>
    private void SelectThisMission()
    {
        parentContainer.SelectMission(mission);
    }

    /// <summary>
    /// Change this especial button's frame color to show if a mission is selected or not
    /// </summary>
    /// <param name="selected">The desired visual state</param>
    public void SetSelected(bool selected)
    {
        if (selected)
        {
            myFrame.color = new Color(0.7647f, 0.7764f, 1f);

        }
        else
        {
            myFrame.color = new Color(1f, 1f, 1f);
        }
    }


}
