/*
 * Starts the main camera at a fixed pose behind the target and orbits it around the world up axis,
 * aiming at the target every frame.
 */
using UnityEngine;

public class CameraBackAlternate : CameraAnimation
{
	void Start()
	{
		
	}
	
	void LateUpdate()
    {
        if (target == null) return;

        Camera.main.transform.LookAt(target);
        // Orbits at speed degrees per second, so at the default 20 one full circle takes 18
        // seconds.
        Camera.main.transform.RotateAround(target.transform.position, Vector3.up, Time.deltaTime * speed);
    }

    protected override void TargetUpdated()
    {
        //Camera like Zoo Tycoon - Rotate BackWards
        var lightmanager = FindObjectOfType<TGLightManager>();

        if (target == null)
            target = lightmanager.cabineLow.transform;

        Camera.main.fieldOfView = 15;
        Camera.main.transform.position = new Vector3(-85.02218f, 51 + target.transform.position.y, -193.8261f);
        Camera.main.transform.eulerAngles = new Vector3(15.5843f, 22.3241f, 1.365262f);
        Camera.main.transform.LookAt(target);
    }
}
