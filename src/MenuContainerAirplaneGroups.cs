using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Horizontal strip of aircraft group buttons. Opening a group slides the items to its left off to
/// awayItemsPosition one at a time, then parks the chosen one at the left edge of the visible area
/// and builds its aircraft list.
/// </summary>
public class MenuContainerAirplaneGroups : MonoBehaviour {

    private float itemHideSpeed;
    private List<DefinitionAirplaneGroup> airplaneGroupsDefinitions;
    private RectTransform contentRectTransform;
    private MenuButtonAirplaneGroup[] airplaneGroupsButtonObjects;
    private int selectedAirplaneGroup;

    private int parentCanvasWidth;

    private float itemPositionLeft;
    private float itemPositionRight;
    private GameObject imageAirplaneGroupPlus;

    private Vector2 awayItemsPosition;
    private int movingItemIndex;
    private Vector2 movingItemNewPos;

    private int leftOffsetPixels;

    /// <summary>
    /// While true, Update only eases items back to desiredX and HandleItemClick ignores clicks.
    /// </summary>
    private bool restoringItemPositions;
    public string GetSelectedAirplaneName()
    {
        // -1 means no group is open, for instance while one is closing or before the first one
        // opens.
        if (selectedAirplaneGroup == -1)
        {
            return string.Empty;
        }

        return airplaneGroupsButtonObjects[selectedAirplaneGroup].GetSelectedAirplaneName();
    }


    public string GetSelectedAirplaneGroupName()
    {
        if (selectedAirplaneGroup != -1)
        {
            return airplaneGroupsButtonObjects[selectedAirplaneGroup].groupName;
        }

        return string.Empty;
    }

    private ScrollRect myScroll;
    /// <summary>
    /// A group index to open once the close animation has finished; -1 means none is queued.
    /// </summary>
    private int forceSelection = -1;


    /// <summary>
    /// Counts how many items left of the selected one have been sent to awayItemsPosition during
    /// the current open animation.
    /// </summary>
    private int movedAwayItems;
    private MenuButtonAirplaneGroup movingAirplaneGroup;

    private MenuController menuController;

