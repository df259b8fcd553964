/*
 * Exercises the aircraft and mission menu: the group strip, the aircraft list, city buttons,
 * mission buttons and the Play button. OpenMenu saves a group and an aircraft, loads the menu
 * scene and, before the first second of frames, runs an optional setup. That setup can mark store
 * products owned, change the week promotion or set mission statuses. The helpers find buttons
 * among active objects by group name, aircraft name or City_ prefixed object name. The tests then
 * check sprites, texts and the statics that TGGameManager and PlayerPrefsHelper expose after
 * clicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests
{
    const string Id = "com.game.flight.";

    /// <summary>The menu opened with a saved group and aircraft; setup runs before its first frame.</summary>
    static MenuController OpenMenu(string group = "general", string airplane = "c172", Action setup = null)
    {
        TestHost.Reset();
        PlayerPrefsHelper.SetLastAirplaneGroup(group);
        PlayerPrefsHelper.SetLastAirplane(airplane);
        SceneManager.LoadScene("MenuScene");
        // Work that has to be in place before the menu builds its buttons goes here, such as
        // promotions or owned products. Changes made after RunSeconds would come too late for the
        // first layout.
        setup?.Invoke();
        Host.RunSeconds(1f);
        return Object.FindObjectOfType<MenuController>();
    }

    static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
    static MenuButtonAirplaneGroup Group(string name) => All<MenuButtonAirplaneGroup>().First(g => g.groupName == name);
    static MenuButtonAirplane Airplane(string name) => All<MenuButtonAirplane>().First(a => a.airplaneName == name);
    /// <summary>
    /// City buttons are matched by their GameObject name with a City_ prefix, not by a definition
    /// field.
    /// </summary>
    static MenuButtonCity City(string name) => All<MenuButtonCity>().First(c => c.name == "City_" + name);
    static ButtonPlay Play => Object.FindObjectOfType<ButtonPlay>();
    static string PlayText => Play.GetComponentInChildren<UIBitmapFont>().text;
    static Image Child(Component c, string name) => c.transform.Find(name).GetComponent<Image>();
    /// <summary>
    /// Returns an empty string while no group is open, which the tests use to detect a closed
    /// strip.
    /// </summary>
    static string OpenGroup => Object.FindObjectOfType<MenuContainerAirplaneGroups>().GetSelectedAirplaneGroupName();

    [Fact]
    public void GroupsStripOpensTheSavedGroupAndSwitchesGroups()
    {
        MenuController menu = OpenMenu("general");
        GameObject plus = Play.transform.parent.Find("ImageAirplanePlus").gameObject;
        Assert.Equal("general", OpenGroup);
        // The open general group is labelled +2 for its two aircraft, listed learjet then c172,
        // and its button sits at x 20.
        Assert.Equal("+2", Group("general").GetComponentInChildren<UIBitmapFont>().text);
        Assert.Equal(new[] { "learjet", "c172" }, All<MenuButtonAirplane>().Select(a => a.airplaneName));
        Assert.Equal(20, Group("general").myTransform.anchoredPosition.x);
        Assert.True(plus.activeSelf);

        Group("general").OnClick();
        // The plus image hides at once on the click, while the group's aircraft only disappear
        // after the second of frames.
        Assert.False(plus.activeSelf);
        Host.RunSeconds(1f);
        Assert.Equal("", OpenGroup);
        Assert.Empty(All<MenuButtonAirplane>());
        // With the group closed its button moves from x 20 to 340.
        Assert.Equal(340, Group("general").myTransform.anchoredPosition.x);
        Object.FindObjectOfType<MenuContainerAirplaneGroups>().SelectGroup("military");
        // Selecting military from code while the strip is closed leaves every group closed.
        Assert.Equal("", OpenGroup);

        Group("airliner").OnClick();
        Host.RunSeconds(1f);
        Assert.Equal("airliner", OpenGroup);
        // Opening airliner selects b737 even though c172 was the saved aircraft.
        Assert.Equal("b737", menu.GetSelectedAirplaneName());

        Object.FindObjectOfType<MenuContainerAirplaneGroups>().SelectGroup("general");
        Host.RunSeconds(2f);
        Assert.Equal("general", OpenGroup);
        Assert.Equal(new[] { "learjet", "c172" }, All<MenuButtonAirplane>().Select(a => a.airplaneName));
    }

    [Fact]
    public void AircraftListRestoresTheLastAircraftAndOpensItsMissionsInTheSelectedCity()
    {
        MenuController menu = OpenMenu("general", "c172");
        Assert.Equal("c172", menu.GetSelectedAirplaneName());
        Assert.True(Airplane("learjet").myTransform.anchoredPosition.x < Airplane("c172").myTransform.anchoredPosition.x);
        // The owned c172 gets the lower owned image and no Play text. The unowned learjet gets the
        // buy image, and selecting it puts its ₩4,400.00 price and the buy sprite on Play.
        Assert.Equal(menu.lowerOwnedImage, Child(Airplane("c172"), "ImageAirplanePriceBackground").sprite);
        Assert.Equal(menu.lowerBuyImage, Child(Airplane("learjet"), "ImageAirplanePriceBackground").sprite);
        Assert.Equal("", PlayText);

        Airplane("learjet").OnClick();
        Assert.Equal("₩4,400.00", PlayText);
        Assert.Equal(Play.buyImage, Play.GetComponent<Image>().sprite);

        // Mission statuses are stored per aircraft. While the learjet is selected, riverton's
        // first mission still reads Unlocked even though c172 finished it. Switching to c172
        // refreshes the list to Done, Unlocked, Locked.
        PlayerPrefsHelper.SetMissionStatus("c172", "m_01_riverton", MissionStatus.Done);
        City("riverton").OnClick();
        Assert.Equal(MissionStatus.Unlocked, All<MenuButtonMission>()[0].missionStatus);
        Airplane("c172").OnClick();
        Host.RunSeconds(1f);
        Assert.Equal(new[] { MissionStatus.Done, MissionStatus.Unlocked, MissionStatus.Locked }, All<MenuButtonMission>().Select(m => m.missionStatus));
        Assert.Equal(Play.playImage, Play.GetComponent<Image>().sprite);
    }

    [Fact]
    public void WeeklyPromotionSelectsThePromotedAircraftOnce()
    {
        MenuController menu = OpenMenu("general", "c172", () =>
        {
            WeekPromotion promotion = Object.FindObjectOfType<WeekPromotion>();
            promotion.airplanePromotion = "learjet_promotion";
            promotion.selectThisAirplane = true;
        });
        Assert.Equal("learjet", menu.GetSelectedAirplaneName());
        // The promotion's flag is cleared once it has overridden the saved c172 with the learjet,
        // so a later menu load keeps the saved choice.
        Assert.False(menu.weeklyPromotion.selectThisAirplane);
    }

    [Theory]
    [InlineData(null, "", "BuyLower", "BuyLower", "₩4,400.00", false)]
    [InlineData("learjet", "", "OwnedLower", "Play", "", false)]
    [InlineData(null, "learjet_promotion", "OwnedLower", "BuyLower", "", false)]
    [InlineData("learjet_promotion", "learjet_promotion", "OwnedLower", "Play", "", false)]
    [InlineData("all_products", "", "BuyLower", "BuyLower", "₩4,400.00", true)]
    public void AircraftShowsOwnedPriceOrPromotion(string owned, string promotion, string priceImage, string playImage, string playText, bool fullGame)
    {
        MenuController menu = OpenMenu("general", "learjet", () =>
        {
            if (owned != null)
            {
                Store.MarkOwned(Id + owned);
            }
            Object.FindObjectOfType<WeekPromotion>().airplanePromotion = promotion;
        });
        Image priceBackground = Child(Airplane("learjet"), "ImageAirplanePriceBackground");
        Assert.Equal(priceImage, priceBackground.sprite.name);
        Assert.Equal(!fullGame, priceBackground.enabled);
        // The golden sprite appears exactly when some promotion is set.
        Assert.Equal(promotion != "", Airplane("learjet").GetComponent<Image>().sprite == menu.weeklyPromotion.goldenButton);
        Assert.Equal(playImage, Play.GetComponent<Image>().sprite.name);
        Assert.Equal(playText, PlayText);
    }

    [Fact]
    public void CitiesBuyTheUnownedOneAndOpenOrCloseTheOwnedOnesMissions()
    {
        MenuController menu = OpenMenu();
        MenuContainerCities cities = Object.FindObjectOfType<MenuContainerCities>();
        City("harbor").OnClick();
        // Clicking the unowned harbor leaves no city selected (-1) and shows its ₩3,300.00 price
        // with the upper buy image.
        Assert.Equal(-1, cities.selectedCity);
        Assert.Equal("₩3,300.00", City("harbor").GetComponentInChildren<UIBitmapFont>().text);
        Assert.Equal(menu.upperBuyImage, Child(City("harbor"), "ImagePriceBackground").sprite);
        // Index 1 of the static city definitions is the entry this test treats as harbor, and it
        // stays unowned after the click.
        Assert.False(MenuController.citiesDefinitions[1].owned);

        City("riverton").OnClick();
        Assert.Equal("riverton", cities.GetSelectedCityName());
        Assert.Equal(3, All<MenuButtonMission>().Length);
        Assert.False(City("riverton").transform.Find("ImagePriceBackground").gameObject.activeSelf);
        // With riverton open and its three missions shown, riverton's price background is hidden
        // and harbor's button Image is disabled.
        Assert.False(City("harbor").GetComponent<Image>().enabled);

        City("riverton").OnClick();
        Host.RunSeconds(1f);
        Assert.Equal("", cities.GetSelectedCityName());
        Assert.Empty(All<MenuButtonMission>());
        // A second click on the open riverton closes it after a second, removes its missions and
        // shows harbor's price background again.
        Assert.True(City("harbor").transform.Find("ImagePriceBackground").gameObject.activeSelf);
    }

    [Fact]
    public void APurchaseTheStoreCompletesReachesTheCityAndAircraftButtons()
    {
        MenuController menu = OpenMenu("airliner", "b737");
        // Both products are marked owned before the clicks, so the store completes each purchase
        // when the city and Play are clicked.
        Store.MarkOwned(Id + "harbor");
        Store.MarkOwned(Id + "b737");
        City("harbor").OnClick();
        Play.OnClick();
        Assert.Equal(menu.upperOwnedImage, Child(City("harbor"), "ImagePriceBackground").sprite);
        Assert.Equal("", City("harbor").GetComponentInChildren<UIBitmapFont>().text);
        Assert.True(MenuController.citiesDefinitions[1].owned);
        Assert.Equal(menu.lowerOwnedImage, Child(Airplane("b737"), "ImageAirplanePriceBackground").sprite);
        Assert.Equal(Play.playImage, Play.GetComponent<Image>().sprite);

        // Once bought, harbor opens like an owned city.
        City("harbor").OnClick();
        Assert.Equal("harbor", Object.FindObjectOfType<MenuContainerCities>().GetSelectedCityName());
    }

    [Theory]
    [InlineData("", "Unlocked Locked Locked")]
    [InlineData("m_01_riverton", "Done Unlocked Locked")]
    [InlineData("m_01_riverton m_02_riverton", "Done Done Unlocked")]
    [InlineData("m_02_riverton", "Unlocked Done Unlocked")]
    public void MissionsUnlockTheFirstAndEachAfterADoneOne(string done, string statuses)
    {
        OpenMenu(setup: () =>
        {
            foreach (string mission in done.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                PlayerPrefsHelper.SetMissionStatus("c172", mission, MissionStatus.Done);
            }
        });
        City("riverton").OnClick();
        Host.RunFrames(1);
        MenuButtonMission[] missions = All<MenuButtonMission>();
        Assert.Equal(statuses, string.Join(" ", missions.Select(m => m.missionStatus)));
        // A locked mission is marked by a LockedImage(Clone) child, so the expected marker pattern
        // follows the statuses.
        Assert.Equal(statuses.Split(' ').Select(s => s == "Locked"), missions.Select(m => m.transform.Find("LockedImage(Clone)") != null));
        // The first unlocked mission's status also reads back as Unlocked from PlayerPrefs for
        // c172.
        Assert.Equal(MissionStatus.Unlocked, PlayerPrefsHelper.GetMissionStatus("c172", missions.First(m => m.missionStatus == MissionStatus.Unlocked).missionName));
    }

    [Fact]
    public void MissionButtonsShowAirportNumberAndRunwaysAndIgnoreLockedClicks()
    {
        OpenMenu();
        City("riverton").OnClick();
        MenuButtonMission[] missions = All<MenuButtonMission>();
        Assert.Equal("Riverton" + Environment.NewLine + "Westside Regional", missions[0].transform.Find("TextAirportName").GetComponent<UIBitmapFont>().text);
        // The third mission shows its number as two digit sprites, 0 then 3.
        Assert.Equal(new[] { "0", "3" }, new[] { "MissionNumber1", "MissionNumber2" }.Select(n => Child(missions[2], n).sprite.name));
        Assert.Equal("OKF 27" + Environment.NewLine + "RIV 09", missions[1].transform.Find("TextICAOs").GetComponent<UIBitmapFont>().text);

        missions[1].OnClick();
        // Mission 2 is locked on a fresh start, so clicking it leaves Play with no mission. The
        // selected mission's frame turns from white while the others stay white.
        Assert.Null(Play.selectedMission);
        missions[0].OnClick();
        Assert.Equal("m_01_riverton", Play.selectedMission.name);
        Assert.NotEqual(Color.white, Child(missions[0], "AirportImageFrame").color);
        Assert.Equal(Color.white, Child(missions[1], "AirportImageFrame").color);
    }

    [Theory]
    [InlineData("Oak Field", "Oak Field")]
    [InlineData("Harbor Intl", "Harbor\nIntl")]
    [InlineData("Riverton Westside Regional", "Riverton\nWestside Regional")]
    [InlineData("Lighthouse Point", "Lighthouse\n Point")]
    public void AirportNameBreaksOnceWhereItReachesElevenCharacters(string displayName, string shown)
    {
        MenuController menu = OpenMenu();
        menu.airportsDefinitions["testcity_airports"] = new List<DefinitionAirport> { new DefinitionAirport { name = "TST", displayName = displayName } };
        City("riverton").OnClick();
        // A mission button is built straight from the prefab and initialized with a mission whose
        // runways name the TST airport added above.
        MenuButtonMission button = Object.Instantiate(Resources.Load<GameObject>("Menu/Prefabs/MissionButton")).GetComponent<MenuButtonMission>();
        button.Initialize(Object.FindObjectOfType<MenuContainerMissions>(), 0,
            new DefinitionMission { name = "m_01_testcity", menuOrder = 1, originRunway = "TST 09", destRunway = "TST 27" });
        Assert.Equal(shown.Replace("\n", Environment.NewLine), button.transform.Find("TextAirportName").GetComponent<UIBitmapFont>().text);
    }

    [Fact]
    public void PlayStartsTheSelectedMissionThroughTheLoadingScene()
    {
        OpenMenu("general", "learjet");
        var loaded = new List<string>();
        Host.SceneLoaded += loaded.Add;
        Airplane("c172").OnClick();
        City("riverton").OnClick();
        All<MenuButtonMission>()[0].OnClick();
        Play.OnClick();
        Host.RunFrames(3);

        // Play goes through the Loading scene to GameScene and saves the c172 and the general
        // group as the last choices.
        Assert.Equal(new[] { "Loading", "GameScene" }, loaded);
        Assert.Equal("c172", PlayerPrefsHelper.GetLastAirplane());
        Assert.Equal("general", PlayerPrefsHelper.GetLastAirplaneGroup());
        Assert.Equal("c172", TGGameManager.currentAirplane.name);
        Assert.Equal("m_01_riverton", TGGameManager.currentMission.name);
        Assert.Equal("riverton", TGGameManager.currentCityDefinition.name);
    }

    [Theory]
    [InlineData("learjet", true, false)]
    [InlineData("c172", false, false)]
    [InlineData("c172", true, true)]
    public void PlayStaysInTheMenuWithoutAnOwnedAircraftAMissionAndACity(string airplane, bool pickMission, bool closeCity)
    {
        OpenMenu("general", airplane);
        City("riverton").OnClick();
        if (pickMission)
        {
            All<MenuButtonMission>()[0].OnClick();
        }
        if (closeCity)
        {
            City("riverton").OnClick();
        }
        Play.OnClick();
        Host.RunFrames(3);
        Assert.Equal("MenuScene", Host.ActiveScene);
    }
}
