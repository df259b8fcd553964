/*
 * Finds the aircraft's blinking lights, sorts them by name into nav, landing, strobe and
 * transponder groups, and switches each group from UI toggles. init creates the lists and polls
 * findAircraft every 0.2 s. Once an aircraft appears, findAircraft fills the lists, copies the
 * toggles into stateLights and applies them, then rechecks day and night every 3 s. Landing and
 * passenger states also go to the aircraft's TGLightManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HUDLights : HUDScript{

    /// <summary>
    /// Indices into stateLights; clicked uses ids one higher than these.
    /// </summary>
    public const int LIGHT_NAVLIGHT = 0, LIGHT_LANDING = 1, LIGHT_STROBE = 2, LIGHT_TRANSPONDER = 3, LIGHT_PASSANGER = 4;

    private TGPlaneControl aircraft;
    private ArrayList lstNavLights, lstLanding, lstStrobe, lstTransponder;
    public Toggle toggleNav, toggleLanding, toggleStroble, toggleTransponder, toggleNoSmoke, togglePassanger;
    private TOD_Sky skydome;  
    private TGLightManager lightManager;
    /// <summary>
    /// One on/off flag per light group, indexed by the LIGHT_ constants; all start true until the
    /// toggles are read.
    /// </summary>
    private bool[] stateLights = new bool[5];
    private bool isDay;

    public override void init() {
        // alreadyInited returns true on every call after the first, so the lists are created only
        // once.
        if (alreadyInited())
            return;

        lstNavLights = new ArrayList();
        lstLanding = new ArrayList();
        lstStrobe = new ArrayList();
        lstTransponder = new ArrayList();

        for (int i = 0; i < stateLights.Length; i++) {
            stateLights[i] = true;
            }

        InvokeRepeating("findAircraft", 0.2f, 0.2f);
    }

    void findAircraft(){
        aircraft = FindObjectOfType<TGPlaneControl>();
        if (aircraft != null) {
            LightBlinking[] lstLights = aircraft.GetComponentsInChildren<LightBlinking>();
            // The marker names are matched without their square brackets, as plain substrings of
            // each light object's name.
            string strLightRed = removeChavesFromName(BuilderVARIABLES.LIGHT_RED);
            string strLightGreen = removeChavesFromName(BuilderVARIABLES.LIGHT_GREEN);
            string strLightTransponder = removeChavesFromName(BuilderVARIABLES.LIGHT_TRANSPONDER);
            string strLightFarol = removeChavesFromName(BuilderVARIABLES.LIGHT_FAROL);
            string strLightBlink = removeChavesFromName(BuilderVARIABLES.LIGHT_BLINK);
            string strLightWhite = removeChavesFromName(BuilderVARIABLES.LIGHT_WHITE);

            for (int i = 0; i < lstLights.Length; i++) {
                GameObject lightEach = lstLights[i].gameObject;
                // Groups don't exclude each other: a name holding several markers goes into every
                // matching list.
                if (lightEach.name.IndexOf(strLightRed) >= 0 || lightEach.name.IndexOf(strLightGreen) >= 0){
                    lstNavLights.Add(lightEach);
                }
                if (lightEach.name.IndexOf(strLightTransponder) >= 0){
                    lstTransponder.Add(lightEach);
                }
                if (lightEach.name.IndexOf(strLightFarol) >= 0 || lightEach.name.IndexOf(strLightWhite) >= 0){
                    lstLanding.Add(lightEach);
                }
                if (lightEach.name.IndexOf(strLightBlink) >= 0){
                    lstStrobe.Add(lightEach);
                }
            }

            skydome = FindObjectOfType<TOD_Sky>();
            lightManager = aircraft.GetComponent<TGLightManager>();
            // With no sky component, isDay is false, so the passenger toggle starts on.
            isDay = skydome != null && skydome.IsDay;
            if (isDay)
                togglePassanger.isOn = false;
            else
                togglePassanger.isOn = true;

            stateLights[LIGHT_NAVLIGHT] = toggleNav.isOn;
            stateLights[LIGHT_LANDING] = toggleLanding.isOn;
            stateLights[LIGHT_STROBE] = toggleStroble.isOn;
            stateLights[LIGHT_TRANSPONDER] = toggleTransponder.isOn;
            stateLights[LIGHT_PASSANGER] = togglePassanger.isOn;
            
            turnLights(stateLights[LIGHT_NAVLIGHT], lstNavLights);
            turnLights(stateLights[LIGHT_LANDING], lstLanding);
            turnLights(stateLights[LIGHT_STROBE], lstStrobe);
            turnLights(stateLights[LIGHT_TRANSPONDER], lstTransponder);

            updatePassangerLight();
            updateLandingLight();

            CancelInvoke("findAircraft");
            InvokeRepeating("updateDayNightLights", 0.1f, 3);
        }
    }

    private void updateDayNightLights() {
        if (skydome != null){
            // The passenger toggle changes only when day turns to night or back, so a manual
            // setting holds until the next change.
            if (isDay != skydome.IsDay) {
                isDay = skydome.IsDay;
                if (isDay)
                    togglePassanger.isOn = false;
                else
                    togglePassanger.isOn = true;
            }
            // Sends the stored landing and passenger states to the light manager on every check.
            updatePassangerLight();
            updateLandingLight();
        }
    }

    private string removeChavesFromName(string txt){
        txt = txt.Replace("[", string.Empty);
        txt = txt.Replace("]", string.Empty);
        return txt;
    }

    private void turnLights(bool on, ArrayList lst){
        if (lst == null)
            return;
        for (int i = 0; i < lst.Count; i++) {
            GameObject gObject = (GameObject)lst[i];
            gObject.SetActive(on);
        }
    }

    /// <summary>
    /// Takes the id as text: 1 to 4 toggle nav, landing, strobe and transponder; 5 plays the seat
    /// belt sound; 6 toggles passenger lights; other numbers do nothing. int.Parse throws on
    /// non-numeric text.
    /// </summary>
    public void clicked(string light){
        int id = int.Parse(light);
        switch(id) {
        case 1:
                // Sets the group to the opposite of its stored state, then flips the flag, so
                // lights and flag stay in step.
                turnLights(!stateLights[LIGHT_NAVLIGHT], lstNavLights);
                stateLights[LIGHT_NAVLIGHT] = !stateLights[LIGHT_NAVLIGHT];
            break;
        case 2:
            turnLights(!stateLights[LIGHT_LANDING], lstLanding);
            stateLights[LIGHT_LANDING] = !stateLights[LIGHT_LANDING];
            updateLandingLight();
            break;
        case 3:
            turnLights(!stateLights[LIGHT_STROBE], lstStrobe);
            stateLights[LIGHT_STROBE] = !stateLights[LIGHT_STROBE];
            break;
        case 4:
            turnLights(!stateLights[LIGHT_TRANSPONDER], lstTransponder);
            stateLights[LIGHT_TRANSPONDER] = !stateLights[LIGHT_TRANSPONDER];
            break;
        case 5:
            aircraft.GetComponent<TGPlaneSoundControl>().SeatBelt.Play();
            break;
        case 6:
            // Passenger lights have no list here; only the flag flips and goes to the light
            // manager.
            stateLights[LIGHT_PASSANGER] = !stateLights[LIGHT_PASSANGER];
            updatePassangerLight();
            break;
        }
    }

    private void updateLandingLight() {
        if (lightManager != null){
            lightManager.turnLandingLights(stateLights[LIGHT_LANDING]);
        }
    }
    private void updatePassangerLight(){
        if (lightManager != null){
            lightManager.turnPassangerLights(stateLights[LIGHT_PASSANGER]);
        }
    }

    /// <summary>
    /// Sets the flag and the toggle only; the light manager gets the value on the next
    /// updatePassangerLight call.
    /// </summary>
    public void activatePassangerLight(bool state) {
        stateLights[LIGHT_PASSANGER] = state;
        togglePassanger.isOn = state;
    }

    public void activateLandingLight(bool state) {
        stateLights[LIGHT_LANDING] = state;
        toggleLanding.isOn = state;
    }
}
