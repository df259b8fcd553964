/*
 * Rotates by axis × speed degrees every frame, not scaled by frame time.
 */
using UnityEngine;

public class RotateGameObject : MonoBehaviour
{

    public Vector3 axis;
    public float speed;

    void LateUpdate()
    {

        transform.Rotate(axis * speed);

    }
}
