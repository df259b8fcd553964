/*
 * Fills the store screens with the price of each pack, the full game and the subscription, next to
 * the summed price of what each bundle holds and the saving as a percentage. UpdateOffers reads
 * numbers from the scene's InAppManager and sums item prices per category. It marks zero results
 * as -1 so they show "Loading...". It formats every amount with a currency text and separators
 * that GetSymbol parses from one localized price string. Start calls UpdateOffers once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class OfferPricesController : MonoBehaviour
{

    //Startpage
    public Text[] FullGameText;
    /// <summary>
    /// Sum of every category total plus one subscription price, shown in FullGameText[0] against
    /// the all-products price.
    /// </summary>
    decimal FullGameCount;

    //PackPage 
    public Text[] ComercialPackText;
    /// <summary>
    /// Like ComercialPackText, each of these arrays needs at least two labels: [0] shows the summed
    /// item prices and [1] the bundle's own price.
    /// </summary>
    public Text[] MilitaryPackText;
    public Text[] SpecialPackText;
    public Text[] CargoPackText;
    public Text[] PrivatePackText;
    public Text[] AllCityesPackText;
    public Text[] SubscribeText;

    //Value Panel
    decimal ComercialCount;
    decimal MilitaryCount;
    decimal SpecialCount;
    decimal CargoCount;
    decimal PrivateCount;
    decimal AllCityesCount;
    decimal SubscribeCount;
    int count;
    /// <summary>
    /// Currency text from GetSymbol, placed before or after each number according to
    /// startwithsymbol.
    /// </summary>
    string SavedSymbol;

    // porcent back
    public Text PercentTextFullGame;
    public Text PercentTextComercial;
    public Text PercentTextMilitary;
    public Text PercentTextSpecial;
    public Text PercentTextCargo;
    public Text PercentTextPrivate;
    public Text PercentTextCityes;
    public Text PercentSubscribe;

    public Text percentIOS;
    decimal percentFullgame;
    decimal percentComercial;
    decimal percentMilitary;
    decimal percentSpecial;
    decimal percentCargo;
    decimal percentPrivate;
    decimal percentCityes;
    decimal percentSubscribe;

    /// <summary>
    /// Set by GetSymbol: true for a price such as "$4.99", false for "4,99 €"; a blank price string
    /// leaves it as it was.
    /// </summary>
    bool startwithsymbol;
    /// <summary>
    /// Decimal and group separators, set by GetSymbol only when it finds '.' or ',' as the third
    /// character from the end of the number.
    /// </summary>
    string separadorDeDecimal = string.Empty;
    string separadorDeMilhar = string.Empty;

    InAppManager inAppManager;

    public void Start()
    {
        UpdateOffers();
    }


    public void UpdateOffers()
    {
        // Looked up on every call, so the scene must hold an InAppManager.
        inAppManager = FindObjectOfType<InAppManager>();

        string PriceSymbol = "";
        string PriceSymbolend = "";

        string NotCheck = "Loading...";

        decimal ComercialPriceNumber = inAppManager.GetPriceNumber(InAppManager.IAP_PACK_COMMERCIAL);
        decimal MilitaryPriceNumber = inAppManager.GetPriceNumber(InAppManager.IAP_PACK_MILITARY);
        decimal SpecialPriceNumber = inAppManager.GetPriceNumber(InAppManager.IAP_PACK_SPECIAL);
        decimal CargoPriceNumber = inAppManager.GetPriceNumber(InAppManager.IAP_PACK_CARGO);
        decimal PrivatePriceNumber = inAppManager.GetPriceNumber(InAppManager.IAP_PACK_PRIVATE);
        decimal AllCityesPriceNumber = inAppManager.GetPriceNumber(InAppManager.IAP_PACK_CITIES);
        decimal AllProductsPriceNumber = inAppManager.GetPriceNumber(InAppManager.IAP_ALL_PRODUCTS);
        decimal SubscribePriceNumber = inAppManager.GetPriceNumber(InAppManager.IAP_PREMIUM_SUBSCRIBE);

        // Currency and separators come from the first cargo plane's price string, so planesCargo
        // must not be empty.
        SavedSymbol = GetSymbol(inAppManager.GetItemPrice(InAppManager.planesCargo[0])).Replace(",", string.Empty);


        for (int x = 0; x < InAppManager.planesCommercial.Length; x++)
        {
            ComercialCount += inAppManager.GetPriceNumber(InAppManager.planesCommercial[x]);
        }
        for (int x = 0; x < InAppManager.planesMilitary.Length; x++)
        {
            MilitaryCount += inAppManager.GetPriceNumber(InAppManager.planesMilitary[x]);
        }
        for (int x = 0; x < InAppManager.planesSpecial.Length; x++)
        {
            SpecialCount += inAppManager.GetPriceNumber(InAppManager.planesSpecial[x]);
        }
        for (int x = 0; x < InAppManager.planesCargo.Length; x++)
        {
            CargoCount += inAppManager.GetPriceNumber(InAppManager.planesCargo[x]);
        }
        for (int x = 0; x < InAppManager.planesPrivate.Length; x++)
        {
            PrivateCount += inAppManager.GetPriceNumber(InAppManager.planesPrivate[x]);
        }
        for (int x = 0; x < InAppManager.Cities.Length; x++)
        {
            AllCityesCount += inAppManager.GetPriceNumber(InAppManager.Cities[x]);
        }


        // The subscription is listed against twice its price, so once the price is known its
        // saving is 50%: 4.99 is shown against 9.98.
        SubscribeCount = SubscribePriceNumber * 2;

        // Summed before the "not loaded" markers below are set, so a pack without prices adds
        // nothing.
        FullGameCount = ComercialCount + MilitaryCount + PrivateCount + SpecialCount + CargoCount + AllCityesCount + inAppManager.GetPriceNumber(InAppManager.IAP_PREMIUM_SUBSCRIBE);

        // -1 marks a total or price that came back zero; the labels below show it as "Loading...".
        ComercialCount = ComercialCount == 0 ? -1 : ComercialCount;
        MilitaryCount = MilitaryCount == 0 ? -1 : MilitaryCount;
        SpecialCount = SpecialCount == 0 ? -1 : SpecialCount;
        CargoCount = CargoCount == 0 ? -1 : CargoCount;
        PrivateCount = PrivateCount == 0 ? -1 : PrivateCount;
        AllCityesCount = AllCityesCount == 0 ? -1 : AllCityesCount;

        FullGameCount = FullGameCount == 0 ? -1 : FullGameCount;

        ComercialPriceNumber = ComercialPriceNumber == 0 ? -1 : ComercialPriceNumber;
        MilitaryPriceNumber = MilitaryPriceNumber == 0 ? -1 : MilitaryPriceNumber;
        SpecialPriceNumber = SpecialPriceNumber == 0 ? -1 : SpecialPriceNumber;
        CargoPriceNumber = CargoPriceNumber == 0 ? -1 : CargoPriceNumber;
        PrivatePriceNumber = PrivatePriceNumber == 0 ? -1 : PrivatePriceNumber;
        AllCityesPriceNumber = AllCityesPriceNumber == 0 ? -1 : AllCityesPriceNumber;
        AllProductsPriceNumber = AllProductsPriceNumber == 0 ? -1 : AllProductsPriceNumber;
        SubscribePriceNumber = SubscribePriceNumber == 0 ? -1 : SubscribePriceNumber;


        //Check Percent

        PercentTextComercial.text = checkPorcent(ComercialPriceNumber, ComercialCount);
        // For a pack whose price and total are both still -1 the result is 0%, since -1 × 100 / -1
        // = 100.
        PercentTextMilitary.text = checkPorcent(MilitaryPriceNumber, MilitaryCount);
        PercentTextSpecial.text = checkPorcent(SpecialPriceNumber, SpecialCount);
        PercentTextCargo.text = checkPorcent(CargoPriceNumber, CargoCount);
        PercentTextPrivate.text = checkPorcent(PrivatePriceNumber, PrivateCount);
        PercentTextCityes.text = checkPorcent(AllCityesPriceNumber, AllCityesCount);
        PercentTextFullGame.text = checkPorcent(AllProductsPriceNumber, FullGameCount);
        PercentSubscribe.text = checkPorcent(SubscribePriceNumber, SubscribeCount);


        // The currency text goes either in front or behind; the other string stays empty.
        if (startwithsymbol)
            PriceSymbol = SavedSymbol;
        else
            PriceSymbolend = SavedSymbol;

        // Only the separators are set here; other settings, such as groups of three digits, are
        // NumberFormatInfo's defaults.
        NumberFormatInfo numberFormat = new NumberFormatInfo()
        { NumberDecimalSeparator = separadorDeDecimal, NumberGroupSeparator = separadorDeMilhar };

        // "N2" gives two decimals with grouping, so 1234.5 prints as 1.234,50 when the decimal
        // separator is a comma.
        if (ComercialCount == -1)
            ComercialPackText[0].text = NotCheck;
        else
            ComercialPackText[0].text = PriceSymbol + ComercialCount.ToString("N2", numberFormat) + PriceSymbolend;

        if (MilitaryCount == -1)
            MilitaryPackText[0].text = NotCheck;
        else
            MilitaryPackText[0].text = PriceSymbol + MilitaryCount.ToString("N2", numberFormat) + PriceSymbolend;

        if (SpecialCount == -1)
            SpecialPackText[0].text = NotCheck;
        else
            SpecialPackText[0].text = PriceSymbol + SpecialCount.ToString("N2", numberFormat) + PriceSymbolend;

        if (CargoCount == -1)
            CargoPackText[0].text = NotCheck;
        else
            CargoPackText[0].text = PriceSymbol + CargoCount.ToString("N2", numberFormat) + PriceSymbolend;

        if (PrivateCount == -1)
            PrivatePackText[0].text = NotCheck;
        else
            PrivatePackText[0].text = PriceSymbol + PrivateCount.ToString("N2", numberFormat) + PriceSymbolend;

        if (AllCityesCount == -1)
            AllCityesPackText[0].text = NotCheck;
        else
            AllCityesPackText[0].text = PriceSymbol + AllCityesCount.ToString("N2", numberFormat) + PriceSymbolend;

        if (FullGameCount == -1)
            FullGameText[0].text = NotCheck;
        else
            FullGameText[0].text = PriceSymbol + FullGameCount.ToString("N2", numberFormat) + PriceSymbolend;

        if (SubscribeCount == -1)
            SubscribeText[0].text = NotCheck;
        else
            SubscribeText[0].text = PriceSymbol + SubscribeCount.ToString("N2", numberFormat) + PriceSymbolend;


        // Index 1 shows each bundle's own price, with the same -1 check and formatting.
        if (ComercialPriceNumber == -1)
            ComercialPackText[1].text = NotCheck;
        else
            ComercialPackText[1].text = PriceSymbol + ComercialPriceNumber.ToString("N2", numberFormat) + PriceSymbolend;

        if (MilitaryPriceNumber == -1)
            MilitaryPackText[1].text = NotCheck;
        else
            MilitaryPackText[1].text = PriceSymbol + MilitaryPriceNumber.ToString("N2", numberFormat) + PriceSymbolend;

        if (SpecialPriceNumber == -1)
            SpecialPackText[1].text = NotCheck;
        else
            SpecialPackText[1].text = PriceSymbol + SpecialPriceNumber.ToString("N2", numberFormat) + PriceSymbolend;

        if (CargoPriceNumber == -1)
            CargoPackText[1].text = NotCheck;
        else
            CargoPackText[1].text = PriceSymbol + CargoPriceNumber.ToString("N2", numberFormat) + PriceSymbolend;

        if (PrivatePriceNumber == -1)
            PrivatePackText[1].text = NotCheck;
        else
            PrivatePackText[1].text = PriceSymbol + PrivatePriceNumber.ToString("N2", numberFormat) + PriceSymbolend;

        if (AllCityesPriceNumber == -1)
            AllCityesPackText[1].text = NotCheck;
        else
            AllCityesPackText[1].text = PriceSymbol + AllCityesPriceNumber.ToString("N2", numberFormat) + PriceSymbolend;

        if (AllProductsPriceNumber == -1)
            FullGameText[1].text = NotCheck;
        else
            FullGameText[1].text = PriceSymbol + AllProductsPriceNumber.ToString("N2", numberFormat) + PriceSymbolend;

        if (SubscribePriceNumber == -1)
            SubscribeText[1].text = NotCheck;
        else
            SubscribeText[1].text = PriceSymbol + SubscribePriceNumber.ToString("N2", numberFormat) + PriceSymbolend;

    }


    /// <summary>
    /// Splits a localized price string into its currency text, which it returns, and records where
    /// that text sits and which separators the number uses. Stripping digits, commas and periods
    /// leaves the text; removing the text leaves the number. Example: "R$ 1.234,56" gives "R$" and
    /// startwithsymbol true, and since the third-from-last character of "1.234,56" is ',', decimal
    /// ',' and group '.'. A blank string returns empty and changes nothing.
    /// </summary>
    string GetSymbol(string symbol)
    {
        if (symbol.Trim().Length == 0)
            return string.Empty;

        string numbers = symbol;

        for (int i = 0; i < 10; i++)
        {
            numbers = numbers.Replace(i.ToString(), string.Empty);
        }

        numbers = numbers.Replace(",", string.Empty).Replace(".", string.Empty).Trim();

        startwithsymbol = symbol.Trim().StartsWith(numbers);

        System.GC.Collect();

        // Trimmed, so a space between the number and the symbol after it is not read as its end.
        string valor = symbol.Replace(numbers, string.Empty).Trim();

        // Only a number of four or more characters is checked, so "9,9" leaves the separators as
        // they were; in a two-decimal price the third-from-last character is the decimal mark.
        if (valor.Length > 3)
        {
            char separador = valor[valor.Length - 3];
            if (separador == '.')
            {
                separadorDeDecimal = ".";
                separadorDeMilhar = ",";
            }
            if (separador == ',')
            {
                separadorDeDecimal = ",";
                separadorDeMilhar = ".";
            }
        }

        return numbers;


    }


    /// <summary>
    /// Saving of a bundle against its item total, rounded to a whole percent: price 7.99 against
    /// 19.96 gives 100 - 40.03 = 59.97, shown as "60%".
    /// </summary>
    string checkPorcent(decimal priceNumber, decimal countTotal)
    {
        decimal percent = 100 - priceNumber * 100 / countTotal;

        return percent.RoundOff().ToString() + "%";

    }


}


public static class ExtensionMethods
{
    /// <summary>
    /// Rounds to the nearest integer, sending a midpoint to the even neighbour, so 12.5 gives 12
    /// and 13.5 gives 14.
    /// </summary>
    public static decimal RoundOff(this decimal i)
    {
        return Math.Round(i);
    }

}
