/*
 * Base for camera moves: SetTarget stores a target and size, then calls the TargetUpdated hook
 * only while this component is enabled.
 */
using UnityEngine;

public class CameraAnimation: MonoBehaviour
{
	protected Transform target;
	public float size = 1;

	public float speed = 20f;

	public float animationTotalTime = 8.0f;


	void Awake()
	{
		if(target == null){
			target = gameObject.transform;
		}
	}

	public void SetTarget(Transform newTarget, float newSize)
	{
		target = newTarget;
		size = newSize;
		if(enabled){
			TargetUpdated();
		}
	}

	protected virtual void TargetUpdated()
	{


	}
}
