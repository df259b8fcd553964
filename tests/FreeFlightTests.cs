/*
 * Drives the free-flight menu and its offer prices through the running menu scene. OpenMenu resets
 * the host and store, can mark one product owned, saves the general group and the c172, loads the
 * menu and waits a second before the test looks up the free-flight container. The scene tests
 * click city and runway buttons and read labels, owned markers and the game manager's chosen
 * mission. The theories reach the offer controller's non-public GetSymbol, checkPorcent and
 * separator fields by reflection, through Call and Field.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class FreeFlightTests
{
    const string Id = "com.game.flight.";

    /// <summary>
    /// The owned product is marked after the reset and before the scene loads, so the menu can read
    /// it while it is being built.
    /// </summary>
    static MenuContainerFreeFlight OpenMenu(string owned = null)
    {
        TestHost.Reset();
        if (owned != null)
        {
            Store.MarkOwned(Id + owned);
        }
        PlayerPrefsHelper.SetLastAirplaneGroup("general");
        PlayerPrefsHelper.SetLastAirplane("c172");
        SceneManager.LoadScene("MenuScene");
        Host.RunSeconds(1f);
        return Object.FindObjectOfType<MenuContainerFreeFlight>();
    }

    static string Label(Component c) => c.GetComponentInChildren<Text>().text;
    /// <summary>
    /// A city counts as owned when its ImageOwnedBackground child is active; inactive objects are
    /// skipped by the FindObjectsOfType lookups these helpers use.
    /// </summary>
    static bool Owned(Component c) => c.transform.Find("ImageOwnedBackground").gameObject.activeSelf;
    static MenuButtonFreeFlightItems[] Runways => Object.FindObjectsOfType<MenuButtonFreeFlightItems>();

    [Fact]
    public void FreeFlightListsTheCitiesAndStartsAFlightFromTheChosenRunwayOfTheOwnedCity()
    {
        MenuContainerFreeFlight freeFlight = OpenMenu();
        MenuButtonFreeFlightCities riverton = freeFlight.freeFlightCitiesDictionary[Id + "riverton"];
        // The test expects riverton and then harbor, owned by default, with matching sprite and
        // label.
        Assert.Equal(new[] { "riverton", "harbor" }, freeFlight.freeFlightCitiesDictionary.Values.Select(c => c.cityDefinition.name));
        Assert.Equal("riverton", riverton.GetComponent<Image>().sprite.name);
        Assert.True(Owned(riverton));
        Assert.Equal("riverton", Label(riverton));

        riverton.OnClick();
        Host.RunFrames(1);
        // Riverton lists four runways, each pair being one heading and its reciprocal. Index 3 is
        // "OKF 27", which the next click uses and which the mission then carries as its
        // destination.
        Assert.Equal(new[] { "RIV 09", "RIV 27", "OKF 09", "OKF 27" }, Runways.Select(Label));
        Assert.All(Runways, r => Assert.Equal(MenuContainerFreeFlight.FreeFlightSubMenuOption.Runway, r.myOption));

        Runways[3].OnClick();
        Host.RunSeconds(2f);
        Assert.Equal("GameScene", Host.ActiveScene);
        Assert.Equal("m_00_riverton", TGGameManager.currentMission.name);
        Assert.Equal("OKF 27", TGGameManager.currentMission.destRunway);
        Assert.Equal("riverton", TGGameManager.currentCityDefinition.name);
        Assert.Equal("c172", TGGameManager.currentAirplane.name);
        Vector3 runway = GameObject.Find("Runway_OKF_27_Threshold").transform.position;
        // The chosen runway's threshold is placed at the world origin, so the return flight can be
        // aimed from its position.
        Assert.Equal(Vector3.zero, runway);

        // It starts on its finish, and ends when the aircraft comes back to it.
        Scenes.FlyTo(new Vector3(2000, 300, 0));
        // Two frames at a point 2000 units away and 300 up count as leaving before the aircraft
        // flies back to 2000 units short of the threshold.
        Host.RunFrames(2);
        Scenes.FlyTo(runway - new Vector3(2000, 0, 0));
        Host.RunSeconds(1f);
        Assert.Equal("MenuScene", Host.ActiveScene);
    }

    [Fact]
    public void AFreeFlightWithAnUnownedAircraftDoesNotStart()
    {
        OpenMenu().freeFlightCitiesDictionary[Id + "riverton"].OnClick();
        Host.RunFrames(1);
        // The learjet is unowned in a fresh store, so choosing it and then a runway keeps the menu
        // scene open.
        Object.FindObjectsOfType<MenuButtonAirplane>().First(a => a.airplaneName == "learjet").OnClick();

        Runways[0].OnClick();
        Host.RunSeconds(1f);

        Assert.Equal("MenuScene", Host.ActiveScene);
    }

    [Fact]
    public void OffersShowItemSumsPackPricesAndDiscountsOrLoadingWherePricesAreMissing()
    {
        OpenMenu();
        OfferPricesController offers = Object.FindObjectOfType<OfferPricesController>();
        // Each pair is the summed item price followed by the pack price. 5,500 against 4,400 saves
        // 1,100, which is 20%. 3,300 against 2,200 gives 33%, and 19,800 against 9,900 gives 50%.
        // The military pack has no prices yet, so it shows Loading... twice and 0%.
        Assert.Equal(new[] { "₩5,500.00", "₩4,400.00" }, offers.ComercialPackText.Select(t => t.text));
        Assert.Equal("20%", offers.PercentTextComercial.text);
        Assert.Equal(new[] { "₩3,300.00", "₩2,200.00" }, offers.AllCityesPackText.Select(t => t.text));
        Assert.Equal("33%", offers.PercentTextCityes.text);
        Assert.Equal(new[] { "₩2,200.00", "₩1,100.00" }, offers.SubscribeText.Select(t => t.text));
        Assert.Equal(new[] { "₩19,800.00", "₩9,900.00" }, offers.FullGameText.Select(t => t.text));
        Assert.Equal("50%", offers.PercentTextFullGame.text);
        Assert.Equal(new[] { "Loading...", "Loading..." }, offers.MilitaryPackText.Select(t => t.text));
        Assert.Equal("0%", offers.PercentTextMilitary.text);
    }

    [Fact]
    public void OffersTakeAPriceWithTheSymbolAfterTheNumber()
    {
        Store.Product b737 = Store.Find(Id + "b737");
        string text = b737.priceText;
        // A price written with the symbol after the number and a space before it. The expected
        // pack texts keep the comma decimals and drop the space.
        b737.priceText = "5.500,00 €";
        try
        {
            OpenMenu();
            OfferPricesController offers = Object.FindObjectOfType<OfferPricesController>();
            Assert.Equal(new[] { "5.500,00€", "4.400,00€" }, offers.ComercialPackText.Select(t => t.text));
        }
        finally
        {
            // The product's price text is restored even when an assertion throws, so tests that
            // run later still see the original price.
            b737.priceText = text;
        }
    }

    [Theory]
    [InlineData("₩5,500.00", "₩", true, ".", ",")]
    [InlineData("R$ 1.234,56", "R$", true, ",", ".")]
    [InlineData("4.400,00€", "€", false, ",", ".")]
    [InlineData("¥5,500", "¥", true, "", "")]
    [InlineData(" ", "", false, "", "")]
    public void GetSymbolReadsTheSymbolItsPlaceAndTheSeparators(string price, string symbol, bool first, string decimals, string thousands)
    {
        OfferPricesController offers = new GameObject("Offers").AddComponent<OfferPricesController>();
        Assert.Equal(symbol, Call(offers, "GetSymbol", price));
        Assert.Equal(first, Field(offers, "startwithsymbol"));
        Assert.Equal(decimals, Field(offers, "separadorDeDecimal"));
        Assert.Equal(thousands, Field(offers, "separadorDeMilhar"));
    }

    [Theory]
    [InlineData(6, 10, "40%")]
    [InlineData(2200, 3300, "33%")]
    [InlineData(875, 1000, "12%")]
    [InlineData(-1, -1, "0%")]
    public void CheckPorcentGivesTheRoundedSaving(int price, int total, string percent)
    {
        OfferPricesController offers = new GameObject("Offers").AddComponent<OfferPricesController>();
        Assert.Equal(percent, Call(offers, "checkPorcent", (decimal)price, (decimal)total));
    }

    [Theory]
    [InlineData(null, false, "₩3,300.00", true)]
    [InlineData("harbor", true, "", true)]
    [InlineData("all_products", false, "₩3,300.00", false)]
    public void CityShowsOwnedOrItsPriceAndTheFullGameHidesTheBackgrounds(string owned, bool isOwned, string price, bool backgrounds)
    {
        MenuButtonFreeFlightCities harbor = OpenMenu(owned).freeFlightCitiesDictionary[Id + "harbor"];
        Assert.Equal(isOwned, Owned(harbor));
        Assert.Equal(!isOwned, harbor.transform.Find("ImagePriceBackground").gameObject.activeSelf);
        Assert.Equal(isOwned, harbor.cityDefinition.owned);
        Assert.Equal("harbor", Label(harbor));
        // GetComponentInChildren is passed true so the text is still found when an owned city
        // hides its price background.
        Assert.Equal(price, harbor.transform.Find("ImagePriceBackground").GetComponentInChildren<Text>(true).text);
        Assert.Equal(backgrounds, harbor.transform.Find("ImagePriceBackground").GetComponent<Image>().enabled);
    }

    [Theory]
    [InlineData(false, new string[0])]
    [InlineData(true, new[] { "HBR 04", "HBR 22", "LHP 18", "LHP 36" })]
    public void AnUnownedCityIsBoughtOnlyWhenTheStoreCompletesThePurchase(bool restored, string[] runways)
    {
        MenuButtonFreeFlightCities harbor = OpenMenu().freeFlightCitiesDictionary[Id + "harbor"];
        if (restored)
        {
            // When restored is true the store already reports harbor as owned before the click, so
            // the first click completes the purchase. Without that, the city stays unowned and the
            // second click lists no runways.
            Store.MarkOwned(Id + "harbor");
        }
        harbor.OnClick();
        Host.RunFrames(1);
        Assert.Equal(restored, Owned(harbor));
        Assert.Equal(restored, harbor.cityDefinition.owned);
        // The click that buys the city does not open its runway list. Only the next click on the
        // now owned city does.
        Assert.Empty(Runways);

        harbor.OnClick();
        Host.RunFrames(1);
        Assert.Equal(runways, Runways.Select(Label));
    }

    /// <summary>
    /// Both helpers look up non-public instance members by exact name. A renamed member makes
    /// GetMethod or GetField return null, which fails here with a NullReferenceException rather
    /// than an assertion.
    /// </summary>
    static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);

    static object Field(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
}
