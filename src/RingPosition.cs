/*
 * Plain data for one path point: place, facing and remaining distance.
 */
using UnityEngine;
public class RingPosition
{
	public Vector3 position;
	public Quaternion rotation;
	public float distance;
}
