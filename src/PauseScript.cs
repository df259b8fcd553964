/*
 * Runs the pause screen: a zoomable minimap with the plane, the finish point and a line between
 * them, a leave prompt, and a panel to pick tilt or stick control. Awake ties the map to the
 * city's terrain size. Each time the object is enabled it stores the time scale, redraws the map
 * and pauses through TGMediation; ResumeGame undoes this and hides the screen. The control choice
 * is saved under the PlayerPrefs key "Control" and pushed to JoystickManche's static flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScript : MonoBehaviour
{

	public Image 		joysticktext;
	public Image 		accelerometertext;
	public GameObject 	glowjoy;
	public GameObject 	glowphone;
	public GameObject 	manche;
	public GameObject 	leavepanel;
	public GameObject 	controlChangePanel;
	public RectTransform map;
	public Image 		minusbtn;
	public Image 		plusbtn;
	/// <summary>
	/// Zoom level, kept between 0 (normal) and 1 (map three times larger) by PlusMap and MinusMap.
	/// </summary>
	public int 			ampliCount;
	private bool 		controlEnabled;
	private Vector2 	startsize;
    public Joystick     joystick;
    public GameObject   mapwaypoint;
    public GameObject   maphelicopter;
    public RectTransform lineAtoB;
    AircraftInfo aircraft;
    TGGameManager tgGameManager;

    public GameObject MinimapImage;
    float TimeScaleSave;
    private float minimapScale = 1;
    private float minimapSize = 6250;
    float terrainSize;

    TerrainScript terrainScript;
    Vector3 finishPoint;
    FinishMissionCollider finishMissionCollider;

    RectTransform mapHelicopterRectTransform;
    RectTransform mapWaypointRectTransform;


    void Awake () {
		aircraft = FindObjectOfType<AircraftInfo>();

        tgGameManager = FindObjectOfType<TGGameManager>();
        terrainScript = FindObjectOfType<TerrainScript>();
        terrainSize = Mathf.Abs(TGGameManager.currentCityDefinition.topMeters - TGGameManager.currentCityDefinition.bottomMeters);
        MinimapImage.GetComponent<RawImage>().texture = tgGameManager.minimapTexture;
        map.sizeDelta = new Vector2(minimapSize, minimapSize);
        // minimapScale is terrain meters per map unit: a 12500 m terrain on the 6250-unit map
        // gives 2.
        minimapScale = terrainSize / minimapSize;
		startsize = map.sizeDelta;
        ampliCount = 0;
	}


    private void Atualizarscalemap() {

        // Zoomed in, the map is three times larger, so each unit covers a third as many meters.
        if (ampliCount == 0)
            minimapScale = terrainSize / minimapSize;
        else
            minimapScale = terrainSize / (minimapSize * 3);

        finishMissionCollider = FindObjectOfType<FinishMissionCollider>();
        // The terrain moves under the plane, so the plane's map spot is the terrain offset turned
        // negative, and the finish point takes that offset away.
        finishPoint = finishMissionCollider.transform.position - terrainScript.transform.position;

        mapHelicopterRectTransform = maphelicopter.GetComponent<RectTransform>();
        // Example: terrain at x = -500 with scale 2 puts the marker at x = 250.
        mapHelicopterRectTransform.anchoredPosition = new Vector2
            (-terrainScript.transform.position.x / minimapScale,-terrainScript.transform.position.z / minimapScale);

        maphelicopter.transform.rotation = Quaternion.Euler(0, 0, -aircraft.gameObject.transform.eulerAngles.y);

        Vector3 wayPointInMinimap = finishPoint / minimapScale;
        mapWaypointRectTransform = mapwaypoint.GetComponent<RectTransform>();
        mapWaypointRectTransform.anchoredPosition = new Vector2(wayPointInMinimap.x, wayPointInMinimap.z);
        // Centering runs before the line is placed, and the line takes the marker's world position
        // as it stands after that.
        CenterScrollOnAirplane();

        Vector2 diference = (mapWaypointRectTransform.anchoredPosition - mapHelicopterRectTransform.anchoredPosition);
        // The line runs from marker to waypoint: its length is their distance in map units, it is
        // anchored at its left end, and it is turned by the atan2 angle in degrees, so a waypoint
        // straight above gives 90.
        lineAtoB.sizeDelta = new Vector2(diference.magnitude, 35);
        lineAtoB.pivot = new Vector2(0, 0.5f);
        lineAtoB.position = maphelicopter.transform.position;
        var angle = Mathf.Atan2(
                    diference.y,
                    diference.x)
                    * 180 / Mathf.PI;
        lineAtoB.localRotation = Quaternion.Euler(0, 0, angle);

    }

    public void CenterScrollOnAirplane() {
        // Shifting the map by the negative of the marker position brings the marker to the anchor
        // point of the map's parent.
        MinimapImage.GetComponent<RectTransform>().anchoredPosition = maphelicopter.GetComponent<RectTransform>().anchoredPosition * -1;
    }


    public void PlusMap() {

        // There is only one zoom step; at the limit the button just stays dimmed, and the map is
        // redrawn either way.
        if (ampliCount < 1)
        {
            ampliCount += 1;
            minusbtn.color = new Color(1, 1, 1, 1);
            map.sizeDelta = startsize * 3;
            plusbtn.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        }
        else {
            plusbtn.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        }
        this.Atualizarscalemap();
	}


	public void MinusMap(){

		if (ampliCount > 0)
		{
			ampliCount -=1;
			plusbtn.color = new Color(1, 1, 1, 1);
			minusbtn.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			map.sizeDelta = startsize;
		}
		else{
			minusbtn.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
        this.Atualizarscalemap();
	}


	void OnEnable () {

        // Read before TGMediation.PauseGame runs, so ResumeGame can restore the value from before
        // the pause.
        TimeScaleSave = Time.timeScale;

		if (ampliCount == 0) {
			minusbtn.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
        Atualizarscalemap();
        TGMediation.PauseGame();
	}

	public void BackToMenu(){

        TGMediation.HideBanner();
		leavepanel.SetActive(true);
		controlChangePanel.SetActive(false);
	}
		

	public void Yestomenu(){
        TGMediation.ResumeGame();
        tgGameManager.FinishMission(false);
        TGMediation.HideBanner();
    }

    public void Notomenu() {
        leavepanel.SetActive(false);
    }

	public void ResumeGame() {

        TGMediation.ShowBanner();
        TGMediation.ResumeGame();
		gameObject.SetActive (false);
		leavepanel.SetActive(false);
		controlChangePanel.SetActive(false);
        Time.timeScale = TimeScaleSave;
    }



	public void ControlsActivatePanel(){

		// Each call opens or closes the panel, then reapplies the stored choice and calibrates
		// again.
		if(!controlEnabled){
			controlChangePanel.SetActive(true);
			controlEnabled = true;
		}
		else if(controlEnabled){
			controlChangePanel.SetActive(false);
			controlEnabled = false;
		}

		// A missing key reads as 0, so tilt control is the default.
		if(PlayerPrefs.GetInt("Control") == 0){
			AcceleromterEnabled();
		}
		else{
			JoystickEnabled();
		}

        CalibrationManager.Calibrate();
	}

	public void AcceleromterEnabled(){

		PlayerPrefs.SetInt("Control",0);
		// JoystickManche reads this flag on its next physics step; the chosen option's image turns
		// white with a black outline.
		JoystickManche.usingAccelerometer = true;
		manche.SetActive(false);
		joysticktext.GetComponent<Outline>().effectColor = new Color(1, 1, 1, 1); 
		joysticktext.GetComponent<Image>().color = new Color(0, 0, 0, 1);
		accelerometertext.GetComponent<Outline>().effectColor = new Color(0, 0, 0, 1); 
		accelerometertext.GetComponent<Image>().color = new Color(1, 1, 1, 1);
		glowjoy.SetActive(false);
		glowphone.SetActive(true);
	}
	public void JoystickEnabled(){

		// Mirror of AcceleromterEnabled: stores 1, shows the on-screen stick and highlights the
		// joystick option.
		PlayerPrefs.SetInt("Control",1);
		manche.SetActive(true);
		JoystickManche.usingAccelerometer = false;
		joysticktext.GetComponent<Outline>().effectColor = new Color(0, 0, 0, 1); 
        joysticktext.GetComponent<Image>().color = new Color(1, 1, 1, 1);
		accelerometertext.GetComponent<Outline>().effectColor = new Color(1, 1, 1, 1); 
		accelerometertext.GetComponent<Image>().color = new Color(0, 0, 0, 1);
		glowjoy.SetActive(true);
		glowphone.SetActive(false);
	}

}
