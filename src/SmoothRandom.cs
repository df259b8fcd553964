/*
 * Produces smoothly varying pseudo-random values from game time. Every call samples one shared
 * FractalNoise, created on first use. GetVector3 passes a different second argument for each of x,
 * y and z.
 */
using UnityEngine;

public class SmoothRandom
{
  private static FractalNoise s_Noise;
  public SmoothRandom ()
  {
  }

  public static Vector3 GetVector3 (float speed)
  {
    float timeStep = Time.time * 0.01f * speed;
    return new Vector3 (Get ().HybridMultifractal (timeStep, 15.73f, 0), Get ().HybridMultifractal (timeStep, 63.94f, 0), Get ().HybridMultifractal (timeStep, 0.2f, 0));

  }

  public static float Get (float speed)
  {
    float timeStep = Time.time * 0.01f * speed;
    // The time step is scaled by another 0.01, so at the same speed this value changes 100 times
    // slower than GetVector3.
    return Get ().HybridMultifractal (timeStep * 0.01f, 15.7f, 0.65f);
  }

  static private FractalNoise Get ()
  {
    if (s_Noise == null)
      s_Noise = new FractalNoise (1.27f, 2.04f, 8.36f);
    return s_Noise;
  }
}
