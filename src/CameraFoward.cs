/*
 * Starts the main camera at a fixed pose, then each frame closes in on the target while sliding
 * sideways, keeping it in view.
 */
using UnityEngine;

public class CameraFoward : CameraAnimation
{
	void Start()
	{

	}

	void LateUpdate()
	{
        if (target == null) return;

        // MoveTowards never passes the target, so the camera stops at it.
        Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, target.position, Time.deltaTime * speed);
        // At speed 20 this adds 10 units per second left and 1 up.
        Camera.main.transform.Translate(new Vector3(-10 * Time.deltaTime * speed / 20, 1 * Time.deltaTime * speed / 20, 0));
        Camera.main.transform.LookAt(target);
    }


    protected override void TargetUpdated()
    {
        var lightmanager = FindObjectOfType<TGLightManager>();

        if (target == null)
            target = lightmanager.cabineLow.transform;

        Camera.main.fieldOfView = 20;
        Camera.main.transform.position = new Vector3(199.729f, 74.56721f + target.transform.position.y, -104.9677f);
        Camera.main.transform.eulerAngles = new Vector3(15.9486f, -55.6524f, 358.8562f);
        Camera.main.transform.LookAt(target);
    }
}
