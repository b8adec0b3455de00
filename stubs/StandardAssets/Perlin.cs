// Stand-in for the standard assets' Perlin noise: 3D gradient noise that src/CrumpleMesh.cs samples.
using System;

/// <summary>Gradient noise on the integer lattice. Noise is 0 at every lattice point and lies in -1..1.</summary>
public class Perlin
{
	private const int Size = 256;
	private const int Mask = Size - 1;

	// The permutation is shuffled once, from a fixed seed, and doubled so perm[i + j] never wraps.
	private static readonly int[] perm = BuildPermutation(12345);

	// The 12 edge midpoints of a cube, plus 4 repeats so a 4-bit hash picks one directly.
	private static readonly float[,] gradients =
	{
		{ 1, 1, 0 }, { -1, 1, 0 }, { 1, -1, 0 }, { -1, -1, 0 },
		{ 1, 0, 1 }, { -1, 0, 1 }, { 1, 0, -1 }, { -1, 0, -1 },
		{ 0, 1, 1 }, { 0, -1, 1 }, { 0, 1, -1 }, { 0, -1, -1 },
		{ 1, 1, 0 }, { 0, -1, 1 }, { -1, 1, 0 }, { 0, -1, -1 },
	};

	public Perlin()
	{
	}

	private static int[] BuildPermutation(int seed)
	{
		int[] p = new int[Size];
		for (int i = 0; i < Size; i++)
		{
			p[i] = i;
		}
		System.Random random = new System.Random(seed);
		for (int i = Size - 1; i > 0; i--)
		{
			int j = random.Next(i + 1);
			int tmp = p[i];
			p[i] = p[j];
			p[j] = tmp;
		}
		int[] doubled = new int[Size * 2];
		for (int i = 0; i < doubled.Length; i++)
		{
			doubled[i] = p[i & Mask];
		}
		return doubled;
	}

	// 6t^5 - 15t^4 + 10t^3: flat first and second derivative at 0 and 1.
	private static float Fade(float t)
	{
		return t * t * t * (t * (t * 6f - 15f) + 10f);
	}

	private static float Lerp(float t, float a, float b)
	{
		return a + t * (b - a);
	}

	private static float Grad(int hash, float x, float y, float z)
	{
		int h = hash & 15;
		return gradients[h, 0] * x + gradients[h, 1] * y + gradients[h, 2] * z;
	}

	public float Noise(float x, float y, float z)
	{
		float fx = (float)Math.Floor(x);
		float fy = (float)Math.Floor(y);
		float fz = (float)Math.Floor(z);
		int X = (int)fx & Mask;
		int Y = (int)fy & Mask;
		int Z = (int)fz & Mask;
		// Position inside the unit cube.
		x -= fx;
		y -= fy;
		z -= fz;
		float u = Fade(x);
		float v = Fade(y);
		float w = Fade(z);

		int a = perm[X] + Y;
		int aa = perm[a] + Z;
		int ab = perm[a + 1] + Z;
		int b = perm[X + 1] + Y;
		int ba = perm[b] + Z;
		int bb = perm[b + 1] + Z;

		float result = Lerp(w,
			Lerp(v,
				Lerp(u, Grad(perm[aa], x, y, z), Grad(perm[ba], x - 1f, y, z)),
				Lerp(u, Grad(perm[ab], x, y - 1f, z), Grad(perm[bb], x - 1f, y - 1f, z))),
			Lerp(v,
				Lerp(u, Grad(perm[aa + 1], x, y, z - 1f), Grad(perm[ba + 1], x - 1f, y, z - 1f)),
				Lerp(u, Grad(perm[ab + 1], x, y - 1f, z - 1f), Grad(perm[bb + 1], x - 1f, y - 1f, z - 1f))));
		// The edge gradients keep the sum near -1..1; the clamp makes the bound exact.
		if (result > 1f)
		{
			return 1f;
		}
		if (result < -1f)
		{
			return -1f;
		}
		return result;
	}
}
