/*
 * Shorthands for switching a particle system's emission on or off and for reading or writing its
 * constant emission rate.
 */
using UnityEngine;

public static class ParticleSystemExtension
{
    public static void EnableEmission(this ParticleSystem particleSystem, bool enabled)
    {
        var emissionModule = particleSystem.emission;
        emissionModule.enabled = enabled;
    }

    public static float GetEmissionRate(this ParticleSystem particleSystem)
    {
        var emissionModule = particleSystem.emission;
        return emissionModule.rate.constantMax;
    }

    public static void SetEmissionRate(this ParticleSystem particleSystem, float emissionRate)
    {
        var emissionModule = particleSystem.emission;
        // rate is a struct copy, so the changed curve must be assigned back for the new rate to
        // apply.
        ParticleSystem.MinMaxCurve minMaxCurve = emissionModule.rate;
        minMaxCurve.constantMax = emissionRate;

        emissionModule.rate = minMaxCurve;
    }
}