    public void LoadAirplaneGroups(int leftOffsetPixels, int canvasWidth)
    {
        forceSelection = -1;
        menuController = FindObjectOfType<MenuController>();

        selectedAirplaneGroup = -1;
        movingItemIndex = -1;

        itemHideSpeed = 4500;
        this.leftOffsetPixels = leftOffsetPixels;

        movedAwayItems = 0;

        restoringItemPositions = false;

        myScroll = GetComponent<ScrollRect>();

        parentCanvasWidth = canvasWidth;

        awayItemsPosition = new Vector2(-1000, 0);

        this.imageAirplaneGroupPlus = GameObject.Find("ImageAirplanePlus");
        this.imageAirplaneGroupPlus.SetActive(false);

        //Instantiate and load airplane group buttons
        List<MenuButtonAirplaneGroup> groupButtons = new List<MenuButtonAirplaneGroup>();
        contentRectTransform = GetComponent<ScrollRect>().content;

        airplaneGroupsDefinitions = new List<DefinitionAirplaneGroup>();

        TextAsset xmlTextAsset = Resources.Load<TextAsset>(@"Menu/Data/Airplanes/Airplane_Groups");
        ObjectDefinition.LoadXmlIntoList<DefinitionAirplaneGroup>(xmlTextAsset.text, airplaneGroupsDefinitions);

        // Buttons are laid out in menuOrder, so an index into airplaneGroupsButtonObjects is a
        // position on screen, not a position in the XML.
        airplaneGroupsDefinitions.Sort((item1, item2) => { return item1.menuOrder.CompareTo(item2.menuOrder); });

        int xPosition = leftOffsetPixels;

        // Stays 0 when the saved group name matches nothing, so the first group opens.
        var playerExistingSelection = 0;
        var lastAirplaneGroup = PlayerPrefsHelper.GetLastAirplaneGroup().ToLower().Trim();

        menuController.hasMultipleAirplaneGroups = airplaneGroupsDefinitions.Count != 1;

        for (int a = 0; a < airplaneGroupsDefinitions.Count; a++)
        {
            if (airplaneGroupsDefinitions[a].name.ToLower().Trim() == lastAirplaneGroup)
            {
                playerExistingSelection = a;
            }

            GameObject airplaneGroup = GameObject.Instantiate(menuController.airplaneGroupButtonTemplate);
            airplaneGroup.name = "AirplaneGroupButton_" + airplaneGroupsDefinitions[a].name;
            airplaneGroup.transform.SetParent(contentRectTransform);

            RectTransform rectTransform = airplaneGroup.GetComponent<RectTransform>();

            Image pImage = airplaneGroup.GetComponent<Image>();
            // The sprite key is "package" plus the lowercased group name; a group without such an
            // entry throws here.
            pImage.sprite = menuController.airplaneGroupsTexturesDictionary["package" + airplaneGroupsDefinitions[a].name.ToLower()];

            rectTransform.localScale = Vector3.one;

            rectTransform.anchoredPosition = new Vector2(xPosition, 0);

            // Each button starts one margin past the previous one, e.g. a 400 px button at x=20
            // with a 20 px margin puts the next one at 440.
            xPosition += (int) rectTransform.sizeDelta.x + leftOffsetPixels;

            groupButtons.Add(airplaneGroup.GetComponent<MenuButtonAirplaneGroup>());
            //Load the airplanes for each group
            TextAsset airplanesXML = Resources.Load<TextAsset>(@"Menu/Data/Airplanes/" + airplaneGroupsDefinitions[a].name.ToLower() + "_airplanes");

            List<DefinitionAirplane> airplanes = new List<DefinitionAirplane>();
            ObjectDefinition.LoadXmlIntoList<DefinitionAirplane>(airplanesXML.text, airplanes);

            groupButtons[groupButtons.Count - 1].Initialize(this, groupButtons.Count - 1, airplanes.Count, airplanesXML, leftOffsetPixels, airplaneGroupsDefinitions[a].name);
        }

        this.GetComponent<RectTransform>().SetSiblingIndex(2);
        //adjust scrollRect content dimensions
        xPosition += leftOffsetPixels * -1 - canvasWidth;
        contentRectTransform.offsetMax = new Vector2(xPosition, 0);
        airplaneGroupsButtonObjects = groupButtons.ToArray();
        // Visibility has to be set before OnClick, because opening a group asks IsItemVisible
        // about its neighbours.
        OnDrag();
        airplaneGroupsButtonObjects[playerExistingSelection].OnClick();
    }

    public void ForceSelection(int itemIndex)
    {
        forceSelection = itemIndex;
    }

    public void HandleItemClick(int itemIndex)
    {
        //Since there is scrolling, clicks do matter
        if (!restoringItemPositions && movingItemIndex == -1)
        {
            //If its already open, just close it
            if (itemIndex == selectedAirplaneGroup)
            {
                airplaneGroupsButtonObjects[itemIndex].UnselectThisItem();

                // Every displaced item is first snapped to the x of the closing item, so they all
                // fan out from under it back to their original slots.
                movingItemNewPos.x = airplaneGroupsButtonObjects[selectedAirplaneGroup].myTransform.anchoredPosition.x;

                for (int a = 0; a < airplaneGroupsButtonObjects.Length; a++)
                {
                    airplaneGroupsButtonObjects[a].desiredX = airplaneGroupsButtonObjects[a].originalXPosition;
                    airplaneGroupsButtonObjects[a].CheckVisibleAndAdjust();
                    airplaneGroupsButtonObjects[a].myTransform.SetSiblingIndex(a);
                    if (airplaneGroupsButtonObjects[a].myTransform.anchoredPosition.x != airplaneGroupsButtonObjects[a].originalXPosition)
                    {
                        airplaneGroupsButtonObjects[a].myTransform.anchoredPosition = movingItemNewPos;
                    }
                }
                // The closing item stays on top so the others come out from behind it.
                airplaneGroupsButtonObjects[selectedAirplaneGroup].myTransform.SetSiblingIndex(
                    airplaneGroupsButtonObjects.Length - 1);

                selectedAirplaneGroup = -1;

                restoringItemPositions = true;
                movedAwayItems = 0;

                this.imageAirplaneGroupPlus.SetActive(false);
            }
            //If its closed, we need to open it
            else
            {
                // Scrolling is switched off while items slide, because the targets are computed
                // from the current content offset.
                myScroll.enabled = false;
                //We should always start the array iteration with the itemClicked, so we know where to start it from
                int lastVisibleItem = itemIndex;
                //So if the clicked item is visible, which it will alwayys be
                for (int a = itemIndex + 1; a < airplaneGroupsButtonObjects.Length; a++)
                {
                    if (IsItemVisible(a))
                    {
                        lastVisibleItem = a;
                    }
                    else
                    {
                        break;
                    }
                }
                //we start to move it and hide it, using a recursive way
                SetToMoveHide(lastVisibleItem);

                selectedAirplaneGroup = itemIndex;
            }
        }
    }

