/*
 * Cycles through child camera animations, keeping one enabled at a time, or pins the one at
 * cameraIndex; each child gets this controller's target and size.
 */
using UnityEngine;

public class CameraAnimationController : CameraAnimation
{
	[Space(20, order = 0)]
	public int cameraIndex = 0;
	public bool useCameraIndex = false;
	

	[Space(20, order = 1)]
	public CameraAnimation[] cameraAnimations;

	private int actualCameraIndex;

	void Awake()
	{
		// Starting at the last index makes the first ActivateNextCamera wrap to 0; with three
		// animations, 2 becomes 3 % 3 = 0.
		actualCameraIndex = cameraAnimations.Length -1;
		foreach(var ca in cameraAnimations){
			ca.enabled = false;
		}
	}

	protected override void TargetUpdated()
	{
		foreach(var ca in cameraAnimations){
			ca.SetTarget(target, size);
		}

		if(!useCameraIndex){
			CancelInvoke();
			ActivateNextCamera();
		}
		else{
			cameraAnimations[cameraIndex].enabled = true;
			cameraAnimations[cameraIndex].SetTarget(target, size);
		}


	}


	void ActivateNextCamera()
	{
		cameraAnimations[actualCameraIndex].enabled = false;
		actualCameraIndex ++;
		actualCameraIndex %= cameraAnimations.Length;

		cameraAnimations[actualCameraIndex].enabled = true;			
		cameraAnimations[actualCameraIndex].SetTarget(target, size);

		// Reschedules itself after the new animation's animationTotalTime, which is why
		// TargetUpdated calls CancelInvoke first.
		Invoke("ActivateNextCamera", cameraAnimations[actualCameraIndex].animationTotalTime);
	}


}
