/*
 * Destroys its own GameObject timeToDestroy seconds (3 by default) after Start.
 */
using UnityEngine;

public class RoadSmokeManager : MonoBehaviour
{

  public float timeToDestroy = 3f;


  void Start ()
  {
    Invoke ("destruir", this.timeToDestroy);
  }

  void destruir ()
  {
    Destroy (gameObject);
  }

}
