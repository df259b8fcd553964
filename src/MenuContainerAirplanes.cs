/*
 * Builds a horizontal scrolling list of airplane buttons from an XML text asset, sorted by menu
 * order, and places the list according to whether more than one airplane group exists. Selecting
 * an airplane updates the button highlights, tells the play button and reloads the selected city's
 * missions. It then starts a chain of coroutines: CreateAirplane fades in a loading panel,
 * ShowAirplane destroys the previous preview objects and instantiates the new prefab, and
 * ProcessAirplane freezes its systems, frames the camera and fades the panel out. Initialize must
 * run first, because OnDrag, IsItemVisible and SelectAirplane use the button array and content
 * transform it sets.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System;
public class MenuContainerAirplanes : MonoBehaviour {

    private List<DefinitionAirplane> airplanes;
    public GameObject airplaneTemplate;
    private MenuButtonAirplane[] airplaneButtons;

    private float itemPositionLeft;
    private float itemPositionRight;

    private RectTransform contentRectTransform;

    [HideInInspector]
    public string selectedAirplaneName;

    private int leftOffsetPixels;
    private MenuContainerCities cities;

    private ButtonPlay buttonPlay;
    private MenuController menuController;
    private RectTransform myRectTransform;

    public void Initialize(TextAsset airplanesXML, int leftOffsetPixels)
    {
        this.menuController = FindObjectOfType<MenuController>();
        this.buttonPlay = FindObjectOfType<ButtonPlay>();
        this.cities = FindObjectOfType<MenuContainerCities>();
        this.myRectTransform = GetComponent<RectTransform>();
        
        this.leftOffsetPixels = leftOffsetPixels;
        airplanes = new List<DefinitionAirplane>();
        this.selectedAirplaneName = string.Empty;

        ObjectDefinition.LoadXmlIntoList<DefinitionAirplane>(airplanesXML.text, airplanes);

        airplanes.Sort((plane1, plane2) => { return plane1.menuOrder.CompareTo(plane2.menuOrder); });

        int xPosition = 0;

        contentRectTransform = GetComponent<ScrollRect>().content;

        List<MenuButtonAirplane> airplaneButtonList = new List<MenuButtonAirplane>();

        float lastItemWidth = 0;

        // Stays 0 when no name matches, so the first airplane in menu order is selected by
        // default.
        var playerExistingSelection = 0;

        //Verificar se veio da promoção
        string lastAirplaneSelected;
        // The promotion flag is reset as soon as it is read, so the promoted airplane is
        // preselected for this one initialization only.
        if (menuController.weeklyPromotion.selectThisAirplane) {
            lastAirplaneSelected = menuController.weeklyPromotion.GetPromotedAirplaneName();
            menuController.weeklyPromotion.selectThisAirplane = false;
        } else {
            lastAirplaneSelected = PlayerPrefsHelper.GetLastAirplane().ToLower().Trim();
        }

        for (int i = 0; i < airplanes.Count; i++)
        {
            // The dictionary is static and keyed by the lowercased, trimmed name. The first
            // definition registered under a name is kept and later ones are skipped, so Add never
            // sees a duplicate key when a group is loaded again.
            if (!MenuController.airplaneDefinitions.ContainsKey(airplanes[i].name.ToLower().Trim()))
            {
                MenuController.airplaneDefinitions.Add(airplanes[i].name.ToLower().Trim(), airplanes[i]);
            }

            if (airplanes[i].name.ToLower().Trim() == lastAirplaneSelected)
            {
                playerExistingSelection = i;
            }

            GameObject airplane = GameObject.Instantiate(airplaneTemplate);
            airplaneButtonList.Add(airplane.GetComponent<MenuButtonAirplane>());
            airplane.name = "Airplane_" + airplanes[i].name;
            airplane.transform.SetParent(contentRectTransform);

            RectTransform rectTransform = airplane.GetComponent<RectTransform>();
            rectTransform.localScale = Vector3.one;

            rectTransform.anchoredPosition = new Vector2(xPosition, 0);

            // Widths are rounded up so positions stay whole numbers: a width of 200.4 with a 20 px
            // margin puts the next button at x + 221.
            xPosition += leftOffsetPixels + (int) Mathf.Ceil(rectTransform.sizeDelta.x);

            // The layout below relies on every button being this width.
            lastItemWidth = rectTransform.sizeDelta.x;

            airplaneButtonList[airplaneButtonList.Count - 1].Initialize(this, airplaneButtonList.Count - 1, airplanes[i]);
        }


        if (menuController.hasMultipleAirplaneGroups)
        {
            // Worked example with width 200, margin 20 and reference width 1920. For 5 airplanes:
            // margins 240, break point 1920 - (1000 + 80) = 840, spaces (840 - 240) / 2 = 300, so
            // x = 240 - 300 = -60. For 8 airplanes: break point 180, spaces -30, so x = 240.
            var widthOfAirplanesAndMargins = lastItemWidth + (2 * leftOffsetPixels);
            var widthToBreakPoint = this.menuController.referenceResolution.x - ((lastItemWidth * airplanes.Count) + (leftOffsetPixels * (airplanes.Count - 1)));
            var totalWidthSpacesToAdd = (widthToBreakPoint - widthOfAirplanesAndMargins) / 2f;
            if (totalWidthSpacesToAdd > 0)
            {
                this.myRectTransform.anchoredPosition = new Vector2(widthOfAirplanesAndMargins - totalWidthSpacesToAdd, 0);
            }
            else
            {
                this.myRectTransform.anchoredPosition = new Vector2(widthOfAirplanesAndMargins, 0);
            }
        }
        else
        {
            // With a single group there is no group column to the left, so the list is indented by
            // one margin only.
            this.myRectTransform.anchoredPosition = new Vector2(leftOffsetPixels, 0);
        }

        if (menuController.hasMultipleAirplaneGroups)
        {
            // After the loop xPosition is the sum of all widths and margins. Subtracting the
            // canvas width leaves only the overflow as scrollable content. With several groups,
            // one more item width plus margin is added to make room for the group column.
            xPosition += (int) Mathf.Ceil(lastItemWidth) + leftOffsetPixels - menuController.canvasX;
        }
        else
        {
            xPosition += -this.menuController.canvasX;
        }
        contentRectTransform.offsetMax = new Vector2(xPosition, 0);

        airplaneButtons = airplaneButtonList.ToArray();

        // Selecting here also starts the prefab load, before the scroll position is adjusted.
        SelectAirplane(airplanes[playerExistingSelection]);

        //MOVE SCROLL TO LAST SELECTED AIRPLANE:
        float xScrollTo = (playerExistingSelection - 1.5f) * lastItemWidth + (playerExistingSelection - 1.5f) * leftOffsetPixels;
        
        // The scroll target puts the selected button about 1.5 slots from the left edge: index 4
        // with width 200 and margin 20 gives 2.5 * 220 = 550. Indexes 0 and 1 give a value of zero
        // or less, so the scroll is left where it is.
        if (xScrollTo > 0)
        {
            xScrollTo = Mathf.Clamp(xScrollTo, 0, contentRectTransform.offsetMax.x);
            ScrollRect scroll = GetComponent<ScrollRect>();
            scroll.horizontalNormalizedPosition = xScrollTo / contentRectTransform.offsetMax.x;
        }

        // Refreshes each button's visibility for the content position just set.
        OnDrag();
    }

    public void OnDrag()
    {
        for (int i = 0; i < airplaneButtons.Length; i++)
        {
            airplaneButtons[i].CheckVisibleAndAdjust();
        }
    }

    /// <summary>
    /// The left edge is the content's current offset plus the button's original layout x, so a
    /// button counts as visible by where it sits in the layout, not where it is drawn. With canvas
    /// 1920, width 200 and margin 20, a button is visible if its left edge is at most 1680 with
    /// several groups, or 1880 with a single group.
    /// </summary>
    public bool IsItemVisible(int index)
    {
        itemPositionLeft = contentRectTransform.offsetMin.x + airplaneButtons[index].originalXPosition;
        itemPositionRight = itemPositionLeft + airplaneButtons[index].myTransform.sizeDelta.x;
        
        if (menuController.hasMultipleAirplaneGroups)
        {
            return itemPositionRight >= 0 && itemPositionLeft <= menuController.canvasX - airplaneButtons[index].myTransform.sizeDelta.x + leftOffsetPixels * -2;
        }
        else 
        {
            return itemPositionRight >= 0 && itemPositionLeft <= menuController.canvasX + leftOffsetPixels * -2;
        }
    }

    /// <summary>
    /// Needs an exact, case-sensitive name match; an unknown name does nothing. A match clears the
    /// pending promotion selection.
    /// </summary>
    public void SelectAirplane(string name)
    {
        for (int i = 0; i < airplanes.Count; i++)
        {
            if (airplanes[i].name == name)
            {
                menuController.weeklyPromotion.selectThisAirplane = false;
                SelectAirplane(airplanes[i]);
                break;
            }
        }
    }

    public void SelectAirplane(DefinitionAirplane airplane)
    {
        // Picking the already selected airplane again returns early, so its prefab is not
        // reloaded.
        if (this.selectedAirplaneName != string.Empty && airplane.name != string.Empty && this.selectedAirplaneName == airplane.name) { return; }

        if (this.selectedAirplaneName != string.Empty)
        {
            // Buttons are matched by lowercased, trimmed name, and First() throws if no button has
            // that name, so every selectable definition needs a matching button.
            airplaneButtons.Where(plane => plane.airplaneName.ToLower().Trim() == this.selectedAirplaneName.ToLower().Trim()).First().SetSelected(false);
        }

        airplaneButtons.Where(plane => plane.airplaneName.ToLower().Trim() == airplane.name.ToLower().Trim()).First().SetSelected(true);

        this.selectedAirplaneName = airplane.name;
        buttonPlay.SetSelectedAirplane(airplane);

        // Missions are reloaded only when a city is selected, from a resource named
        // "<airplane>_<city>_missions" in lowercase.
        if (cities != null && cities.GetSelectedCityName() != string.Empty)
        {
            string missionsXmlName = selectedAirplaneName.ToLower().Trim() + "_" + cities.GetSelectedCityName().ToLower().Trim() + "_missions";
            TextAsset xmlTextAsset = Resources.Load<TextAsset>(@"Menu/Data/Missions/" + missionsXmlName);
            cities.cityButtonObjects[cities.selectedCity].CreateMissionsContainer(xmlTextAsset);
        }

       // Everything after this point happens asynchronously over several frames.
       StartCoroutine(CreateAirplane(airplane.name.Trim()));
    }

    /// <summary>
    /// Returns the part between the first and second colon of the first line that contains the key
    /// anywhere as a substring, or an empty string if no line does. Keys containing "ExtraTexture"
    /// are allowed to be missing without a log.
    /// </summary>
    private String getConfigurationValue(TextAsset txt, string key) 
    {
        var lines = txt.text.Split('\n');

        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            if (line.IndexOf(key) >= 0)
            {
                return line.Split(':')[1].Trim();
            }
        }
        if (key.IndexOf("ExtraTexture") < 0)
        {
            Debug.Log("Parametro: " + key + " nao encontrado no arquivo " + txt.name);
        }
        return string.Empty;
    }
    
    IEnumerator CreateAirplane(string airplaneName)
    {
        // The panel is faded in and blocks raycasts, and the 0.35 s wait matches the fade. Without
        // the panel the load waits only one frame.
        if (GameObject.Find("LoadingAirplanePanel"))
        {
            GameObject.Find("LoadingAirplanePanel").GetComponent<Image>().CrossFadeAlpha(1, 0.35f, true);
            GameObject.Find("LoadingAirplanePanelAjax").GetComponent<RawImage>().CrossFadeAlpha(1, 0.25f, true);
            GameObject.Find("LoadingAirplanePanel").GetComponent<Image>().raycastTarget = true;
            yield return new WaitForSeconds(0.35f);
        }
        else { 
            yield return null; 
        }
        StartCoroutine(ShowAirplane(airplaneName));
    }

    private GameObject objMenu;
    /// <summary>
    /// Each FindObjectOfType returns a single object, so at most one object of each of these types
    /// is destroyed per call.
    /// </summary>
    IEnumerator ShowAirplane(string airplaneName)
    {

        //remove old aircraft
        if (FindObjectOfType<AircraftInfo>())
        {
            GameObject aircraftOld = FindObjectOfType<AircraftInfo>().gameObject;
            if (aircraftOld != null)
            {
                Destroy(aircraftOld);
            }
        }
        if (FindObjectOfType<CameraFlyBy>())
        {
            GameObject aircraftOld = FindObjectOfType<CameraFlyBy>().gameObject;
            if (aircraftOld != null)
            {
                Destroy(aircraftOld);
            }
        }

        if (FindObjectOfType<ATCManager>())
        {
            GameObject aircraftOld = FindObjectOfType<ATCManager>().gameObject;
            if (aircraftOld != null)
            {
                Destroy(aircraftOld);
            }
        }
        if (FindObjectOfType<JoystickManche>())
        {
            GameObject aircraftOld = FindObjectOfType<JoystickManche>().gameObject;
            if (aircraftOld != null)
            {
                Destroy(aircraftOld);
            }
        }


        //Configure loaded airplane
        ReflectionProbe probe = FindObjectOfType<ReflectionProbe>();
        // The prefab path is the trimmed airplane name under Resources/Prefabs.
        objMenu = (GameObject)Instantiate(Resources.Load("Prefabs/" + airplaneName, typeof(GameObject)));

        AircraftInfo info = objMenu.GetComponent<AircraftInfo>();
        float asize = info.aircraftSize;
        // Height is 3500 * (size / 60), clamped to 2000–3500: size 30 gives 1750, raised to 2000;
        // size 45 gives 2625; size 80 gives about 4667, capped at 3500.
        objMenu.transform.position = new Vector3(0, Mathf.Clamp(3500f * (asize / 60f), 2000f, 3500f), 0);
        objMenu.GetComponent<Rigidbody>().isKinematic = true;

        probe.transform.position = objMenu.transform.position;

        // With the scene cameras off and every rigidbody in the scene made kinematic, nothing is
        // simulated while the preview is shown.
        GameObject.Find("CAMERAS").SetActive(false);
        Rigidbody[] objs = (Rigidbody[])FindObjectsOfType(typeof(Rigidbody));
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].isKinematic = true;
        }
        // The wait lets at least one frame pass before the instantiated aircraft's components are
        // adjusted.
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(ProcessAirplane());
    }

    IEnumerator ProcessAirplane()
    {
        // objMenu still refers to the instantiated root here; further down it is replaced by the
        // pivot object.
        GearManager gear = objMenu.GetComponent<GearManager>();
        if (gear)
        {
            gear.CloseGearNow();
            gear.CancelInvoke();
        }
        //Disable shadows
        if (FindObjectOfType<ShadowManager>() != null)
        {
            FindObjectOfType<ShadowManager>().gameObject.SetActive(false);
        }
        if (FindObjectOfType<TGShadow>())
        {
            FindObjectOfType<TGShadow>().enabled = false;
        }

        //Disable cabine
        TGLightManager lightmgr = FindObjectOfType<TGLightManager>();
        if (lightmgr)
        {
            lightmgr.cabine.SetActive(false);
            lightmgr.cabineLow.SetActive(true);
            lightmgr.CancelInvoke();
        }

        //Disable lights
        LightBlinking[] lights = FindObjectsOfType<LightBlinking>();
        foreach (LightBlinking light in lights)
        {
            light.gameObject.SetActive(false);
            light.CancelInvoke();
        }

        TGEnginesManager engineManager = FindObjectOfType<TGEnginesManager>();
        if (engineManager)
        {
            AirplaneController airplaneController = engineManager.gameObject.GetComponent<AirplaneController>();
            TurbineManager[] turbines = FindObjectsOfType<TurbineManager>();
            foreach (TurbineManager turbine in turbines)
            {
                // Turbines and throttle are set to full, and their pending invokes are cancelled
                // so these values stay in place.
                turbine.percentPower = 1f;
                turbine.percentPowerNext = 1f;
                turbine.CancelInvoke();
            }
            airplaneController.throttle = 1f;
        }

        TGAircraftCreator creator = FindObjectOfType<TGAircraftCreator>();
        if (creator)
        {
            creator.materialAirplane.SetFloat("_Lights", 0f);
        }

        // The pivot is looked up by several fallback names and becomes the camera target. If none
        // is found, the camera is not retargeted and only a log line is written.
        objMenu = GameObject.Find("[PIVOT_CENTER_OF_GRAVITY]");
        if (objMenu == null)
        {
            objMenu = GameObject.Find("[PIVOT_CENTER_OF_GRAVITY]001");
        }
        if (objMenu == null)
        {
            objMenu = GameObject.Find("[PIVOT_CENTER_OF_GRAVITY]002");
        }
        if (objMenu == null)
        {
            objMenu = GameObject.Find("Cog");
        }

        Debug.Log("OBJMENUPITOV = " + objMenu);

        float size = 1;
        AircraftInfo info = FindObjectOfType<AircraftInfo>();
        size = info.aircraftSize;

        //if is taildragger
        TGPlaneControl planeControl = FindObjectOfType<TGPlaneControl>();
        if (planeControl.isTailWheel)
        {
            GameObject.Find("_model").transform.Rotate(new Vector3(-14, 0, 0));
        }

        //Adjust scale by aircraft type
        float div = 60;     
        // Cessna, Fighter and WW2 use a divisor of 70; Jato and any other type use 60.
        switch (info.aircraftType)
        {
            case AircraftBuilder.AircraftPadrao.Cessna:
                div = 70;
                break;
            case AircraftBuilder.AircraftPadrao.Fighter:
                div = 70;
                break;
            case AircraftBuilder.AircraftPadrao.Jato:
                div = 60;
                break;
            case AircraftBuilder.AircraftPadrao.WW2:
                div = 70;
                break;
        }
        CameraAnimationController animContrl = FindObjectOfType<CameraAnimationController>();
        

        if (animContrl != null)
        {
            if (objMenu != null)
            {
                animContrl.SetTarget(objMenu.transform, size);
            }
            else
            {
                Debug.Log("obj com problem");
            }
        }
        else
        {
            Debug.Log("CameraAnimationController");
        }
        // Scale is the divisor over the aircraft size: a Cessna of size 35 is scaled by 70 / 35 =
        // 2.
        info.transform.localScale = new Vector3(div / size, div / size, div / size);
        // Fades the loading panel out and stops it blocking input once the preview is ready.
        if (GameObject.Find("LoadingAirplanePanel"))
        {
            GameObject.Find("LoadingAirplanePanel").GetComponent<Image>().CrossFadeAlpha(0f, 0.35f, true);
            GameObject.Find("LoadingAirplanePanelAjax").GetComponent<RawImage>().CrossFadeAlpha(0f, 0.25f, true);
            GameObject.Find("LoadingAirplanePanel").GetComponent<Image>().raycastTarget = false;
        }
        yield return null;
    }

    public void Start()
    {
        
    }
}
