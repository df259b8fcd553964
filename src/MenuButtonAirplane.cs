using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button for one aircraft. Initialize sets every field, so it must run before any other method
/// here.
/// </summary>
public class MenuButtonAirplane : MonoBehaviour
{
    [HideInInspector]
    public RectTransform myTransform;                       // Transform component for this button
    public float originalXPosition;
 
    private MenuContainerAirplanes parentContainer;         // The container the button is in, either group or airplanes            
    private int myIndex;                                    // The index of this item
    private Image myImage;
    private Image airplaneImage;
    public string airplaneName;
    private DefinitionAirplane airplane;


    private GameObject[] priceItems;
    private Image imagePriceBackground;

    private MenuController menuController;
    private ButtonPlay playButton;
    private InAppManager inapps;

    private WeekPromotion wp;

    [HideInInspector]
    public bool missingCockpitOnly; //logics is handled in ButtonPlay

    //This is where a button is created, first function that is called when creating a button
    public void Initialize(MenuContainerAirplanes parent, int index, DefinitionAirplane definition)
    {
        missingCockpitOnly = false;
        inapps = FindObjectOfType<InAppManager>();
        playButton = FindObjectOfType<ButtonPlay>();

        menuController = FindObjectOfType<MenuController>();

        wp = menuController.weeklyPromotion;
        airplane = definition;
        myImage = GetComponent<Image>();
        myTransform = GetComponent<RectTransform>();
        parentContainer = parent;
        originalXPosition = myTransform.anchoredPosition.x;
        myIndex = index;
        airplaneName = definition.name;
        airplaneImage = myTransform.FindChild("AirplaneImage").GetComponent<Image>();

 	        if (!menuController.airplaneTexturesDictionary.ContainsKey("preview_" + definition.name))
		    {
			    Debug.LogError("Sprite \"preview_" + definition.name + " not found !");
		    }

        try{
            airplaneImage.sprite = menuController.airplaneTexturesDictionary["preview_" + definition.name];
        }catch{
            Debug.LogError("menuController.airplaneTexturesDictionary does not contain preview_" + definition.name);
        }

        priceItems = new GameObject[] { myTransform.FindChild("ImageAirplanePriceBackground").gameObject };   // All children of this button that are related to the price
        imagePriceBackground = priceItems[0].GetComponent<Image>();

        // Ownership is written into the shared definition, so later readers of it see this result.
        definition.owned = inapps.CheckOwnsItem(definition.name);
        // if this isn't full game, see if the aircraft is owned in promotion
        if (!MenuController.IsFullGame())
        {
            // if there is a promotion with this name, change the color
            if (definition.name + "_promotion" == wp.airplanePromotion)
            {
                GetComponent<Image>().sprite = wp.goldenButton;
            }

            
            // if not owned in normal, check promotion as well
            if(!definition.owned)
                definition.owned = inapps.CheckOwnsItem(definition.name + "_promotion");
        }

        // if not owned and not promotion, get the price
        if (!definition.owned && !(definition.name + "_promotion" == wp.airplanePromotion))
        {
            // Price lookup uses the lowercased, trimmed name. SetPriceText may replace it later.
            definition.price = inapps.GetItemPrice(definition.name.ToLower().Trim());
            imagePriceBackground.sprite = menuController.lowerBuyImage;
        }
        else
        {
            definition.price = string.Empty;
            imagePriceBackground.sprite = menuController.lowerOwnedImage;
        }



        // The full game only hides the price background; owned state and price are still computed
        // above.
        if (MenuController.IsFullGame())
        {
            imagePriceBackground.enabled = false;
        }

        myTransform.FindChild("AirplaneName").GetComponent<UIBitmapFont>().text = definition.displayName;

        // Adjust font sizes for big titles
        if (definition.displayName.Length >= 20)
        {
            RectTransform rectFont = myTransform.FindChild("AirplaneName").GetComponent<RectTransform>();
            rectFont.localScale = new Vector3(rectFont.localScale.x - 0.1f, rectFont.localScale.y - 0.1f, rectFont.localScale.z - 0.1f);
        }

        string bundleId = InAppManager.GetProductBundleId(airplaneName);

        // One button per bundle id. A later aircraft with the same bundle id replaces the earlier
        // entry, so purchase updates reach only the last one registered.
        if (menuController.airplanesButtonsBundles.ContainsKey(bundleId))
        {
            menuController.airplanesButtonsBundles[bundleId] = this;
        }
        else
        {
            menuController.airplanesButtonsBundles.Add(bundleId, this);
        }
    }

    /// <summary>
    /// Only refreshes the play button when this aircraft is the selected one.
    /// </summary>
    public void SetItemPurchased()
    {
        airplane.owned = true;
        imagePriceBackground.sprite = menuController.lowerOwnedImage;
        // Setting up the play button, to say OPTIONS
        if (parentContainer.selectedAirplaneName == airplaneName)
        {
            playButton.SetTextAndImage(string.Empty, true, true);
        }
    }

    /// <summary>
    /// When you go between aircraft groups, adjust the visibility of each aircraft of the container
    /// </summary>
    /// <param name="visible"></param>
    public void AdjustVisibility(bool visible)
    {
        myImage.enabled = visible;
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

    public void OnClick()
    {
        parentContainer.SelectAirplane(airplane);
    }

    /// <summary>
    /// Make background of this item blueish to show it's the selected item
    /// </summary>
    /// <param name="selected"></param>
    public void SetSelected(bool selected)
    {
        if (selected)
        {
            // Tint of about (195, 198, 255) out of 255.
            myImage.color = new Color(0.7647f, 0.7764f, 1f);

        }
        else
        {
            myImage.color = new Color(1f, 1f, 1f);
        }
    }

    public void ShowPrice(bool show)
    {
        for (int i = 0; i < priceItems.Length; i++)
        {
            priceItems[i].SetActive(show);
        }
    }

    public void SetPriceText(string price)
    {
        if (price.Trim().Length == 0)
        {
            price = "BUY"; // xsolla seems to be returning an empty string when no internet connection, fix it for now
        }
        // Once owned, late price replies are ignored so they cannot overwrite the owned state.
        if (!airplane.owned)
        {
            airplane.price = price;
            if (parentContainer.selectedAirplaneName == airplaneName)
            {
                playButton.SetTextAndImage(price, false, false);
            }
        }
    }
}
