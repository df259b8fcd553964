/*
 * Builds the menu scene in code: a MenuController object carrying the in-app and weekly promotion
 * components, filled with prefabs and sprites from Resources, then a canvas holding the play
 * button, the horizontal aircraft groups scroll view and the cities row. The play button takes its
 * buy sprite from the controller, and the cities row gets the template that
 * MenuContainerCities.LoadCities clones once per city. Each object is activated after its
 * references are set, and the menu object last of all.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The menu's canvas: the aircraft groups strip, the cities row, the play button and the
    /// "+" image, with the MenuController (the in-app products and the weekly promotion beside
    /// it) holding the templates and sprites set in the inspector.
    /// </summary>
    static partial void BuildMenuScene()
    {
        // The three components share one object; MenuController reaches the other two through the
        // fields set just below, while InAppManager finds the controller again with
        // FindObjectOfType.
        GameObject menu = Make("MenuController", null, typeof(MenuController), typeof(InAppManager), typeof(WeekPromotion));
        MenuController controller = menu.GetComponent<MenuController>();
        controller.inapps = menu.GetComponent<InAppManager>();
        controller.weeklyPromotion = menu.GetComponent<WeekPromotion>();
        controller.weeklyPromotion.goldenButton = Resources.Load<Sprite>("Menu/Sprites/GoldenButton");
        // Resources.Load returns null for a path it cannot find, so a missing prefab shows up only
        // when the controller uses the field.
        controller.airplaneGroupButtonTemplate = Resources.Load<GameObject>("Menu/Prefabs/AirplaneGroupButton");
        controller.airplanesContainerTemplate = Resources.Load<GameObject>("Menu/Prefabs/AirplanesContainer");
        controller.missionsContainerTemplate = Resources.Load<GameObject>("Menu/Prefabs/MissionsContainer");
        controller.lockedImagePrefab = Resources.Load<GameObject>("Menu/Prefabs/LockedImage");
        controller.lowerBuyImage = Resources.Load<Sprite>("Menu/Sprites/BuyLower");
        controller.lowerOwnedImage = Resources.Load<Sprite>("Menu/Sprites/OwnedLower");
        controller.upperBuyImage = Resources.Load<Sprite>("Menu/Sprites/BuyUpper");
        controller.upperOwnedImage = Resources.Load<Sprite>("Menu/Sprites/OwnedUpper");
        controller.doneMissionSprite = Resources.Load<Sprite>("Menu/Sprites/MissionDone");
        controller.missionNumberSprites = Resources.LoadAll<Sprite>("Menu/Sprites/Numbers");
        controller.airplaneGroupsTextures = Resources.LoadAll<Sprite>("Menu/Sprites/Groups");
        controller.airplaneTextures = Resources.LoadAll<Sprite>("Menu/Sprites/Airplanes");

        GameObject canvas = Make("CanvasMenu", null, typeof(RectTransform));
        Make("ImageAirplanePlus", canvas.transform, typeof(RectTransform), typeof(Image)).SetActive(true);

        GameObject play = Make("ButtonPlay", canvas.transform, typeof(RectTransform), typeof(Image), typeof(ButtonPlay));
        // ButtonPlay shows buyImage for an aircraft not owned and playImage for an owned one.
        play.GetComponent<ButtonPlay>().buyImage = controller.lowerBuyImage;
        play.GetComponent<ButtonPlay>().playImage = Resources.Load<Sprite>("Menu/Sprites/Play");
        // ButtonPlay writes the price into the UIBitmapFont it finds among its children, so this
        // text must stay under the button.
        Make("TextPlay", play.transform, typeof(RectTransform), typeof(UIBitmapFont)).SetActive(true);
        play.SetActive(true);

        GameObject groups = Make("AirplaneGroupsContainer", canvas.transform, typeof(RectTransform), typeof(ScrollRect), typeof(MenuContainerAirplaneGroups));
        // The scroll view moves this Content child, which starts at zero size with its pivot on
        // its left edge.
        groups.GetComponent<ScrollRect>().content = ScrollContent(groups);
        ((RectTransform)groups.transform).sizeDelta = new Vector2(controller.canvasX, 200);
        groups.SetActive(true);

        GameObject cities = Make("CitiesContainer", canvas.transform, typeof(RectTransform), typeof(MenuContainerCities));
        // LoadCities instantiates this prefab per city and reads its RectTransform width and its
        // MenuButtonCity, so the prefab needs both.
        cities.GetComponent<MenuContainerCities>().cityTemplate = Resources.Load<GameObject>("Menu/Prefabs/CityButton");
        cities.transform.localPosition = new Vector3(0, -300, 0);
        cities.SetActive(true);

        canvas.SetActive(true);
        menu.SetActive(true);
    }

    /// <summary>The content of a horizontal scroll view, at its left edge.</summary>
    static RectTransform ScrollContent(GameObject scroll)
    {
        RectTransform content = (RectTransform)Make("Content", scroll.transform, typeof(RectTransform)).transform;
        content.pivot = new Vector2(0, 0.5f);
        content.sizeDelta = Vector2.zero;
        content.gameObject.SetActive(true);
        return content;
    }
}
