/*
 * Prints the main menu as it opens and after a fixed series of clicks. The clicks close the open
 * airliner group, open general, pick c172, try the paid harbor, then pick riverton. It also holds
 * PrintMissions, which ShowLanding reuses after returning to the menu, and Play, which starts the
 * first listed mission. Ownership is found by comparing a button's background sprite with the
 * controller's owned sprites: lowerOwnedImage for aircraft and upperOwnedImage for cities.
 * Anything else prints a price.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Program
{
    /// <summary>
    /// The menu as it opens, then a player's clicks: another group, an aircraft, the paid city and
    /// the free city.
    /// </summary>
    static partial void ShowMenu()
    {
        Host.RunSeconds(1f);
        MenuController menu = Object.FindObjectOfType<MenuController>();
        Console.WriteLine("Menu: groups " + string.Join(", ", Object.FindObjectsOfType<MenuButtonAirplaneGroup>().Select(g => g.groupName))
            + "; open: " + Object.FindObjectOfType<MenuContainerAirplaneGroups>().GetSelectedAirplaneGroupName());
        PrintAirplanes(menu);
        // Substring(5) drops the five-character "City_" prefix, so City_riverton prints as
        // riverton.
        Console.WriteLine("  cities: " + string.Join(", ", Object.FindObjectsOfType<MenuButtonCity>().Select(c => c.name.Substring(5) + " "
            + (c.transform.Find("ImagePriceBackground").GetComponent<Image>().sprite == menu.upperOwnedImage ? "owned" : c.GetComponentInChildren<UIBitmapFont>().text))));

        // The open group is tapped to close it, then the other group opens.
        Object.FindObjectsOfType<MenuButtonAirplaneGroup>().First(g => g.groupName == "airliner").OnClick();
        // A second of frames runs after each group click, before anything further is clicked or
        // printed.
        Host.RunSeconds(1f);
        Object.FindObjectsOfType<MenuButtonAirplaneGroup>().First(g => g.groupName == "general").OnClick();
        Host.RunSeconds(1f);
        Console.WriteLine("Click group general:");
        PrintAirplanes(menu);

        // No frames run after this click; the list is printed at once.
        Object.FindObjectsOfType<MenuButtonAirplane>().First(a => a.airplaneName == "c172").OnClick();
        Console.WriteLine("Click c172:");
        PrintAirplanes(menu);

        MenuButtonCity harbor = Object.FindObjectsOfType<MenuButtonCity>().First(c => c.name == "City_harbor");
        harbor.OnClick();
        Console.WriteLine("Click harbor: purchase refused, still " + harbor.GetComponentInChildren<UIBitmapFont>().text);

        // Riverton is left selected, and Play then starts the first mission found for it.
        Object.FindObjectsOfType<MenuButtonCity>().First(c => c.name == "City_riverton").OnClick();
        PrintMissions();
    }

    static void PrintMissions()
    {
        Console.WriteLine("Click riverton: selected " + Object.FindObjectOfType<MenuContainerCities>().GetSelectedCityName() + ", missions:");
        foreach (MenuButtonMission mission in Object.FindObjectsOfType<MenuButtonMission>())
        {
            Console.WriteLine("  " + mission.missionName + " " + mission.missionStatus + ": "
                + Label(mission, "MissionNumber1") + Label(mission, "MissionNumber2") + " "
                + Text(mission, "TextAirportName") + " (" + Text(mission, "TextICAOs") + ")");
        }
    }

    /// <summary>
    /// The first mission of the selected city, then Play.
    /// </summary>
    static void Play()
    {
        // Index 0 is whichever mission button FindObjectsOfType returns first.
        MenuButtonMission mission = Object.FindObjectsOfType<MenuButtonMission>()[0];
        mission.OnClick();
        Console.WriteLine("Click " + mission.missionName + ": selected " + Object.FindObjectOfType<ButtonPlay>().selectedMission.name);
        Console.WriteLine("Click Play:");
        Object.FindObjectOfType<ButtonPlay>().OnClick();
        // Only three frames run after Play. ShowFlight returns at once unless GameScene is active
        // by the time it runs.
        Host.RunFrames(3);
    }

    static void PrintAirplanes(MenuController menu)
    {
        Console.WriteLine("  airplanes: " + string.Join(", ", Object.FindObjectsOfType<MenuButtonAirplane>().Select(a => a.airplaneName + " "
            + (a.transform.Find("ImageAirplanePriceBackground").GetComponent<Image>().sprite == menu.lowerOwnedImage ? "owned" : menu.inapps.GetItemPrice(a.airplaneName)))));
        ButtonPlay play = Object.FindObjectOfType<ButtonPlay>();
        // Any sprite other than playImage counts as a buy button and prints the button's label
        // text.
        Console.WriteLine("  selected: " + menu.GetSelectedAirplaneName() + "; play button: "
            + (play.GetComponent<Image>().sprite == play.playImage ? "play" : "buy " + play.GetComponentInChildren<UIBitmapFont>().text));
    }

    /// <summary>
    /// Prints the sprite name of a mission number image, so the two digits come from MissionNumber1
    /// and MissionNumber2.
    /// </summary>
    static string Label(MenuButtonMission mission, string child) => mission.transform.Find(child).GetComponent<Image>().sprite.name;

    /// <summary>
    /// Line breaks become "/", so each mission stays on a single console line.
    /// </summary>
    static string Text(MenuButtonMission mission, string child) =>
        mission.transform.Find(child).GetComponent<UIBitmapFont>().text.Replace(Environment.NewLine, "/");
}
