/*
 * Starts the main camera at a fixed pose on the right, shifted by the cabin's height, then flies
 * it left and down while orbiting the cabin.
 */
using UnityEngine;

public class CameraFlyLeft : CameraAnimation
{
	Transform cabin;
	void Start()
	{
		
	}
	
	void LateUpdate()
    {
        if (target == null) return;

        Camera.main.transform.Translate(new Vector3(-Time.deltaTime * speed, -Time.deltaTime * speed / 4, 0));
        // Uses the cabin that only TargetUpdated assigns, orbiting on an axis tilted toward z.
        Camera.main.transform.RotateAround(cabin.transform.position, new Vector3(0, 1, 0.25f), Time.deltaTime * speed / 2);
        Camera.main.transform.LookAt(target);
    }

    protected override void TargetUpdated()
    {
        var lightmanager = FindObjectOfType<TGLightManager>();

        if (target == null)
            target = lightmanager.cabineLow.transform;

        Camera.main.fieldOfView = 15;
        Camera.main.transform.position = new Vector3(146.6059f, 56.67799f + target.transform.position.y, -13.59322f);
        Camera.main.transform.eulerAngles = new Vector3(16.5620f, -65.6701f, 0.3148f);
        Camera.main.transform.LookAt(target);

        cabin = lightmanager.cabineLow.transform;

        // A cabin with local y of 12 starts the camera 12 units further along its own left.
        Camera.main.transform.Translate(new Vector3(-cabin.transform.localPosition.y, 0, 0));
    }
}
