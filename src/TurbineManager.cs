using UnityEngine;

/// <summary>
/// One engine. Its power eases toward percentPowerNext on a timed update.
/// </summary>
public class TurbineManager : MonoBehaviour
{
    public Vector3 axis = new Vector3(0, 0, 1);
    public TGEnginesManager engineManager;
    public float percentPower;
    public float percentPowerNext;
    public AudioSource starter;
    public AudioSource turningOff;
    public float powerStep = 0.05f;

    void Start()
    {
        InvokeRepeating("updatePower", 0.1f, 0.1f);
    }

    void updatePower()
    {
        percentPower = Mathf.MoveTowards(percentPower, percentPowerNext, powerStep);
    }
}
