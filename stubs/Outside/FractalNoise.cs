// Stand-in for the fractal noise class used by SmoothRandom: Musgrave's hybrid multifractal over Mathf.PerlinNoise.
using UnityEngine;

public class FractalNoise
{
	readonly float[] exponents;
	readonly float lacunarity, octaves;

	public FractalNoise (float inH, float inLacunarity, float inOctaves)
	{
		lacunarity = inLacunarity; octaves = inOctaves;
		exponents = new float[(int)inOctaves + 2];
		float frequency = 1;
		for (int i = 0; i < exponents.Length; i++) { exponents [i] = Mathf.Pow (frequency, -inH); frequency *= inLacunarity; }
	}

	static float Noise (float x, float y) => Mathf.PerlinNoise (x, y) * 2 - 1; // remapped to -1..1

	public float HybridMultifractal (float x, float y, float offset)
	{
		float result = (Noise (x, y) + offset) * exponents [0], weight = result, signal;
		x *= lacunarity; y *= lacunarity;
		int i;
		for (i = 1; i < (int)octaves; i++) {
			if (weight > 1) weight = 1;
			signal = (Noise (x, y) + offset) * exponents [i];
			result += weight * signal;
			weight *= signal;
			x *= lacunarity; y *= lacunarity;
		}
		float remainder = octaves - (int)octaves;
		if (remainder > 0) result += remainder * Noise (x, y) * exponents [i];
		return result;
	}
}
