using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Group button. It keeps a reference to at most one airplanes container at a time.
/// </summary>
public class MenuButtonAirplaneGroup : MonoBehaviour
{
    private MenuContainerAirplaneGroups parentContainer;// The container this group button is in; should be the airplane groups container
    private int myIndex;                                // The index of this item
    [HideInInspector]
    public float originalXPosition;
    [HideInInspector]
    public RectTransform myTransform;
    private GameObject airplanesContainer;
    [HideInInspector]
    public float desiredX;
    private TextAsset airplanesXML;
    private int leftOffsetPixels;                       // The left offset for the container created after this item
    private MenuController menuController;
    [HideInInspector]
    public string groupName;
    private MenuContainerAirplanes menuContainerAirplanes;

    public void Initialize(MenuContainerAirplaneGroups parent, int index, int airplanesCount, TextAsset airplanesXML, int leftOffsetPixels, string groupName)
    {
        this.groupName = groupName;
        menuController = FindObjectOfType<MenuController>();
        myTransform = GetComponent<RectTransform>();
        parentContainer = parent;
        myIndex = index;
        originalXPosition = myTransform.anchoredPosition.x;
        desiredX = originalXPosition;
        // Shows the aircraft count, e.g. 5 becomes "+5".
        myTransform.GetChild(0).GetComponent<UIBitmapFont>().text = "+" + airplanesCount;
        this.leftOffsetPixels = leftOffsetPixels;
        this.airplanesXML = airplanesXML;
    }

    /// <summary>
    /// If there is a container for airplanes already created, return the name of the selected airplane in that container
    /// so that the group selection doesn't reset
    /// </summary>
    /// <returns></returns>
    public string GetSelectedAirplaneName()
    {
        // Null until CreateAirplanesContainer runs. The empty string means there is no selection
        // to restore.
        if (menuContainerAirplanes != null)
        {
            return menuContainerAirplanes.selectedAirplaneName;
        }
        else
        {
            return string.Empty;
        }
    }

    public void OnClick()
    {
        parentContainer.HandleItemClick(myIndex);
    }

    /// <summary>
    /// If there's an airplanes container created, make it move off the screen and destroy itself
    /// </summary>
    public void UnselectThisItem()
    {
        // The container slides away and destroys itself. Clearing the reference makes a repeated
        // call do nothing.
        if (airplanesContainer != null)
        {
            airplanesContainer.AddComponent<MoveRightAndDestroy>();
            airplanesContainer = null;
        }
    }

    /// <summary>
    /// Overwrites any previous container reference, so UnselectThisItem should run first or the old
    /// container stays on screen.
    /// </summary>
    public void CreateAirplanesContainer()
    {
        airplanesContainer = Instantiate(menuController.airplanesContainerTemplate);
        RectTransform rect = airplanesContainer.GetComponent<RectTransform>();
        rect.SetParent(myTransform.parent);
        // Sibling index 0 draws the container behind the other children of the same parent.
        rect.SetSiblingIndex(0);
        rect.localScale = Vector3.one;


        // With only one group, the group button itself is hidden once its container exists.
        if (!menuController.hasMultipleAirplaneGroups)
        {
            gameObject.SetActive(false);
        }

        // Make its size the remaining of the screen
        rect.sizeDelta = new Vector2(menuController.canvasX - (myTransform.anchoredPosition.x * 2 + myTransform.sizeDelta.x), 0);

        menuContainerAirplanes = airplanesContainer.GetComponent<MenuContainerAirplanes>();
        menuContainerAirplanes.Initialize(airplanesXML, leftOffsetPixels);
    }

    /// <summary>
    /// When you go between airplane groups, adjust the visibility of each button of the container
    /// </summary>
    /// <param name="visible"></param>
    public void AdjustVisibility(bool visible)
    {
        GetComponent<Image>().enabled = visible;
        for (int i = 0; i < myTransform.childCount; i++)
        {
            myTransform.GetChild(i).gameObject.SetActive(visible);
        }

    }

    /// <summary>
    /// Get if the item should be visible at a given moment
    /// </summary>
    public void CheckVisibleAndAdjust()
    {
        AdjustVisibility(parentContainer.IsItemVisible(myIndex));
    }

    /// <summary>
    /// Called from MenuContainerAirplaneGroups, when returning to this menu step that container needs to know 
    /// which items is selected to work correctly
    /// </summary>
    /// <param name="name"></param>
    public void SelectAirplane(string name)
    {
        // Requires CreateAirplanesContainer to have run, otherwise menuContainerAirplanes is null.
        menuContainerAirplanes.SelectAirplane(name);
    }
}
