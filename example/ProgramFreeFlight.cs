using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Program
{
    /// <summary>
    /// The free flight cities, the paid one clicked (refused), the free one clicked (its runways)
    /// and a runway picked; then the store offers.
    /// </summary>
    static partial void ShowFreeFlight()
    {
        MenuContainerFreeFlight freeFlight = Object.FindObjectOfType<MenuContainerFreeFlight>();
        Console.WriteLine("Free flight: cities " + string.Join(", ", freeFlight.freeFlightCitiesDictionary.Values.Select(c => c.cityDefinition.name + " "
            + (c.transform.Find("ImageOwnedBackground").gameObject.activeSelf ? "owned" : c.GetComponentInChildren<Text>().text))));

        MenuButtonFreeFlightCities harbor = freeFlight.freeFlightCitiesDictionary.Values.First(c => c.cityDefinition.name == "harbor");
        harbor.OnClick();
        Console.WriteLine("Click harbor: purchase refused, still " + harbor.GetComponentInChildren<Text>().text);

        freeFlight.freeFlightCitiesDictionary.Values.First(c => c.cityDefinition.name == "riverton").OnClick();
        Host.RunFrames(1);
        MenuButtonFreeFlightItems[] runways = Object.FindObjectsOfType<MenuButtonFreeFlightItems>();
        Console.WriteLine("Click riverton: runways " + string.Join(", ", runways.Select(r => r.GetComponentInChildren<Text>().text)));
        runways[1].OnClick();
        Console.WriteLine("Click " + runways[1].GetComponentInChildren<Text>().text + ": free flight " + TGGameManager.currentMission.name + " in "
            + TGGameManager.currentCityDefinition.name + " from " + TGGameManager.currentMission.originRunway + " to " + TGGameManager.currentMission.destRunway
            + " with " + TGGameManager.currentAirplane.name);

        Console.WriteLine("Offers (items / pack / discount):");
        OfferPricesController offers = Object.FindObjectOfType<OfferPricesController>();
        PrintOffer("full game", offers.FullGameText, offers.PercentTextFullGame);
        PrintOffer("commercial", offers.ComercialPackText, offers.PercentTextComercial);
        PrintOffer("military", offers.MilitaryPackText, offers.PercentTextMilitary);
        PrintOffer("special", offers.SpecialPackText, offers.PercentTextSpecial);
        PrintOffer("cargo", offers.CargoPackText, offers.PercentTextCargo);
        PrintOffer("private", offers.PrivatePackText, offers.PercentTextPrivate);
        PrintOffer("cities", offers.AllCityesPackText, offers.PercentTextCityes);
        PrintOffer("subscription", offers.SubscribeText, offers.PercentSubscribe);
    }

    static void PrintOffer(string pack, Text[] prices, Text percent)
    {
        Console.WriteLine("  " + pack + ": " + prices[0].text + " / " + prices[1].text + " / " + percent.text);
    }
}