    void Update()
    {
        if (restoringItemPositions)
        {
            RestoreItemsPositions();
        }
        else if (movingItemIndex != -1)
        {
            MoveItems();
        }
    }

    //Restores all positions, but only the ones needed will affectively be restored.
    void RestoreItemsPositions()
    {
        // Stays false only when no item moved this frame, which ends the restore.
        restoringItemPositions = false;

        for (int a = 0; a < airplaneGroupsButtonObjects.Length; a++)
        {
            if (Mathf.Abs(airplaneGroupsButtonObjects[a].desiredX - airplaneGroupsButtonObjects[a].myTransform.anchoredPosition.x) > 0.1f)
            {
                movingItemNewPos.x = airplaneGroupsButtonObjects[a].desiredX;
                airplaneGroupsButtonObjects[a].myTransform.anchoredPosition = Vector2.MoveTowards(
                    airplaneGroupsButtonObjects[a].myTransform.anchoredPosition, movingItemNewPos, itemHideSpeed * Time.deltaTime);
                restoringItemPositions = true;
            }
        }

        if (restoringItemPositions == false)
        {
            for (int a = 0; a < airplaneGroupsButtonObjects.Length; a++)
            {
                // Sibling order is reset to the array order once everything is back in place.
                airplaneGroupsButtonObjects[a].myTransform.SetSiblingIndex(a);
            }
            myScroll.enabled = true;

            if (forceSelection != -1)
            {
                // A selection queued by SelectGroup is run only here, after the close has finished
                // and clicks are accepted again.
                HandleItemClick(forceSelection);

                forceSelection = -1;
            }
        }
    }
    //Moves the items to their new position
    void MoveItems()
    {
        movingAirplaneGroup = airplaneGroupsButtonObjects[movingItemIndex];
        movingItemNewPos.x = movingAirplaneGroup.desiredX;
        movingAirplaneGroup.myTransform.anchoredPosition = Vector2.MoveTowards(movingAirplaneGroup.myTransform.anchoredPosition, movingItemNewPos, itemHideSpeed * Time.deltaTime);
        //Se ele acabou de se mover
        if (Mathf.Abs(movingAirplaneGroup.myTransform.anchoredPosition.x - movingItemNewPos.x) <= 0.1f)
        {
            //Se for o item selecionado
            if (movingItemIndex == selectedAirplaneGroup)
            {
                //verificar se n chegou na posição desejada
                if (Mathf.Abs(movingAirplaneGroup.myTransform.anchoredPosition.x - (leftOffsetPixels + contentRectTransform.offsetMin.x * -1)) > 0.1f)
                {
                    movedAwayItems++;
                    // Items are sent away from nearest to farthest: selectedAirplaneGroup-1, then
                    // -2, and so on.
                    airplaneGroupsButtonObjects[selectedAirplaneGroup - movedAwayItems].myTransform.anchoredPosition = awayItemsPosition;
                    airplaneGroupsButtonObjects[selectedAirplaneGroup - movedAwayItems].AdjustVisibility(false);
                    SetToMoveHide(selectedAirplaneGroup);
                }
                else
                {
                    airplaneGroupsButtonObjects[selectedAirplaneGroup].CreateAirplanesContainer();
                    movingItemIndex = -1;
                    if (menuController.hasMultipleAirplaneGroups)
                    {
                        this.imageAirplaneGroupPlus.SetActive(true);
                    }
                }
            }
            else
            {
                movingAirplaneGroup.myTransform.anchoredPosition = awayItemsPosition;
                movingAirplaneGroup.AdjustVisibility(false);
                // A non-selected item that has arrived is hidden, and its left neighbour moves
                // next. The chain ends when it reaches the selected item.
                SetToMoveHide(movingItemIndex - 1);
            }
        }
    }

