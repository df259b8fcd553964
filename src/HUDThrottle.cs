/*
 * Drives the aircraft throttle from a UI slider and draws matching engine lever art. Start polls
 * findAircraft every 0.2 s. Once an aircraft is found, findAircraft sets the slider range, picks
 * the 1, 2 or 4 lever sprites and bars by turbine count, and starts updateThrottle every 0.1 s.
 * updateThrottle scales the lever and bars from the slider, sets reverse thrust, and sends the
 * throttle, scaled by the share of running engines, to the AirplaneController. A first-run
 * tutorial shows a moving phantom hint until the slider passes 0.1, then a gyro hint until a
 * control input goes beyond 0.2.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDThrottle : MonoBehaviour{

    public AirplaneController airplaneController;
    public Sprite throttle1, throttle2, throttle4;
    public Sprite lever1, lever2, lever4;
    public Image[] barLever1, barLever2, barLever4;
    public Image lever;
    public Image throttleBkg;
    public Slider slider;
    private TGPlaneControl aircraft;
    private TurbineManager[] turbines;
    /// <summary>
    /// Starting local positions of the visible lever bars. Its length (0, 1, 2 or 4) tells
    /// updateThrottle how many bars to move, and it stays null until an aircraft is found.
    /// </summary>
    private Vector3[] leversFirstPosition;
    private Vector3 desloc;
    /// <summary>
    /// Horizontal offset of each bar at zero throttle.
    /// </summary>
    private float[] valores;
    public HUDEngine engineHud;
    private ReverseManager reverseManager;
    private AircraftInfo info;
    [HideInInspector]
    public bool isAutoPilot;
    [HideInInspector]
    public float throttlePosition;
    public GameObject phantomTuto;
    public GameObject gyroTuto;
    private RectTransform gyroTutoRectTransform;
    public Sprite GyroImagePC;
    [HideInInspector]
    public GameObject newPhantom;
    /// <summary>
    /// True once the phantom tutorial has ended or was never shown.
    /// </summary>
    private bool onetime = false;
    private RectTransform newPhantomRect;
    private bool stateanim = false;

    void Start () {
        InvokeRepeating("findAircraft", 0.2f, 0.2f);

        // The PlayerPrefs counter records how often the tutorial was shown, so the hints appear on
        // at most five starts.
        if (PlayerPrefs.GetInt("Tutorial") < 5) {
            Tutorial();

            // Cambia a imagem do tutorial para teclado
            if (PublishSettingsController.publishingPlatform == null) return;
            if (PublishSettingsController.publishingPlatform.platformFamily == PublishingPlatform.PlatformFamily.Windows10 || PublishSettingsController.publishingPlatform.platformFamily == PublishingPlatform.PlatformFamily.AppleMacOSX) {
                gyroTuto.GetComponent<Image>().sprite = GyroImagePC;
                gyroTuto.GetComponent<Image>().SetNativeSize();
            }
            // Reached only when a publishing platform is set; animates the phantom every 0.05 s.
            InvokeRepeating("Tutorial1Position", 0.5f, 0.05f);

        } else {
            onetime = true;
        }
    }

    private void Tutorial(){
        int tutorial = PlayerPrefs.GetInt("Tutorial");
        tutorial++;
        PlayerPrefs.SetInt("Tutorial", tutorial);
        
        // The copy is parented to the original phantom at local zero with 70% opacity;
        // updateThrottle destroys it when this tutorial step ends.
        newPhantom = Instantiate(phantomTuto, phantomTuto.transform.position, Quaternion.identity);
        newPhantom.transform.SetParent(phantomTuto.transform, true);
        newPhantom.transform.localScale = new Vector3(1f, 1f, 1f);
        newPhantom.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.7f);
        newPhantomRect = newPhantom.GetComponent<RectTransform>();
        newPhantomRect.localPosition = Vector3.zero;
    }

    private void Tutorial1Position() {
        // Moves the phantom up by 1% of the background height per tick and restarts once past 85%.
        // Example: height 200 gives steps of 2 and a reset after y passes 170, about 86 ticks or
        // 4.3 s.
        float barValue = throttleBkg.rectTransform.sizeDelta.y / 100;
        newPhantomRect.localPosition = new Vector3(newPhantomRect.localPosition.x, newPhantomRect.localPosition.y + barValue, newPhantomRect.localPosition.z);
        if (newPhantomRect.localPosition.y > (throttleBkg.rectTransform.sizeDelta.y *.85f))
            newPhantomRect.localPosition = Vector3.zero;
    }

    private void Tuto2() {
        // Any of the three inputs beyond ±0.2 counts as the player having tried the controls; this
        // runs every 2 s.
        if (airplaneController.inputAileron > 0.2f || airplaneController.inputElevator > 0.2f || airplaneController.inputRudder > 0.2f || airplaneController.inputAileron < -0.2f || airplaneController.inputElevator < -0.2f || airplaneController.inputRudder < -0.2f) {
            gyroTuto.SetActive(false);
            CancelInvoke("Tuto2");
            CancelInvoke("Tuto2Rotation");
        }
    }
    private void Tuto2Rotation() {        
        // Maps the 0–360 angle to -180–180 so the ±20 limits work on both sides. The hint turns 1
        // degree per tick and reverses direction past either limit.
        float rotZ = gyroTutoRectTransform.localEulerAngles.z > 180 ? gyroTutoRectTransform.localEulerAngles.z - 360 : gyroTutoRectTransform.localEulerAngles.z;
        stateanim = (stateanim && rotZ > 20) ? false : (!stateanim && rotZ < -20) ? true : stateanim;
        if (stateanim)
            gyroTutoRectTransform.Rotate(0, 0, 1);
        else
            gyroTutoRectTransform.Rotate(0, 0, -1);
    }

    void findAircraft() {
        aircraft = FindObjectOfType<TGPlaneControl>();
        if(aircraft != null){
                turbines = aircraft.GetComponentsInChildren<TurbineManager>();
                airplaneController = aircraft.GetComponent<AirplaneController>();
                reverseManager = aircraft.GetComponent<ReverseManager>();
                info = aircraft.GetComponent<AircraftInfo>();

                // NORMAL and WW2 aircraft get no reverse range; others can pull the slider down to
                // -0.2.
                if (info.aircraftType == AircraftBuilder.AircraftPadrao.NORMAL || info.aircraftType == AircraftBuilder.AircraftPadrao.WW2) {
                    slider.minValue = 0;
                }
                else {
                    slider.minValue = -0.2f;
                }
            
                
                // Only 1, 2 or 4 turbines get lever bars. Any other count gets none, and the slider
                // still drives the throttle.
                int turbineCount = turbines.Length;
                leversFirstPosition = new Vector3[0];

                // Each branch disables the bar sets of the other counts and stores the starting
                // positions of its own bars.
                if (turbineCount == 4) {
                    barLever1[0].enabled = false;
                    barLever2[0].enabled = false;
                    barLever2[1].enabled = false;
                    leversFirstPosition = new Vector3[4];
                    for (int i = 0; i < leversFirstPosition.Length; i++) {
                        leversFirstPosition[i] = barLever4[i].rectTransform.localPosition;
                    }
                    throttleBkg.sprite = throttle4;
                    lever.sprite = lever4;
                }
                if (turbineCount == 2) {
                    barLever1[0].enabled = false;
                    barLever4[0].enabled = false;
                    barLever4[1].enabled = false;
                    barLever4[2].enabled = false;
                    barLever4[3].enabled = false;
                    leversFirstPosition = new Vector3[2];
                    for (int i = 0; i < leversFirstPosition.Length; i++) {
                        leversFirstPosition[i] = barLever2[i].rectTransform.localPosition;
                    }
                    throttleBkg.sprite = throttle2;
                    lever.sprite = lever2;
                }
                if (turbineCount == 1) {
                    barLever2[0].enabled = false;
                    barLever2[1].enabled = false;
                    barLever4[0].enabled = false;
                    barLever4[1].enabled = false;
                    barLever4[2].enabled = false;
                    barLever4[3].enabled = false;
                    leversFirstPosition = new Vector3[1];
                    for (int i = 0; i < leversFirstPosition.Length; i++) {
                        leversFirstPosition[i] = barLever1[i].rectTransform.localPosition;
                    }
                    throttleBkg.sprite = throttle1;
                    lever.sprite = lever1;
                }
            throttleBkg.SetNativeSize();
            throttleBkg.GetComponent<RectTransform>().localScale = new Vector3(2f, 2f, 2f);
            lever.SetNativeSize();
                // The offsets spread the bars apart as the throttle is lowered; a single bar
                // doesn't shift.
                if (leversFirstPosition.Length == 4) {
                    valores = new float[] { -20, -10, 10, 20};
                }
                if (leversFirstPosition.Length == 2) {
                    valores = new float[] { -20, 10 };
                }
                if (leversFirstPosition.Length == 1) {
                    valores = new float[] { 0 };
                }
                InvokeRepeating("updateThrottle", 0.1f, 0.1f);

                CancelInvoke("findAircraft");
            }
    }

    void updateThrottle() {
        // Null until findAircraft has run, so ResetThrottle or SetThrottle called before that only
        // move the slider.
        if (leversFirstPosition == null)
            return;

            desloc = lever.rectTransform.localScale;
            // The lever shrinks as throttle rises: value 1 gives scale 0.7, 0 gives 1, and -0.2
            // gives 1.06.
            desloc.x = 1 - (slider.value * 0.3f);
            desloc.y = 1 - (slider.value * 0.3f);
            lever.rectTransform.localScale = desloc;

            for (int i = 0; i < leversFirstPosition.Length; i++) {
                desloc = barLever4[i].rectTransform.anchoredPosition;
                // Bars sit at their start x at full throttle and at the full offset at zero.
                // Example with two engines at 0.5: the offsets are -10 and 5. The y of
                // barLever4[i] is reused for the 2- and 1-bar sets.
                desloc.x = leversFirstPosition[i].x + (valores[i] * (1 - slider.value));
                barLever4[i].rectTransform.anchoredPosition = desloc;
            if (leversFirstPosition.Length == 2) {
                barLever2[i].rectTransform.anchoredPosition = desloc;
            }
            if (leversFirstPosition.Length == 1) {
                barLever1[i].rectTransform.anchoredPosition = desloc;
            }

            desloc = barLever4[i].rectTransform.localScale;
                desloc.x = 1 - (slider.value * 0.3f);
                // Bar height follows the slider value directly.
                desloc.y = slider.value;
                barLever4[i].rectTransform.localScale = desloc;
                if (leversFirstPosition.Length == 2) {
                    barLever2[i].rectTransform.localScale = desloc;
                }
                if (leversFirstPosition.Length == 1) {
                    barLever1[i].rectTransform.localScale = desloc;
                }
            }
        
        int turbinesOn = 0;
        for (int i = 0; i < engineHud.turbines.Length; i++) {
            turbinesOn = engineHud.engineOn[i] ? turbinesOn + 1 : turbinesOn;
        }

        // Share of engines running, counted from the engine HUD. Example: 4 engines with 3 on give
        // 0.75, so slider 0.8 sends throttle 0.6. With none on, the factor is 0.
        float divisao = 1f / engineHud.turbines.Length;
        float turbinesAux = turbinesOn == 0 ? 0 : divisao * turbinesOn;

        // Reverse turns on at -0.1 or below and off above 0; between those values the last state
        // holds.
        if (slider.value <= -0.1f) {
            reverseManager.setReverseStatus(true);
        }else if (slider.value > 0) {
            reverseManager.setReverseStatus(false);
        }

        if (!isAutoPilot) {
            throttlePosition = slider.value;
        } else {
            slider.value = 0.5f;
        }
        airplaneController.throttle = throttlePosition * turbinesAux;

        // The first time throttle passes 0.1 during the tutorial, the phantom is removed. If the
        // Control preference is 0, the gyro hint and its checks start.
        if (slider.value > 0.1f && !onetime) {
            CancelInvoke("Tutorial1");
            CancelInvoke("Tutorial1Position");

            onetime = true;
            Destroy(newPhantom);

            if (0 == PlayerPrefs.GetInt("Control")) {
                gyroTuto.SetActive(true);
                gyroTutoRectTransform = gyroTuto.GetComponent<RectTransform>();
                InvokeRepeating("Tuto2", 0.5f, 2f);
                InvokeRepeating("Tuto2Rotation", 0.5f, 0.05f);
            }
        }
    }
    
    public void changing(int status) {
        // status == 0 ? Neutral : status > 0 ? Added Engine Power : Removed Engin Power
        bool added = status >= 0;

        // Lowering power while in the reverse range snaps the slider to 0 and turns reverse off;
        // other calls change nothing.
        if (!added && slider.value < 0) {
            slider.value = 0f;
            reverseManager.setReverseStatus(false);
        }
    }

	public void ResetThrottle () {
        slider.value = 0;
        // Applies the change now instead of waiting for the next 0.1 s tick.
        updateThrottle();
    }
    public void SetThrottle(float value) {
        slider.value = value;
        updateThrottle();
    }
    public float GetThrottle() {
        return slider.value;
    }

}
