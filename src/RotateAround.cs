/*
 * Orbits the object each frame, either around lookObject's position on world up at -speed degrees
 * per second or, without one and when enabled, around the world origin on direction.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{

    public GameObject lookObject;
    public bool rotateAroundSelfCenter;
    public Vector3 direction;
    public float speed = 1;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        if (lookObject)
        {
            transform.RotateAround(lookObject.transform.position, Vector3.up, -speed * Time.deltaTime);
        }
        else if (rotateAroundSelfCenter)
        {
            transform.RotateAround(Vector3.zero, direction, speed * Time.deltaTime);
        }
    }
}
