// Stand-in for Unity's procedural-noise example scripts: Perlin (gradient noise seeded from
// UnityEngine.Random), PerlinNoise (the same noise from a given seed) and FractalNoise (a hybrid
// multifractal over a Perlin).
using System;

public class Perlin
{
	// Shuffled 0..255, repeated once so lattice hashes need no wrapping.
	readonly int[] perm = new int[512];

	public Perlin() : this(n => UnityEngine.Random.Range(0, n))
	{
	}

	protected Perlin(Func<int, int> below)
	{
		for (int i = 0; i < 256; i++) perm[i] = i;
		for (int i = 255; i > 0; i--)
		{
			int j = below(i + 1);
			int t = perm[i]; perm[i] = perm[j]; perm[j] = t;
		}
		for (int i = 0; i < 256; i++) perm[256 + i] = perm[i];
	}

	// Gradient noise in about [-1, 1]; zero at every lattice point.
	public float Noise(float x, float y)
	{
		int fx = (int)Math.Floor(x), fy = (int)Math.Floor(y);
		int X = fx & 255, Y = fy & 255;
		x -= fx; y -= fy;
		float u = Fade(x), v = Fade(y);
		int a = perm[X] + Y, b = perm[X + 1] + Y;
		return Lerp(v, Lerp(u, Grad(perm[perm[a]], x, y), Grad(perm[perm[b]], x - 1, y)),
			Lerp(u, Grad(perm[perm[a + 1]], x, y - 1), Grad(perm[perm[b + 1]], x - 1, y - 1)));
	}

	static float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }

	static float Lerp(float t, float a, float b) { return a + t * (b - a); }

	// One of 12 cube-edge gradients (4 repeated) in the plane z = 0, dotted with the offset.
	static float Grad(int hash, float x, float y)
	{
		int h = hash & 15;
		float u = h < 8 ? x : y;
		float v = h < 4 ? y : (h == 12 || h == 14 ? x : 0);
		return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
	}
}

public class PerlinNoise : Perlin
{
	public PerlinNoise(int seed) : base(new Random(seed).Next)
	{
	}
}

public class FractalNoise
{
	readonly Perlin noise;
	readonly float lacunarity, octaves;
	readonly int intOctaves;
	readonly float[] exponent;

	public FractalNoise(float inH, float inLacunarity, float inOctaves, Perlin noise)
	{
		this.noise = noise;
		lacunarity = inLacunarity;
		octaves = inOctaves;
		intOctaves = (int)inOctaves;
		// Octave i is weighted by lacunarity^(-i*H): higher H damps the fine detail more.
		exponent = new float[intOctaves + 1];
		for (int i = 0; i <= intOctaves; i++)
		{
			exponent[i] = (float)Math.Pow(lacunarity, -i * inH);
		}
	}

	// Each octave adds signal scaled by the running product of the previous ones (capped at 1),
	// so rough areas get rougher and smooth ones stay smooth; a fractional octave count adds
	// that fraction of one more octave.
	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (noise.Noise(x, y) + offset) * exponent[0];
		float weight = result;
		int i = 1;
		for (; i < intOctaves; i++)
		{
			x *= lacunarity;
			y *= lacunarity;
			weight = Math.Min(weight, 1f);
			float signal = (noise.Noise(x, y) + offset) * exponent[i];
			result += weight * signal;
			weight *= signal;
		}
		float remainder = octaves - intOctaves;
		if (remainder > 0)
		{
			result += remainder * noise.Noise(x * lacunarity, y * lacunarity) * exponent[i];
		}
		return result;
	}
}
