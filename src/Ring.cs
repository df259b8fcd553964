/*
 * Moves a waypoint ring by the offset between two path positions, gives it the second one's
 * rotation, and can destroy its GameObject.
 */
using UnityEngine;

public class Ring : MonoBehaviour
{
	[HideInInspector]
	public RectTransform myTransform;

	void Awake ()
	{
		myTransform = GetComponent<RectTransform> ();
	}

	public void Destroy ()
	{
		Destroy (this.gameObject);
	}

	public void SetPosition (RingPosition prevPosition, RingPosition position)
	{
		Vector3 diff = position.position - prevPosition.position;
		myTransform.position = myTransform.position + diff;
		myTransform.rotation = position.rotation;
	}
}
