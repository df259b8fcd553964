using UnityEngine;

/// <summary>
/// Works out, each physics step, the stick input that brings the wings back level.
/// </summary>
public class TGAutoPilot : MonoBehaviour
{
    public Vector3 autoInput;
    public float fullInputAngle = 30f;

    void FixedUpdate()
    {
        // Roll as -180..180; a plane banked left (positive z) needs positive aileron.
        float roll = transform.eulerAngles.z > 180 ? transform.eulerAngles.z - 360 : transform.eulerAngles.z;
        autoInput = new Vector3(Mathf.Clamp(roll / fullInputAngle, -1f, 1f), 0, 0);
    }
}
