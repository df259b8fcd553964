using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonCity : MonoBehaviour
{

    [HideInInspector]
    public float desiredX;                              // The X this element has to animate to
    [HideInInspector]
    public float originalXPosition;

    [HideInInspector]
    public RectTransform myTransform;                   // This button transform component
    private MenuContainerCities parentContainer;        // The container of cities, which contains this button       
    private int myIndex;                                // This item index
    private GameObject missionsContainer;
    private int leftOffsetPixels;

    private GameObject[] priceItems;                    // All game objects that are related to the price
    private bool owned;
    private string price;
    private string itemName;
    private Image imagePriceBackground;

    private MenuController menuController;
    private UIBitmapFont infoText;

    public void SetPriceText(string price)
    {
        if (price.Trim().Length == 0)
        {
            price = "BUY"; // xsolla seems to be returning an empty string when no internet connection, fix it for now
        }
        // Once owned, late price replies are ignored and the info text stays empty.
        if (!owned)
        {
            this.price = price;
            infoText.text = price;
        }
    }

    public void Initialize(MenuContainerCities parent, int index, int leftOffsetPixels, string itemname)
    {
        menuController = FindObjectOfType<MenuController>();

        myTransform = GetComponent<RectTransform>();
        parentContainer = parent;
        myIndex = index;
        originalXPosition = myTransform.anchoredPosition.x;
        desiredX = originalXPosition;
        this.leftOffsetPixels = leftOffsetPixels;
        priceItems = new GameObject[] { myTransform.FindChild("ImagePriceBackground").gameObject };
        imagePriceBackground = myTransform.FindChild("ImagePriceBackground").gameObject.GetComponent<Image>();

        infoText = gameObject.GetComponentInChildren<UIBitmapFont>();
 
        // Ownership is checked with the raw name, while the price lookup below uses the
        // lowercased, trimmed one.
        owned = menuController.inapps.CheckOwnsItem(itemname);

        if (!owned)
        {
            price = menuController.inapps.GetItemPrice(itemname.ToLower().Trim());

            // A null price also becomes "BUY" here. SetPriceText calls Trim first, so it needs a
            // non-null string.
            if (price == null || price.Trim().Length == 0)
            {
                price = "BUY"; // xsolla seems to be returning an empty string when no internet connection, fix it for now
            }

            infoText.text = price;
            imagePriceBackground.sprite = menuController.upperBuyImage;
            // Unowned layout is 272 wide to fit the price text. The owned values below must match
            // those in SetItemPurchased.
            imagePriceBackground.GetComponent<RectTransform>().anchoredPosition = new Vector2(104.33f, -121.5f);
            imagePriceBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(272f,86f);
        }
        else
        {
            price = string.Empty;
            imagePriceBackground.sprite = menuController.upperOwnedImage;
            imagePriceBackground.GetComponent<RectTransform>().anchoredPosition = new Vector2(165f, -121.5f);
            imagePriceBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(152f, 86f);
        }



        if (MenuController.IsFullGame())
        {
            imagePriceBackground.enabled = false;
        }

        itemName = itemname;
        imagePriceBackground = priceItems[0].GetComponent<Image>();

       // Dictionary.Add throws if the bundle id is already registered, so each city needs a
       // distinct bundle id.
       menuController.citiesButtonsBundles.Add(InAppManager.GetProductBundleId(itemname), this);
    }


    public void SetItemPurchased()
    {
        imagePriceBackground.sprite = menuController.upperOwnedImage;
        imagePriceBackground.GetComponent<RectTransform>().anchoredPosition = new Vector2(165f, -121.5f);
        imagePriceBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(152f, 86f);
        infoText.text = string.Empty;

        owned = true;

        // Name match ignores case and surrounding spaces, and only the first match is marked
        // owned.
        for (int i = 0; i < MenuController.citiesDefinitions.Count; i++)
        {
            if (MenuController.citiesDefinitions[i].name.ToLower().Trim() == itemName.ToLower().Trim())
            {
                MenuController.citiesDefinitions[i].owned = true;
                break;
            }
        }
    }

    public void OnClick()
    {
        // The container gets owned and price so it can decide between buying and opening missions.
        parentContainer.HandleItemClick(myIndex, owned, price, itemName);
    }

    /// <summary>
    /// If there's a missions container created, make it move off the screen and destroy itself
    /// </summary>
    public void UnselectThisItem()
    {
        if (missionsContainer != null)
        {
            missionsContainer.AddComponent<MoveRightAndDestroy>();
            missionsContainer = null;
        }
    }

    public void CreateMissionsContainer(TextAsset missionsXML)
    {
        // The earlier container is sent off before the field is replaced, so only the newest one
        // is kept.
        if (missionsContainer != null)
        {
            missionsContainer.AddComponent<MoveRightAndDestroy>();
        }

        missionsContainer = Instantiate(menuController.missionsContainerTemplate);
        RectTransform rect = missionsContainer.GetComponent<RectTransform>();
        rect.SetParent(myTransform.parent);
        rect.SetSiblingIndex(0);
        rect.localScale = Vector3.one;
        // Placed right of the button plus the offset, e.g. 40 + 300 + 20 = 360.
        rect.anchoredPosition = new Vector2(myTransform.anchoredPosition.x + myTransform.sizeDelta.x + leftOffsetPixels, 0);
        rect.sizeDelta = new Vector2(menuController.canvasX - (myTransform.anchoredPosition.x * 2 + myTransform.sizeDelta.x), 0);

        MenuContainerMissions container = missionsContainer.GetComponent<MenuContainerMissions>();
        container.Initialize(missionsXML, leftOffsetPixels);
        // Prices are refreshed after the container exists. ShowPrice hides them while any city is
        // selected.
        parentContainer.SetPricesVisibility();
    }

    /// <summary>
    /// When you go between city groups, adjust the visibility of the elements of the group
    /// </summary>
    /// <param name="visible"></param>
    public void AdjustVisibility(bool visible)
    {
        GetComponent<Image>().enabled = visible;
        for (int i = 0; i < myTransform.childCount; i++)
        {
            myTransform.GetChild(i).gameObject.SetActive(visible);
        }

        ShowPrice(visible);
    }

    /// <summary>
    /// Get if the item should be visible at a given moment
    /// </summary>
    public void CheckVisibleAndAdjust()
    {
        AdjustVisibility(parentContainer.IsItemVisible(myIndex));
    }

    /// <summary>
    /// Show or hide element's price items
    /// </summary>
    /// <param name="show"></param>
    public void ShowPrice(bool show)
    {
        // -1 means no city is selected. Any selection hides every price, whatever show asks for.
        if (parentContainer.selectedCity != -1)
        {
            show = false;
        }

        for (int i = 0; i < priceItems.Length; i++)
        {
            priceItems[i].SetActive(show);
        }


    }
}
