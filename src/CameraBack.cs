/*
 * Places the main camera at a fixed pose behind the target, then drifts it diagonally each frame
 * while keeping the target in view.
 */
using UnityEngine;

public class CameraBack : CameraAnimation
{
	void Start()
	{

	}

	void LateUpdate()
	{
        if (target == null) return;

        // Local-space drift: at speed 20 the camera moves 20 units per second right, down and
        // backward.
        Camera.main.transform.Translate(new Vector3(Time.deltaTime * speed, -Time.deltaTime * speed, -Time.deltaTime * speed));
        Camera.main.transform.LookAt(target);
    }

    protected override void TargetUpdated()
    {
        //Camera back
        var lightmanager = FindObjectOfType<TGLightManager>();

        if (target == null)
            target = lightmanager.cabineLow.transform;

        Camera.main.fieldOfView = 20;
        Camera.main.transform.LookAt(target);
        Camera.main.transform.position = new Vector3(-87.4f, 64.9f + target.transform.position.y, -91.1f);
        Camera.main.transform.eulerAngles = new Vector3(24.1789f, 44.40367f, 7.447601f);
    }
}
