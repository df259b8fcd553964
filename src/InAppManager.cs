using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// In-app products of the menu. Items are named as in the menu data; a name that is no store
/// product is free and owned.
/// </summary>
public class InAppManager : MonoBehaviour
{
    public const string IAP_ALL_PRODUCTS = "all_products";
    public const string IAP_PACK_COMMERCIAL = "pack_commercial";
    public const string IAP_PACK_MILITARY = "pack_military";
    public const string IAP_PACK_SPECIAL = "pack_special";
    public const string IAP_PACK_CARGO = "pack_cargo";
    public const string IAP_PACK_PRIVATE = "pack_private";
    public const string IAP_PACK_CITIES = "pack_cities";
    public const string IAP_PREMIUM_SUBSCRIBE = "premium_subscribe";

    public static string[] planesCommercial = { "b737" };
    public static string[] planesMilitary = { };
    public static string[] planesSpecial = { };
    public static string[] planesCargo = { "b737" };
    public static string[] planesPrivate = { "learjet" };
    public static string[] Cities = { "harbor" };

    void Start()
    {
        // The store answers with its prices once it is ready, at the end of the first frame.
        Invoke("PricesReceived", 0f);
    }

    /// <summary>
    /// Hands the store's price texts to the buttons registered for its products.
    /// </summary>
    private void PricesReceived()
    {
        MenuController menuController = FindObjectOfType<MenuController>();
        foreach (KeyValuePair<string, MenuButtonAirplane> pair in menuController.airplanesButtonsBundles)
        {
            Store.Product product = Store.Find(pair.Key);
            if (product != null)
            {
                pair.Value.SetPriceText(product.priceText);
            }
        }
        foreach (KeyValuePair<string, MenuButtonCity> pair in menuController.citiesButtonsBundles)
        {
            Store.Product product = Store.Find(pair.Key);
            if (product != null)
            {
                pair.Value.SetPriceText(product.priceText);
            }
        }
    }

    public static string GetProductBundleId(string itemName)
    {
        return "com.game.flight." + itemName.ToLower().Trim();
    }

    public bool CheckOwnsItem(string itemName)
    {
        string bundleId = GetProductBundleId(itemName);
        return Store.Find(bundleId) == null || Store.Owns(bundleId);
    }

    /// <summary>
    /// The store's formatted price, or an empty string when it has none.
    /// </summary>
    public string GetItemPrice(string itemName)
    {
        Store.Product product = Store.Find(GetProductBundleId(itemName));
        return product == null ? string.Empty : product.priceText;
    }

    /// <summary>
    /// The store's price as a number, or 0 when it has none.
    /// </summary>
    public decimal GetPriceNumber(string itemName)
    {
        Store.Product product = Store.Find(GetProductBundleId(itemName));
        return product == null ? 0 : product.price;
    }

    public void StartPurchase(string itemName)
    {
        string bundleId = GetProductBundleId(itemName);
        if (Store.Purchase(bundleId))
        {
            ItemPurchased(bundleId);
        }
        else
        {
            Debug.Log("Purchase of " + itemName + " was not completed");
        }
    }

    /// <summary>
    /// Hands a completed purchase to the buttons registered for its bundle id.
    /// </summary>
    private void ItemPurchased(string bundleId)
    {
        MenuController menuController = FindObjectOfType<MenuController>();
        if (menuController.airplanesButtonsBundles.ContainsKey(bundleId))
        {
            menuController.airplanesButtonsBundles[bundleId].SetItemPurchased();
        }
        if (menuController.citiesButtonsBundles.ContainsKey(bundleId))
        {
            menuController.citiesButtonsBundles[bundleId].SetItemPurchased();
        }
        MenuContainerFreeFlight freeFlight = FindObjectOfType<MenuContainerFreeFlight>();
        if (freeFlight != null && freeFlight.freeFlightCitiesDictionary.ContainsKey(bundleId))
        {
            freeFlight.freeFlightCitiesDictionary[bundleId].SetItemPurchased();
        }
    }
}
