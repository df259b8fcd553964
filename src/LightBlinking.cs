/*
 * Drives one aircraft light sprite. Start picks the colour and blink mode from the GameObject's
 * name, then StartLight begins a turnOn/turnOff cycle scheduled with Invoke. Always-on lights face
 * the game camera, which findGameCamera polls for every 0.2 s. Strobe or floor-projecting lights
 * also show a faint floor glow: checkUpdateLightFloor toggles it by altitude, and Update sizes it
 * and places it at ShadowManager.altitudeShadow.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightBlinking : MonoBehaviour
{
  float startDelay; 
  public enum LightBlinkingType
	{
    Blinking,
    AlwaysOn,
    AlwaysOff
	}
  public LightBlinkingType blinkingType;

  private GameObject gameCam ;
  public RectTransform quadLight;
  private Image quadLightMesh;
  public RectTransform floorLight;
  private Image floorLightMesh;

	public bool isBigFlare;
	public float aircraftSize;

	public bool isFarol;
  public bool isStrobe = false;
  public bool projectOnFloor;
  private bool updateLightOnFloor;

  Image myRender;
  Vector3 desloc;
  
  private float timeOn = 0.05f;
	private float timeOff = 1.2f;
  Color lightColor = Color.white;

  float maxLightAltitude = 15f;

  // Use this for initialization
  void Start ()
  {
    // These values override the field initialisers and any inspector value. Every light is always
    // on unless its name marks it as a transponder or blink light.
    timeOn = 0.1f;
    timeOff = 1.2f;
    blinkingType = LightBlinkingType.AlwaysOn;

    // Each BuilderVARIABLES name is compared with its square brackets removed.
    if (gameObject.name == removeChavesFromName(BuilderVARIABLES.LIGHT_TRANSPONDER))
		{
      // A random first delay between 0.1 and 0.9 s keeps several transponders from flashing in
      // step.
      startDelay = Random.Range(0.1f, 0.9f);
      lightColor = Color.red;
      blinkingType = LightBlinkingType.Blinking;
		}
		else
			if(gameObject.name == removeChavesFromName(BuilderVARIABLES.LIGHT_GREEN))
			{
        lightColor = Color.green;
			}
		else
			if (gameObject.name == removeChavesFromName(BuilderVARIABLES.LIGHT_RED))
      {
        lightColor = Color.red;
      }
		else
			if (gameObject.name == removeChavesFromName(BuilderVARIABLES.LIGHT_WHITE))
      {
        lightColor = Color.white; 
      }
    else
      if (gameObject.name == removeChavesFromName(BuilderVARIABLES.LIGHT_FAROL))
      {
        lightColor = Color.white; 
      }
    else 
			if(gameObject.name == removeChavesFromName(BuilderVARIABLES.LIGHT_BLINK))
			{
		       lightColor = Color.white; 
               // Strobes start after a fixed 0.1 s, while other blink lights get a random offset.
               startDelay = isStrobe ? 0.1f : Random.Range(0.1f, 0.9f);
               blinkingType = LightBlinkingType.Blinking;
		    }

    // Without floor projection, the floor object's mesh renderer and filter are destroyed.
    if(projectOnFloor == false)
    {
      MeshRenderer floor = floorLight.GetComponent<MeshRenderer>();
      MeshFilter filter = floorLight.GetComponent<MeshFilter>();
      Destroy(floor);
      Destroy(filter);
    }

    quadLightMesh = quadLight.GetComponent<Image>();
    // floorLightMesh stays null unless the light is a strobe or projects on the floor. The null
    // checks in turnOn and turnOff depend on this.
    if(isStrobe || projectOnFloor)
      floorLightMesh = floorLight.GetComponent<Image>();

    
    InvokeRepeating("findGameCamera", 0.2f, .2f);

    quadLightMesh.color = lightColor;
    if(floorLightMesh != null)
    {
      Color col = lightColor;
      // The floor glow uses the light colour at alpha 0.06 and stays hidden until
      // checkUpdateLightFloor enables it.
      col.a = 0.06f;
      floorLightMesh.color = col;
      floorLightMesh.enabled = false;
    }

    myRender = GetComponent<Image>();
    myRender.color = lightColor;
    // This is the same transform that setFlareBig scales, so whichever of the two runs last
    // decides the size.
    myRender.GetComponent<RectTransform>().localScale = new Vector3(.08f, .08f, .08f);

    if (isStrobe || projectOnFloor)
    {
      // Floor checks start after 1 s and repeat every 0.2 s.
      InvokeRepeating("checkUpdateLightFloor", 1f, 0.2f);
    }

    StartLight();
	}



	/// <summary>
	/// Aircraft larger than 15 double the light's scale. A size of 20 gives (2,2,2), while a size
	/// of 15 gives (1,1,1).
	/// </summary>
	public void setFlareBig(float size){

		aircraftSize = size;
		
		isBigFlare = size > 15f;
		
		float bigFlareScale = 2f;
		
		transform.localScale = new Vector3(isBigFlare ? bigFlareScale : 1, isBigFlare ? bigFlareScale : 1, isBigFlare ? bigFlareScale : 1);


	}

	public void StartLight()
	{
    switch (blinkingType)
    {
      case LightBlinkingType.Blinking:
          // Cancelling first stops a repeated StartLight call from queueing a second pending
          // turnOn.
          CancelInvoke("turnOn");
          Invoke("turnOn", startDelay);
          break;
      case LightBlinkingType.AlwaysOn:
          lightColor *= 0.85f;
          turnOn();
          break;
      case LightBlinkingType.AlwaysOff:     
          turnOff();
          break;
    }

	}

  /// <summary>
  /// Removes every square bracket in the string, not only those at the ends.
  /// </summary>
  string removeChavesFromName(string rawName){
    rawName = rawName.Replace("[", string.Empty);
    rawName = rawName.Replace("]", string.Empty);
    return rawName;
	}

  /// <summary>
  /// Polling continues every 0.2 s until a GameCamera exists, then stops.
  /// </summary>
  void findGameCamera(){
    if(FindObjectOfType<GameCamera>() != null){
      gameCam = FindObjectOfType<GameCamera>().gameObject;
      
      CancelInvoke("findGameCamera");
    }
  }
  
  void Update()
  {
    // Only always-on lights turn toward the camera every frame. Blinking lights re-aim child 0
    // each time they switch on.
    if(blinkingType == LightBlinkingType.AlwaysOn)
    {
      if(gameCam != null)
      {
          quadLight.transform.LookAt(gameCam.transform);
      }
    }

    if (isStrobe || projectOnFloor)
    {
      if (updateLightOnFloor)
      {
        // The glow is resized only below maxLightAltitude (15). Its size is clamp(y, 2, 15), times
        // 1.5 for strobes, times 50. At y = 1 a strobe gets 2 × 1.5 × 50 = 150; at y = 10 a plain
        // light gets 500.
        if (transform.position.y < maxLightAltitude)
        {
          float newSize = Mathf.Clamp(transform.position.y, 2f, maxLightAltitude);
          newSize = isStrobe ? newSize * 1.5f : newSize;
          newSize *= 50f;
          // The glow is laid flat with −90° on x and moved to the world shadow height. Its local x
          // and z are then zeroed so it stays directly under the light.
          desloc = Vector3.zero;
          desloc.x = -90;
          floorLightMesh.transform.eulerAngles = desloc;
          desloc = floorLightMesh.transform.position;
          desloc.y = ShadowManager.altitudeShadow;
          floorLightMesh.transform.position = desloc;
          desloc = floorLightMesh.transform.localPosition;
          desloc.x = desloc.z = 0;
          floorLightMesh.transform.localPosition = desloc;
          floorLightMesh.transform.localScale = new Vector3(newSize, newSize, newSize);
        }
      }
    }
	}

  void checkUpdateLightFloor()
  {
    // The glow shows below 10.5 (70% of maxLightAltitude) and hides at or above it. The two
    // conditions exclude each other, so the second check cannot undo the first in the same call.
    if (updateLightOnFloor == false)
    {
      if (transform.position.y < maxLightAltitude * .7f)
      {
        updateLightOnFloor = true;
        floorLightMesh.enabled = true;
      }
    }

    if (updateLightOnFloor)
    {
      if (transform.position.y >= maxLightAltitude * .7f)
      {
        updateLightOnFloor = false;
        floorLightMesh.enabled = false;
      }
    }
  }

  void turnOn()
	{
    quadLightMesh.enabled = true;
    // The floor glow comes on with the light only while the altitude check allows it.
    if(floorLightMesh != null)
      floorLightMesh.enabled = updateLightOnFloor;

    myRender.enabled = true;

    switch (blinkingType) 
		{
			case LightBlinkingType.Blinking:
				CancelInvoke("turnOff");
				// Each flash lasts timeOn (0.1 s, set in Start) before turnOff runs.
				Invoke("turnOff", timeOn);              
				// GetChild(0) requires the light to have at least one child.
				if(gameCam != null) transform.GetChild(0).LookAt(gameCam.transform);
				break;
			case LightBlinkingType.AlwaysOn:
				break;
			case LightBlinkingType.AlwaysOff:     
				// For AlwaysOff, turnOff schedules nothing further, so the two methods do not
				// loop.
				turnOff();
				break;
		}

	}

  int turnOffCount;
  void turnOff()
	{
    turnOffCount++;

    quadLightMesh.enabled = false;
    if (floorLightMesh != null)
      floorLightMesh.enabled = false;
    myRender.enabled = false;

    switch (blinkingType)
		{
			case LightBlinkingType.Blinking:
        
        CancelInvoke("turnOn");
        // turnOffCount counts every turnOff. For strobes, odd counts use the short gap, giving on
        // 0.1, off 0.1, on 0.1, off 1.2. Other lights always wait timeOff.
        Invoke("turnOn", turnOffCount % (isStrobe ? 2 : 1) == 0 ? timeOff : timeOn);
				break;
			case LightBlinkingType.AlwaysOn:
				// An always-on light is re-enabled at once, so turning it off has no lasting
				// effect.
				turnOn();
				break;
			case LightBlinkingType.AlwaysOff:     
				break;
		}
	
	}
}
