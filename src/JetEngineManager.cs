/*
 * Turns engine power into the particle lifetime of two emitters. Start stores each emitter's
 * configured minEnergy as its idle value, and updateJetEngine later writes one computed value to
 * both minEnergy and maxEnergy.
 */
using UnityEngine;

public class JetEngineManager : MonoBehaviour
{

  public ParticleEmitter emitterFire;
  public ParticleEmitter emitterCircle;

  private float minFire, minCircle;
  private float maxFire = 3f, maxCircle = 0.5f;

  void Start ()
  {
    this.minFire = emitterFire.minEnergy;
    this.minCircle = emitterCircle.minEnergy;
  }

  public void updateJetEngine (float power, bool isOn)
  {
    // The value interpolates from the idle value toward the fixed maximum. For example, with
    // minFire 1 and power 0.5, the fire gets 1 + 0.5 × (3 − 1) = 2; when off it gets 0.
    float newFire = power * (this.maxFire - this.minFire);
    float newCircle = power * (this.maxCircle - this.minCircle);

    newFire = isOn ? this.minFire + newFire : 0f;
    newCircle = isOn ? this.minCircle + newCircle : 0f;

    emitterFire.minEnergy = newFire;
    emitterFire.maxEnergy = newFire;

    emitterCircle.minEnergy = newCircle;
    emitterCircle.maxEnergy = newCircle;
  }
}
