/*
 * Drives one city button in the free-flight menu. Each SetContent overload stores the city
 * definition, fills in the image or text, and then calls SetupCityStatus. That method looks up the
 * needed references on first use and registers the button with the parent container under the
 * city's product bundle id. It then asks the in-app manager whether the city is owned and shows
 * either the owned background or the buy background with its price. OnClick and SetItemPurchased
 * rely on that setup, so a SetContent overload must run first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonFreeFlightCities : MonoBehaviour
{

    [HideInInspector]
    public MenuContainerFreeFlight.FreeFlightSubMenuOption myOption;
    [HideInInspector]
    public MenuContainerFreeFlight.FreeFlightButtonType myType;
    private Image myImage;
    private Text myText;

    private MenuContainerFreeFlight parent;

    [HideInInspector]
    public DefinitionCity cityDefinition;
    private GameObject ownedBackground;
    private GameObject buyBackground;

    private MenuController menuController;
    private Text infoText;

    /// <summary>
    /// Writes into the price label on the buy background. Until SetupCityStatus has found that
    /// label, the call is ignored.
    /// </summary>
    public void UpdateDownloadStatus(string status)
    {
        if (infoText != null)
        {
            infoText.text = status;
        }
    }

    public void SetItemPurchased()
    {
        buyBackground.SetActive(false);
        ownedBackground.SetActive(true);
        cityDefinition.owned = true;
    }

    /// <summary>
    /// Each lookup runs only while its field is still null, so repeated SetContent calls reuse the
    /// references found the first time.
    /// </summary>
    private void SetupCityStatus()
    {
        if (menuController == null)
        {
            menuController = FindObjectOfType<MenuController>();
        }

        if (parent == null)
        {
            parent = FindObjectOfType<MenuContainerFreeFlight>();
        }

        if (ownedBackground == null)
        {
            ownedBackground = GetComponent<RectTransform>().FindChild("ImageOwnedBackground").gameObject;
        }

        if (buyBackground == null)
        {
            buyBackground = GetComponent<RectTransform>().FindChild("ImagePriceBackground").gameObject;
        }


        // The label is searched under buyBackground, so buyBackground has to be resolved above
        // first.
        if (infoText == null)
        {
            infoText = buyBackground.GetComponentInChildren<Text>();
        }

        string productId = InAppManager.GetProductBundleId(cityDefinition.name.ToLower().Trim());

        // Assigning through the indexer lets a later button for the same product replace the
        // earlier entry, where Add would throw on a duplicate key.
        if (parent.freeFlightCitiesDictionary.ContainsKey(productId))
        {
            parent.freeFlightCitiesDictionary[productId] = this;
        }
        else
        {
            parent.freeFlightCitiesDictionary.Add(productId, this);
        }

        // Ownership is re-read from the in-app manager on every setup. The stored flag is
        // overwritten, so a purchase that was not recorded there is not kept.
        cityDefinition.owned = menuController.inapps.CheckOwnsItem(cityDefinition.name.ToLower().Trim());

        if (cityDefinition.owned)
        {
            buyBackground.SetActive(false);
            ownedBackground.SetActive(true);
        }
        else
        {
            ownedBackground.SetActive(false);
            buyBackground.SetActive(true);
            infoText.text = menuController.inapps.GetItemPrice(cityDefinition.name.ToLower().Trim());
        }

        // In the full game both background images are hidden, but their objects stay active, so
        // the price label can still be updated.
        if(MenuController.IsFullGame()){
            buyBackground.GetComponent<Image>().enabled = false;
            ownedBackground.GetComponent<Image>().enabled = false;
        }
    }
    public void SetContent(Sprite image, DefinitionCity cityDefinition)
    {
        this.cityDefinition = cityDefinition;

        if (myImage == null)
        {
            myImage = GetComponent<Image>();
        }

        myImage.sprite = image;

        SetupCityStatus();

    }

    public void SetContent(string text, DefinitionCity cityDefinition)
    {
        this.cityDefinition = cityDefinition;

        if (myOption == MenuContainerFreeFlight.FreeFlightSubMenuOption.Runway)
        {
            if (myText == null)
            {
                myText = GetComponentInChildren<Text>();
            }
            myText.text = text;
        }
        else
        {
            if (myText == null)
            {
                myText =  GetComponentInChildren<Text>();
            }
            myText.text = text;
        }

        SetupCityStatus();

    }

    /// <summary>
    /// Sets the image here and then goes through the text overload, so SetupCityStatus runs once
    /// per call.
    /// </summary>
    public void SetContent(Sprite image, string text, DefinitionCity cityDefinition)
    {
        this.cityDefinition = cityDefinition;

        if (myImage == null)
        {
            myImage = GetComponent<Image>();
        }
        myImage.sprite = image;


        SetContent(text, cityDefinition);
    }

    /// <summary>
    /// Unowned cities start a purchase using the same lowercased, trimmed name that was used for
    /// the ownership and price lookups.
    /// </summary>
    public void OnClick()
    {
        if (!cityDefinition.owned)
        {
            menuController.inapps.StartPurchase(cityDefinition.name.ToLower().Trim());
        }
        else
        {
            parent.HandleMenuCityClick(this);
        }
    }
}
