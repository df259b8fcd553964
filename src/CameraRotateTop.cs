/*
 * Starts the main camera at a high fixed pose above the target, then drifts it and orbits the
 * target while aiming at the cabin.
 */
using UnityEngine;

public class CameraRotateTop : CameraAnimation
{
	Transform cabin;
	void Start()
	{
		
	}
	
	void LateUpdate()
    {
        if (target == null) return;

        Camera.main.transform.Translate(new Vector3(Time.deltaTime * speed, -Time.deltaTime * speed, Time.deltaTime * speed));
        // Half-speed orbit: at speed 20, 10 degrees per second.
        Camera.main.transform.RotateAround(target.transform.position, Vector3.up, -Time.deltaTime * speed / 2f);
        // Aims at the cabin stored by TargetUpdated, which can differ from the orbit centre when a
        // target is given.
        Camera.main.transform.LookAt(cabin);
    }

    protected override void TargetUpdated()
    {
        var lightmanager = FindObjectOfType<TGLightManager>();

        if (target == null)
            target = lightmanager.cabineLow.transform;

        //Camera Top
        Camera.main.fieldOfView = 15;
        Camera.main.transform.eulerAngles = new Vector3(36.579f, 207.4793f, 1.0806f);
        Camera.main.transform.position = new Vector3(47.85692f, 82.20704f + target.transform.position.y, 108.6002f);
        Camera.main.transform.LookAt(target);
        cabin = lightmanager.cabineLow.transform;
    }
}
