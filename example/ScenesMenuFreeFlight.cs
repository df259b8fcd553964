/*
 * Builds the free flight canvas in code: a MenuContainerFreeFlight given its button templates and
 * city sprites, and an offers panel whose OfferPricesController receives one Text per label. Every
 * label comes from OfferLabel, which adds a named, active Text child to the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The free flight page (city and runway button templates, city images) and the store's offers
    /// panel: per pack the summed price of its items, its own price and the discount percent.
    /// </summary>
    static partial void BuildMenuFreeFlight()
    {
        GameObject canvas = Make("CanvasFreeFlight", null, typeof(RectTransform));
        GameObject freeFlight = Make("FreeFlightContainer", canvas.transform, typeof(RectTransform), typeof(MenuContainerFreeFlight));
        MenuContainerFreeFlight container = freeFlight.GetComponent<MenuContainerFreeFlight>();
        // InAppManager hands a finished purchase to this container's freeFlightCitiesDictionary
        // whenever it can find the container, so the free flight city buttons update after a
        // purchase.
        container.cityButtonTemplate = Resources.Load<GameObject>("Menu/Prefabs/FreeFlightCityButton");
        container.itemButtonTemplate = Resources.Load<GameObject>("Menu/Prefabs/FreeFlightItemButton");
        container.cityTextures = Resources.LoadAll<Sprite>("Menu/Sprites/Cities");
        freeFlight.SetActive(true);

        GameObject offers = Make("OffersPanel", canvas.transform, typeof(RectTransform), typeof(OfferPricesController));
        OfferPricesController prices = offers.GetComponent<OfferPricesController>();
        // Each pack gets a two-element array, the items label first and the price label second;
        // the percent labels of the same eight offers are set separately below.
        prices.FullGameText = new[] { OfferLabel(offers, "FullGameItems"), OfferLabel(offers, "FullGamePrice") };
        prices.ComercialPackText = new[] { OfferLabel(offers, "CommercialItems"), OfferLabel(offers, "CommercialPrice") };
        prices.MilitaryPackText = new[] { OfferLabel(offers, "MilitaryItems"), OfferLabel(offers, "MilitaryPrice") };
        prices.SpecialPackText = new[] { OfferLabel(offers, "SpecialItems"), OfferLabel(offers, "SpecialPrice") };
        prices.CargoPackText = new[] { OfferLabel(offers, "CargoItems"), OfferLabel(offers, "CargoPrice") };
        prices.PrivatePackText = new[] { OfferLabel(offers, "PrivateItems"), OfferLabel(offers, "PrivatePrice") };
        prices.AllCityesPackText = new[] { OfferLabel(offers, "CitiesItems"), OfferLabel(offers, "CitiesPrice") };
        prices.SubscribeText = new[] { OfferLabel(offers, "SubscribeItems"), OfferLabel(offers, "SubscribePrice") };
        prices.PercentTextFullGame = OfferLabel(offers, "FullGamePercent");
        prices.PercentTextComercial = OfferLabel(offers, "CommercialPercent");
        prices.PercentTextMilitary = OfferLabel(offers, "MilitaryPercent");
        prices.PercentTextSpecial = OfferLabel(offers, "SpecialPercent");
        prices.PercentTextCargo = OfferLabel(offers, "CargoPercent");
        prices.PercentTextPrivate = OfferLabel(offers, "PrivatePercent");
        prices.PercentTextCityes = OfferLabel(offers, "CitiesPercent");
        prices.PercentSubscribe = OfferLabel(offers, "SubscribePercent");
        offers.SetActive(true);
        // The canvas is activated only after both of its children are.
        canvas.SetActive(true);
    }

    /// <summary>
    /// Returns the Text of a new child named as given, parented to the panel and already active;
    /// each call adds another child, even for a name already used.
    /// </summary>
    static Text OfferLabel(GameObject panel, string name)
    {
        GameObject label = Make(name, panel.transform, typeof(RectTransform), typeof(Text));
        label.SetActive(true);
        return label.GetComponent<Text>();
    }
}
