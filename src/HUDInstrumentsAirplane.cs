/*
 * Builds three instrument gauges on the HUD once an aircraft exists and slides them up into view.
 * Start polls findAircraft every 0.05 s. When a TGPlaneControl is found, findAircraft loads three
 * prefabs chosen by aircraft type and cockpit, parents them side by side under this RectTransform,
 * parks them 1500 units low and stops polling. Update then raises them each frame until they reach
 * y 0, and move and RemoveOnDelay show or hide all three together through the shared instrumentsUp
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDInstrumentsAirplane : MonoBehaviour {

    private RectTransform instrument0, instrument1, instrument2, myRect;
    private TGPlaneControl planeControl;
    /// <summary>
    /// Target local positions of the three gauges; Update changes only their y and writes them back
    /// each frame.
    /// </summary>
    private Vector3 desloc0, desloc1, desloc2;
    private bool instrumentsUp;
    /// <summary>
    /// findAircraft sets this to 1500, Update treats any nonzero value as "still sliding", and it
    /// is set to 0 on arrival.
    /// </summary>
    public float deslocY = 600;
    /// <summary>
    /// Units added to each gauge's y per frame; from 1500 below, arrival takes 300 frames.
    /// </summary>
    private float deslocYAux = 5f;

    // Use this for initialization
    void Start () {
        InvokeRepeating("findAircraft", 0.05f, 0.05f);
    }

    void findAircraft(){
        planeControl = FindObjectOfType<TGPlaneControl>();
        if (planeControl != null) {
            myRect = GetComponent<RectTransform>();

            AircraftInfo info = planeControl.GetComponent<AircraftInfo>();
            GameObject gObject0 = null, gObject1 = null, gObject2 = null;
            // WW2 aircraft share the same three gauges with any other aircraft whose cockpit is
            // neither Airbus nor Boeing.
            if (info.aircraftType == AircraftBuilder.AircraftPadrao.WW2) {
                gObject0 = Instantiate((GameObject)Resources.Load("AircraftCreator/CommonItens/CSA_SPEED"));
                gObject1 = Instantiate((GameObject)Resources.Load("AircraftCreator/CommonItens/CSA_ALTIMETER"));
                gObject2 = Instantiate((GameObject)Resources.Load("AircraftCreator/CommonItens/CSA_INC"));
            } else {
                if (info.cockpitType == JoystickCockpit.JOYSTICK_AIRBUS) {
                    gObject0 = Instantiate((GameObject)Resources.Load("AircraftCreator/CommonItens/LEARJET_ALT_SPEED"));
                    gObject1 = Instantiate((GameObject)Resources.Load("AircraftCreator/CommonItens/LEARJET_GPS_ENGINE"));
                    gObject2 = Instantiate((GameObject)Resources.Load("AircraftCreator/CommonItens/BOEING_COMPASS"));
                }else
                    if (info.cockpitType == JoystickCockpit.JOYSTICK_BOEING) {
                        gObject0 = Instantiate((GameObject)Resources.Load("AircraftCreator/CommonItens/BOEING_ALT_SPEED"));
                        gObject1 = Instantiate((GameObject)Resources.Load("AircraftCreator/CommonItens/BOEING_COMPASS"));
                        gObject2 = Instantiate((GameObject)Resources.Load("AircraftCreator/CommonItens/BOEING_ENGINE"));
                    }else{
                        gObject0 = Instantiate((GameObject)Resources.Load("AircraftCreator/CommonItens/CSA_SPEED"));
                        gObject1 = Instantiate((GameObject)Resources.Load("AircraftCreator/CommonItens/CSA_ALTIMETER"));
                        gObject2 = Instantiate((GameObject)Resources.Load("AircraftCreator/CommonItens/CSA_INC"));
                    }
            }

            instrument0 = gObject0.GetComponent<RectTransform>();
            instrument1 = gObject1.GetComponent<RectTransform>();
            instrument2 = gObject2.GetComponent<RectTransform>();

            // Centres the gauges on this rect and spaces them by 1.6 times the widest prefab.
            // Example: rect width 800 and widest gauge 200 give centre 400 and step 320, so the
            // gauges sit at x 80, 400 and 720.
            float wAux = myRect.rect.width;
            float desloc = wAux / 2;
            float wg0 = instrument0.rect.width;
            float wg1 = instrument1.rect.width;
            float wg2 = instrument2.rect.width;
            float wgMax = wg0 > wg1 ? wg0 : wg1;
            wgMax = wgMax > wg2 ? wgMax : wg2;
            wgMax *= 1.6f;

            instrument0.transform.SetParent(gameObject.transform);
            instrument1.transform.SetParent(gameObject.transform);
            instrument2.transform.SetParent(gameObject.transform);
            float scaleInstruments = 1.5f;
            instrument0.localScale = new Vector3(scaleInstruments, scaleInstruments, scaleInstruments);
            instrument1.localScale = new Vector3(scaleInstruments, scaleInstruments, scaleInstruments);
            instrument2.localScale = new Vector3(scaleInstruments, scaleInstruments, scaleInstruments);

            float yAux = 0;
            // A bottom pivot puts all three gauges on one baseline whatever their heights.
            instrument0.pivot = new Vector2(instrument0.pivot.x, 0f);
            instrument1.pivot = new Vector2(instrument1.pivot.x, 0f);
            instrument2.pivot = new Vector2(instrument2.pivot.x, 0f);
            desloc0 = new Vector3(desloc - wgMax, yAux, 0);
            desloc1 = new Vector3(desloc, yAux, 0);
            // The third gauge keeps its own local z, while the other two get z 0.
            desloc2 = new Vector3(desloc + wgMax, yAux, instrument2.localPosition.z);

            deslocY = 1500;
            desloc0.y -= deslocY;
            desloc1.y -= deslocY;
            desloc2.y -= deslocY;
            instrument0.localPosition = desloc0;
            instrument1.localPosition = desloc1;
            instrument2.localPosition = desloc2;
            CancelInvoke("findAircraft");
        }
    }

    // Update is called once per frame
    void Update () {
        // Runs only after findAircraft built the gauges, and stops once the slide ends. Only
        // desloc0 is tested for arrival because all three move by the same amount.
        if (deslocY != 0 && instrument0 != null) {
            desloc0.y += deslocYAux;
            desloc1.y += deslocYAux;
            desloc2.y += deslocYAux;
            if (desloc0.y >= 0) {
                desloc0.y = 0;
                desloc1.y = 0;
                desloc2.y = 0;
                deslocY = 0;
            }
            instrument0.localPosition = desloc0;
            instrument1.localPosition = desloc1;
            instrument2.localPosition = desloc2;
        }
    }

    /// <summary>
    /// Delayed second try for move: applies the stored instrumentsUp flag if the gauges exist by
    /// then, otherwise does nothing.
    /// </summary>
    public void RemoveOnDelay(){
        if (instrument0 == null)
            return;
        instrument0.gameObject.SetActive(!instrumentsUp);
        instrument1.gameObject.SetActive(!instrumentsUp);
        instrument2.gameObject.SetActive(!instrumentsUp);
    }

    /// <summary>
    /// up true hides the gauges and up false shows them. With the passenger or cockpit camera
    /// active, nothing changes. Before the gauges exist, the flag is stored and applied 0.2 s
    /// later.
    /// </summary>
    public void move(bool up){
        if (GameCamera.isCameraPassanger)
            return;
        if (GameCamera.isCameraCockpit)
            return;

        instrumentsUp = up;
        if (instrument0 == null) {
            Invoke("RemoveOnDelay", 0.2f);
            return;
        }
        instrument0.gameObject.SetActive(!instrumentsUp);
        instrument1.gameObject.SetActive(!instrumentsUp);
        instrument2.gameObject.SetActive(!instrumentsUp);
    }

}
