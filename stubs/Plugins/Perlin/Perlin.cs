// Stands in for the Perlin noise script's FractalNoise (SmoothRandom uses it): two-dimensional gradient noise,
// summed over octaves as a hybrid multifractal.
using System;

public class FractalNoise
{
	private readonly float lacunarity;
	private readonly float octaves;
	/// <summary>The weight of octave i: its frequency (lacunarity to the power i) to the power -h.</summary>
	private readonly float[] weights;
	/// <summary>A shuffle of 0..255, written twice so that a lookup plus an offset stays inside.</summary>
	private readonly int[] perm = new int[512];

	public FractalNoise(float h, float lacunarity, float octaves)
	{
		this.lacunarity = lacunarity;
		this.octaves = octaves;
		weights = new float[(int)octaves + 1];
		for (int i = 0; i < weights.Length; i++)
		{
			weights[i] = (float)Math.Pow(Math.Pow(lacunarity, i), -h);
		}
		Random random = new Random(0);
		for (int i = 0; i < 256; i++) perm[i] = i;
		for (int i = 255; i > 0; i--)
		{
			int j = random.Next(i + 1);
			int swap = perm[i];
			perm[i] = perm[j];
			perm[j] = swap;
		}
		for (int i = 0; i < 256; i++) perm[i + 256] = perm[i];
	}

	/// <summary>Each octave's signal (noise plus offset, weighted) adds in proportion to the running product of the
	/// signals so far (capped at 1), so rough places get rougher and smooth ones stay smooth; the fraction of the
	/// last octave adds its plain noise in that share.</summary>
	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (Noise(x, y) + offset) * weights[0];
		float weight = result;
		x *= lacunarity;
		y *= lacunarity;
		int i = 1;
		for (; i < (int)octaves; i++)
		{
			if (weight > 1f) weight = 1f;
			float signal = (Noise(x, y) + offset) * weights[i];
			result += weight * signal;
			weight *= signal;
			x *= lacunarity;
			y *= lacunarity;
		}
		float remainder = octaves - (int)octaves;
		if (remainder > 0f) result += remainder * Noise(x, y) * weights[i];
		return result;
	}

	/// <summary>Gradient noise: 0 on every lattice point, blending the four corners' gradients in between.</summary>
	private float Noise(float x, float y)
	{
		int xi = (int)Math.Floor(x);
		int yi = (int)Math.Floor(y);
		float fx = x - xi;
		float fy = y - yi;
		int gx = xi & 255;
		int gy = yi & 255;
		float n00 = Gradient(perm[perm[gx] + gy], fx, fy);
		float n10 = Gradient(perm[perm[gx + 1] + gy], fx - 1f, fy);
		float n01 = Gradient(perm[perm[gx] + gy + 1], fx, fy - 1f);
		float n11 = Gradient(perm[perm[gx + 1] + gy + 1], fx - 1f, fy - 1f);
		float u = Fade(fx);
		float v = Fade(fy);
		float bottom = n00 + (n10 - n00) * u;
		float top = n01 + (n11 - n01) * u;
		return bottom + (top - bottom) * v;
	}

	/// <summary>6t^5 - 15t^4 + 10t^3: flat at both ends, so the blend is smooth across cells.</summary>
	private static float Fade(float t)
	{
		return t * t * t * (t * (t * 6f - 15f) + 10f);
	}

	/// <summary>The dot product of the offset with one of eight gradients (the axes and the diagonals).</summary>
	private static float Gradient(int hash, float x, float y)
	{
		switch (hash & 7)
		{
			case 0: return x;
			case 1: return -x;
			case 2: return y;
			case 3: return -y;
			case 4: return x + y;
			case 5: return x - y;
			case 6: return -x + y;
			default: return -x - y;
		}
	}
}
