/*
 * Starts the main camera at a fixed front-side pose, then each frame sinks, pushes forward and
 * orbits the target with a negative angle, facing it.
 */
using UnityEngine;

public class CameraFrontSide : CameraAnimation
{
	void Start()
	{
		
	}
	
	void LateUpdate()
    {
        if (target == null) return;

        // At speed 20 the camera moves about 13.3 units per second down and 30.8 forward.
        Camera.main.transform.Translate(new Vector3(0, -Time.deltaTime * speed / 1.5f, Time.deltaTime * speed / 0.65f));
        Camera.main.transform.RotateAround(target.transform.position, Vector3.up, -Time.deltaTime * speed);
        Camera.main.transform.LookAt(target);
    }

    protected override void TargetUpdated()
    {
        var lightmanager = FindObjectOfType<TGLightManager>();

        if (target == null)
            target = lightmanager.cabineLow.transform;

        Camera.main.fieldOfView = 15;
        Camera.main.transform.eulerAngles = new Vector3(19.1158f, 171.5092f, 7.5502f);
        Camera.main.transform.position = new Vector3(-22.05235f, 56.38491f + target.transform.position.y, 142.6327f);
        Camera.main.transform.LookAt(target);
    }
}
