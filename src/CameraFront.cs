using UnityEngine;

/// <summary>
/// Starts the main camera at a fixed pose in front of the light manager's low cabin and drifts it
/// each frame while facing that cabin.
/// </summary>
public class CameraFront : CameraAnimation
{

	void Start()
	{
		
	}
	
	void LateUpdate()
    {
        if (target == null) return;

        Camera.main.transform.Translate(new Vector3(Time.deltaTime * speed * 2, -Time.deltaTime * speed, Time.deltaTime * speed));
        Camera.main.transform.LookAt(target);
    }

    protected override void TargetUpdated()
    {
        Camera.main.fieldOfView = 15;
        //Camera Front
        var lightmanager = FindObjectOfType<TGLightManager>();
        // Always replaces the target with the cabin, so the transform passed to SetTarget is
        // ignored.
        target = lightmanager.cabineLow.transform;

        Camera.main.transform.position = new Vector3(37.05f, 18.65f + target.transform.position.y, 64.47f);
        Camera.main.transform.eulerAngles = new Vector3(15.9506f, -145.7413f, -1.3915f);
        Camera.main.transform.LookAt(target);
    }
}
