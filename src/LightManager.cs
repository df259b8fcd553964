/*
 * Keeps a light quad parallel to the game camera's view and can flash it. Start applies
 * setFlareBig, begins a 0.2 s camera poll, and moves a child Light to the parent when isFarol is
 * set. If blinkTime is nonzero, it repeatedly activates all child MeshRenderer objects and
 * deactivates them 0.1 s later.
 */
using UnityEngine;

public class LightManager : MonoBehaviour
{

	public float blinkTime;
	private MeshRenderer[] quads;

	public bool isBigFlare;
	public float aircraftSize;

	public bool isFarol;


	void Start()
	{
		setFlareBig(aircraftSize);

		InvokeRepeating("lookAt", 0.2f, .2f);

		if(isFarol)
		{
			Light farol = gameObject.GetComponentInChildren<Light>();
			farol.gameObject.transform.parent = gameObject.transform.parent;

		}


		if(blinkTime != 0)
		{
			quads = gameObject.GetComponentsInChildren<MeshRenderer>();
			// The first flash comes at a random offset between 0 and blinkTime, then one follows
			// every blinkTime seconds.
			InvokeRepeating("blink", Random.Range(0, blinkTime), blinkTime);

		}
	}


	void blink ()
	{

		for(int i = 0; i < quads.Length; i++)
		{
			quads[i].gameObject.SetActive(true);
		}

		Invoke("apagar", .1f);
	}

	void apagar()
	{
		for(int i = 0; i < quads.Length; i++)
		{

			quads[i].gameObject.SetActive(false);
		}
	}

	private Transform cameraTransform;
	void lookAt()
	{
		// Early calls only search for the camera; once it is found, later calls orient the quad.
		if(cameraTransform == null)
		{
			GameCamera _camera = FindObjectOfType<GameCamera>();
			if(_camera != null)
			{
				cameraTransform = _camera.gameObject.transform;
			}
		}else
		{
			// Forward is set to the camera's back direction and up to the camera's down, so the
			// quad matches the view plane rather than pointing at the camera position.
			transform.LookAt(transform.position + cameraTransform.rotation * Vector3.back, cameraTransform.rotation * -Vector3.up);
		}
	}


	public void setFlareBig(float size){

			aircraftSize = size;
		
			// Sizes above 15 double the scale; otherwise the scale is 1.
			isBigFlare = size > 15f;
		
			float bigFlareScale = 2f;
		
			transform.localScale = new Vector3(isBigFlare ? bigFlareScale : 1, isBigFlare ? bigFlareScale : 1, isBigFlare ? bigFlareScale : 1);


	}

}
