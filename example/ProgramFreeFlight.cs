/*
 * Walks free flight from the city list to a started flight and prints what each click leaves on
 * screen. City ownership and prices come from each button's ImageOwnedBackground and
 * ImagePriceBackground children. The runways come from the item buttons found after riverton is
 * clicked. Store prices come from OfferPricesController's text fields. The same runway item,
 * runways[1], is clicked first with learjet and then with c172.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Program
{
    /// <summary>
    /// Back in the menu: the free flight cities, the paid one clicked (refused), the free one
    /// clicked (its runways), the store offers, then a runway picked with an unowned aircraft
    /// (refused) and with an owned one (the flight starts).
    /// </summary>
    static partial void ShowFreeFlight()
    {
        MenuContainerFreeFlight freeFlight = Object.FindObjectOfType<MenuContainerFreeFlight>();
        // A city counts as owned when its ImageOwnedBackground child is active. Otherwise the text
        // under its price background is printed.
        Console.WriteLine("Free flight: cities " + string.Join(", ", freeFlight.freeFlightCitiesDictionary.Values.Select(c => c.cityDefinition.name + " "
            + (c.transform.Find("ImageOwnedBackground").gameObject.activeSelf ? "owned" : CityPrice(c)))));

        MenuButtonFreeFlightCities harbor = freeFlight.freeFlightCitiesDictionary.Values.First(c => c.cityDefinition.name == "harbor");
        harbor.OnClick();
        Console.WriteLine("Click harbor: purchase refused, still " + CityPrice(harbor));

        freeFlight.freeFlightCitiesDictionary.Values.First(c => c.cityDefinition.name == "riverton").OnClick();
        // One frame runs between the riverton click and the search for runway item buttons.
        Host.RunFrames(1);
        // The array keeps the order FindObjectsOfType returns, and runways[1] below is simply its
        // second entry. With fewer than two items, that index throws.
        MenuButtonFreeFlightItems[] runways = Object.FindObjectsOfType<MenuButtonFreeFlightItems>();
        Console.WriteLine("Click riverton: runways " + string.Join(", ", runways.Select(r => r.GetComponentInChildren<Text>().text)));
        Console.WriteLine("Offers (items / pack / discount):");
        OfferPricesController offers = Object.FindObjectOfType<OfferPricesController>();
        // Each offer passes a two-text array (items and pack) plus a discount text. PrintOffer
        // reads indexes 0 and 1 only.
        PrintOffer("full game", offers.FullGameText, offers.PercentTextFullGame);
        PrintOffer("commercial", offers.ComercialPackText, offers.PercentTextComercial);
        PrintOffer("military", offers.MilitaryPackText, offers.PercentTextMilitary);
        PrintOffer("special", offers.SpecialPackText, offers.PercentTextSpecial);
        PrintOffer("cargo", offers.CargoPackText, offers.PercentTextCargo);
        PrintOffer("private", offers.PrivatePackText, offers.PercentTextPrivate);
        PrintOffer("cities", offers.AllCityesPackText, offers.PercentTextCityes);
        PrintOffer("subscription", offers.SubscribeText, offers.PercentSubscribe);

        Object.FindObjectsOfType<MenuButtonAirplane>().First(a => a.airplaneName == "learjet").OnClick();
        // One second after the click, the active scene name shows whether the flight started.
        runways[1].OnClick();
        Host.RunSeconds(1f);
        Console.WriteLine("With learjet, click " + runways[1].GetComponentInChildren<Text>().text + ": purchase refused, still in " + Host.ActiveScene);
        Object.FindObjectsOfType<MenuButtonAirplane>().First(a => a.airplaneName == "c172").OnClick();
        runways[1].OnClick();
        // Three seconds pass before the game scene's state is read.
        Host.RunSeconds(3f);
        // The threshold name is built the same way AddThreshold builds it: spaces become
        // underscores. For example, runway "AB 09" gives Runway_AB_09_Threshold, and Find returns
        // null if none exists.
        Console.WriteLine("With c172: " + Host.ActiveScene + ", free flight " + TGGameManager.currentMission.name + " from " + TGGameManager.currentMission.originRunway
            + " to " + TGGameManager.currentMission.destRunway + ", aircraft at " + TGGameManager.airplane.transform.position + " on the runway at "
            + GameObject.Find("Runway_" + TGGameManager.currentMission.originRunway.Replace(" ", "_") + "_Threshold").transform.position);
    }

    static string CityPrice(MenuButtonFreeFlightCities city)
    {
        // Reads the first Text under the city's ImagePriceBackground child. A city without that
        // child makes Find return null.
        return city.transform.Find("ImagePriceBackground").GetComponentInChildren<Text>().text;
    }

    static void PrintOffer(string pack, Text[] prices, Text percent)
    {
        Console.WriteLine("  " + pack + ": " + prices[0].text + " / " + prices[1].text + " / " + percent.text);
    }
}
