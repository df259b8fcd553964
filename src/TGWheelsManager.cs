using UnityEngine;

/// <summary>
/// The aircraft's wheels, nose wheel first.
/// </summary>
public class TGWheelsManager : MonoBehaviour
{
    public GameObject[] wheels;
}
