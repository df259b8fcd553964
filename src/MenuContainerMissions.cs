/*
 * Builds one scrolling row of mission buttons from an XML asset of missions. The missions are
 * sorted by menuOrder and laid out left to right inside the ScrollRect content, and each one is
 * unlocked by the progress of the mission before it. Initialize must run first, because
 * IsItemVisible and SelectMission read the arrays and transform it sets. SelectMission also writes
 * the selection that ButtonPlay holds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row of mission buttons of one aircraft in one city.
/// </summary>
public class MenuContainerMissions : MonoBehaviour
{
    public GameObject missionTemplate;

    private MenuButtonMission[] missionButtons;
    private RectTransform contentRectTransform;

    /// <summary>
    /// Creates a button per mission in menuOrder. The first mission and each one after a done one
    /// are unlocked.
    /// </summary>
    public void Initialize(TextAsset missionsXML, int leftOffsetPixels)
    {
        List<DefinitionMission> missions = new List<DefinitionMission>();
        ObjectDefinition.LoadXmlIntoList<DefinitionMission>(missionsXML.text, missions);
        // The unlock rule below compares each button with the one at the index before it, so index
        // order has to match menu order; List.Sort is not stable, so missions with equal menuOrder
        // may come out in either order.
        missions.Sort((mission1, mission2) => { return mission1.menuOrder.CompareTo(mission2.menuOrder); });

        contentRectTransform = GetComponent<ScrollRect>().content;
        missionButtons = new MenuButtonMission[missions.Count];
        int xPosition = 0;
        for (int i = 0; i < missions.Count; i++)
        {
            GameObject mission = Instantiate(missionTemplate);
            mission.name = "Mission_" + missions[i].name;
            RectTransform rect = mission.GetComponent<RectTransform>();
            rect.SetParent(contentRectTransform);
            rect.localScale = Vector3.one;
            rect.anchoredPosition = new Vector2(xPosition, 0);
            // With buttons 300 wide and an offset of 20, the buttons sit at x 0, 320 and 640, and
            // xPosition ends at 960.
            xPosition += (int)rect.sizeDelta.x + leftOffsetPixels;

            missionButtons[i] = mission.GetComponent<MenuButtonMission>();
            missionButtons[i].Initialize(this, i, missions[i]);
            // A button is unlocked if it is the first, or if the status held by the previous
            // button, already set by its Initialize, is Done.
            if (i == 0 || missionButtons[i - 1].missionStatus == MissionStatus.Done)
            {
                missionButtons[i].UnlockMission();
            }
        }
        // Drops the trailing gap, so the example row gets 940, which is 640 + 300. An empty list
        // gives minus leftOffsetPixels.
        contentRectTransform.offsetMax = new Vector2(xPosition - leftOffsetPixels, 0);

        // A new list has no selection yet.
        FindObjectOfType<ButtonPlay>().selectedMission = null;
        // Visibility is checked only after every button exists and the content size is set.
        for (int i = 0; i < missionButtons.Length; i++)
        {
            missionButtons[i].CheckVisibleAndAdjust();
        }
    }

    public bool IsItemVisible(int index)
    {
        // The left edge in view is the content's scroll offset plus the button's own x; for
        // example -500 + 320 gives -180.
        float itemPositionLeft = contentRectTransform.offsetMin.x + missionButtons[index].originalXPosition;
        // The button counts as visible if any part of it falls between 0 and this container's
        // width; -180 + 300 = 120 ≥ 0, so it is visible.
        return itemPositionLeft + missionButtons[index].myTransform.sizeDelta.x >= 0 && itemPositionLeft <= GetComponent<RectTransform>().sizeDelta.x;
    }

    public void SelectMission(DefinitionMission mission)
    {
        for (int i = 0; i < missionButtons.Length; i++)
        {
            // Matching is by name, so missions that share a name are all marked as selected.
            missionButtons[i].SetSelected(missionButtons[i].missionName == mission.name);
        }
        FindObjectOfType<ButtonPlay>().selectedMission = mission;
    }
}
