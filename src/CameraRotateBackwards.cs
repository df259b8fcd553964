/*
 * Starts the main camera at a fixed pose, then each frame moves it right and forward while
 * orbiting the target about the world up axis, facing it.
 */
using UnityEngine;

public class CameraRotateBackwards : CameraAnimation
{
	void Start()
	{
		
	}
	
	void LateUpdate()
    {
        if (target == null) return;

        Camera.main.transform.Translate(new Vector3(Time.deltaTime * speed, 0, Time.deltaTime * speed));
        // Orbit angle grows at speed degrees per second, opposite in sign to CameraFrontSide.
        Camera.main.transform.RotateAround(target.transform.position, Vector3.up, Time.deltaTime * speed);
        Camera.main.transform.LookAt(target);
    }

    protected override void TargetUpdated()
    {
        var lightmanager = FindObjectOfType<TGLightManager>();

        if (target == null)
            target = lightmanager.cabineLow.transform;

        Camera.main.fieldOfView = 20;
        Camera.main.transform.eulerAngles = new Vector3(18.4784f, -56.2299f, -2.9998f);
        Camera.main.transform.position = new Vector3(95.67728f, 45.39730f + target.transform.position.y, -65.49682f);
        Camera.main.transform.LookAt(target);
    }
}
