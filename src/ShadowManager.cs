/*
 * Places a shadow mesh under the player aircraft, and Initialize must be called first. Initialize
 * hides the mesh, disables a sibling camera and detaches the parent at 0.1 s, then shows the mesh
 * at 0.2 s. Each Update refreshes the static altitudeShadow, which LightBlinking also reads, with
 * a downward raycast from the second wheel. It then moves the shadow to the plane's x/z at that
 * height, turned to the plane's heading.
 */
using UnityEngine;

public class ShadowManager : MonoBehaviour {

	TGPlaneControl planeControl;
	Transform planeTransform; 
	Vector3 desloc;
	TerrainScript terrainScript;
	TGWheelsManager wheels;
	Camera camera;
	MeshRenderer myRender;

	int ctdRaycast;

	RaycastHit hit;
	public LayerMask collisionLayers;
    private float alturaMaximaSombra = 50f;

    public static float altitudeShadow = 0;


	public void Initialize() 
	{
		planeControl = FindObjectOfType<TGPlaneControl>();

		wheels = planeControl.GetComponent<TGWheelsManager>();
		camera = transform.parent.GetComponentInChildren<Camera>();
		planeTransform = planeControl.transform;
		desloc = Vector3.zero;

		myRender = GetComponent<MeshRenderer>();
		myRender.enabled = false;
		Invoke("killCameraRender", 0.1f);
		Invoke("enableMesh", 0.2f);
	}

	void enableMesh(){myRender.enabled = true;}

	void killCameraRender()
  {
		camera.enabled = false;
		// The parent is detached and reset to the origin with no rotation, so the local position
		// written in Update is measured from the world origin.
		transform.parent.parent = null;
		transform.parent.position = Vector3.zero;
		transform.parent.rotation = Quaternion.identity;
	}

	void Update() 
	{

    // Update does nothing until Initialize has found the plane.
    if(planeControl == null) return;

    // Between altimeter altitudes 50 and 700, the shadow height resets to 0; otherwise it keeps
    // its last value.
    altitudeShadow = planeControl.altimeterAltitude > alturaMaximaSombra && planeControl.altimeterAltitude < 700f ? 0 : altitudeShadow;

    ctdRaycast++;
    int raycastInterval = 50;
     // The raycast runs every 50 frames in flight and every 2 frames on the ground.
     if(planeControl.grounded) raycastInterval = 2;
		if(ctdRaycast % raycastInterval == 0 )
    {
			Vector3 fwd = wheels.wheels[1].transform.TransformDirection(Vector3.down);
			// The ray reaches 50 units at most. On a miss, altitudeShadow keeps its previous
			// value. wheels[1] needs at least two wheels.
			if (Physics.Raycast(wheels.wheels[1].transform.position, fwd, out hit, alturaMaximaSombra, collisionLayers))
			{
				altitudeShadow = hit.point.y;
			}
		}

	    desloc = transform.localEulerAngles;
        // An x of 90 lays the mesh flat, and y follows the plane's heading.
        desloc.x = 90;
        desloc.y = planeTransform.eulerAngles.y;
        desloc.z = 0;
        transform.localEulerAngles = desloc;

        desloc = transform.localPosition;
        desloc.x = planeTransform.position.x;


       

        // Above 800, the height is capped at the plane's y so the shadow never sits above the
        // plane.
        if (altitudeShadow > 800f) {
          altitudeShadow = altitudeShadow > planeControl.transform.position.y ? planeControl.transform.position.y : altitudeShadow;
        }

        desloc.y = altitudeShadow;
        desloc.z = planeTransform.position.z;
        transform.localPosition =  desloc;  
	}

	public void desactivateShadow(){GetComponent<MeshRenderer>().enabled = false;}
  public void ActivateShadow() { GetComponent<MeshRenderer>().enabled = true; }
}