    /**
	* The purpose of this increasing chain is to move the items to their CORRECT new position, without swapping the items, like the old
	* InfiniteScroller did. I use this pattern for 2 items, but if I ever want to add more items to slide, I'll just have to add another
	* block with a new set of instructions, as follows:
	* 
	* else if (index == selectedAirplaneGroup - 2)
	* {
	* 	airplaneGroupsButtonObjects[index].desiredX = airplaneGroupsButtonObjects[index - 1].desiredX + widthToUse;
	* 	//and so on
	* }
	*/
    void SetToMoveHide(int index)
    {
        //The item being moved must ALWAYS be sibling index 0, so it overlaps the others
        if (index != selectedAirplaneGroup)
        {
            airplaneGroupsButtonObjects[index].myTransform.SetSiblingIndex(0);
        }
        else
        {
            //the selected item must be the front most of the rest, but behind the one being moved
            airplaneGroupsButtonObjects[index].myTransform.SetSiblingIndex(airplaneGroupsButtonObjects.Length - 1);
        }

        if (index == 0)
        {
            // Index 0 has no left neighbour, so it goes straight to the left edge of the visible
            // area.
            airplaneGroupsButtonObjects[index].desiredX = leftOffsetPixels + contentRectTransform.offsetMin.x * -1;
        }
        else if (index == selectedAirplaneGroup)
        {
            //if the current position of contentRectTransform.offsetMin.x * -1 + leftOffsetPixels
            //is bigger than airplaneGroupsButtonObjects[index - movedAwayItems - 1].originalXPosition
            //we should simply set airplaneGroupsButtonObjects[index].desiredX to contentRectTransform.offsetMin.x * -1 + leftOffsetPixels
            //so that the selected item and desired next to are always separated by the set margin
            if (leftOffsetPixels + contentRectTransform.offsetMin.x * -1 > airplaneGroupsButtonObjects[index - movedAwayItems - 1].originalXPosition)
            {
                airplaneGroupsButtonObjects[index].desiredX = leftOffsetPixels + contentRectTransform.offsetMin.x * -1;
            }
            else
            {
                airplaneGroupsButtonObjects[index].desiredX = airplaneGroupsButtonObjects[index - movedAwayItems - 1].originalXPosition;
            }
        }
        else
        {
            // Any other item slides into the original slot of its left neighbour.
            airplaneGroupsButtonObjects[index].desiredX = airplaneGroupsButtonObjects[index - 1].originalXPosition;
        }
        movingItemIndex = index;
    }

    /**
     * Used to check if an item is visible.
     */
    public bool IsItemVisible(int index)
    {
        // offsetMin.x is negative when scrolled, so adding it gives the item's x in canvas space.
        itemPositionLeft = contentRectTransform.offsetMin.x + airplaneGroupsButtonObjects[index].originalXPosition;
        itemPositionRight = itemPositionLeft + airplaneGroupsButtonObjects[index].myTransform.sizeDelta.x;

        // Partly visible items count as visible.
        return itemPositionRight >= 0 && itemPositionLeft <= parentCanvasWidth;
    }

    public void OnDrag()
    {
        for (int a = 0; a < airplaneGroupsButtonObjects.Length; a++)
        {
            airplaneGroupsButtonObjects[a].CheckVisibleAndAdjust();
        }
    }

    public void SelectGroup(string groupName)
    {
        // If the requested group is already open, only the promoted aircraft is selected inside
        // it.
        if (GetSelectedAirplaneGroupName() != groupName || selectedAirplaneGroup == -1)
        {
            int buttonIndex = -1;
            for (int j = 0; j < airplaneGroupsButtonObjects.Length; j++)
            {
                if (airplaneGroupsButtonObjects[j].groupName == groupName)
                {
                    buttonIndex = j;
                    break;
                }
            }

            if (selectedAirplaneGroup != -1)
            {
                HandleItemClick(selectedAirplaneGroup);
                // The open group is closed first, and the new one opens from RestoreItemsPositions
                // once the close is done. A name that is not found queues -1, which means nothing;
                // a close ignored during an animation queues nothing either.
                if (selectedAirplaneGroup == -1)
                {
                    ForceSelection(buttonIndex);
                }
            }
            else if (buttonIndex != -1) {
                HandleItemClick(buttonIndex);
            }
        }
        else
        {
            airplaneGroupsButtonObjects[selectedAirplaneGroup].SelectAirplane(this.menuController.weeklyPromotion.GetPromotedAirplaneName());
        }
    }
}
