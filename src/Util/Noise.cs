/*
 * Samples smooth 3D noise. GetNoise wraps the cell coordinates into 0..255, eases the position
 * inside the cell with Fade, hashes the cube's eight corners through the shared permutation table,
 * takes a gradient dot product per corner with Grad and blends the eight with Lerp. The table is
 * built once, on first use of the class.
 */
using System;

namespace Util
{
	/// <summary>
	/// Ken Perlin's improved 3D gradient noise. Smooth in x, y and z, repeating every 256 units.
	/// </summary>
	public static class Noise
	{
		static readonly int[] gPerm = BuildPermutation();

		/// <summary>
		/// Noise at (x, y, z) in 0..1, 0.5 at every integer lattice point.
		/// </summary>
		public static float GetNoise(double x, double y, double z)
		{
			// The & 255 also wraps negative cells: x = -0.5 floors to -1, which becomes cell 255.
			int X = (int)Math.Floor(x) & 255;
			int Y = (int)Math.Floor(y) & 255;
			int Z = (int)Math.Floor(z) & 255;

			// Now the offset within the cell, in 0..1; for x = -0.5 it is 0.5.
			x -= Math.Floor(x);
			y -= Math.Floor(y);
			z -= Math.Floor(z);

			// Fade is 0 at 0 and 1 at 1 with flat ends, so neighbouring cells join smoothly;
			// Fade(0.5) = 0.5.
			double u = Fade(x);
			double v = Fade(y);
			double w = Fade(z);

			int[] p = gPerm;
			// These indices reach at most 255 + 255 + 1 = 511, which the 512-entry doubled table
			// covers.
			int A = p[X] + Y, AA = p[A] + Z, AB = p[A + 1] + Z;
			int B = p[X + 1] + Y, BA = p[B] + Z, BB = p[B + 1] + Z;

			double n = Lerp(w,
				Lerp(v, Lerp(u, Grad(p[AA], x, y, z), Grad(p[BA], x - 1, y, z)),
						Lerp(u, Grad(p[AB], x, y - 1, z), Grad(p[BB], x - 1, y - 1, z))),
				Lerp(v, Lerp(u, Grad(p[AA + 1], x, y, z - 1), Grad(p[BA + 1], x - 1, y, z - 1)),
						Lerp(u, Grad(p[AB + 1], x, y - 1, z - 1), Grad(p[BB + 1], x - 1, y - 1, z - 1))));

			// n lies in -1..1
			return (float)((n + 1.0) * 0.5);
		}

		static double Fade(double t)
		{
			return t * t * t * (t * (t * 6 - 15) + 10);
		}

		static double Lerp(double t, double a, double b)
		{
			return a + t * (b - a);
		}

		static double Grad(int hash, double x, double y, double z)
		{
			int h = hash & 15;
			// The low four bits of the hash choose u and v among x, y and z and set their signs,
			// giving twelve gradient directions, four of them repeated.
			double u = h < 8 ? x : y;
			double v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
			return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
		}

		// The reference permutation of 0..255, doubled so lookups need no wrap.
		static int[] BuildPermutation()
		{
			int[] permutation = {
				151,160,137,91,90,15,131,13,201,95,96,53,194,233,7,225,140,36,103,30,69,142,8,99,37,240,21,10,
				23,190,6,148,247,120,234,75,0,26,197,62,94,252,219,203,117,35,11,32,57,177,33,88,237,149,56,87,
				174,20,125,136,171,168,68,175,74,165,71,134,139,48,27,166,77,146,158,231,83,111,229,122,60,211,
				133,230,220,105,92,41,55,46,245,40,244,102,143,54,65,25,63,161,1,216,80,73,209,76,132,187,208,
				89,18,169,200,196,135,130,116,188,159,86,164,100,109,198,173,186,3,64,52,217,226,250,124,123,5,
				202,38,147,118,126,255,82,85,212,207,206,59,227,47,16,58,17,182,189,28,42,223,183,170,213,119,
				248,152,2,44,154,163,70,221,153,101,155,167,43,172,9,129,22,39,253,19,98,108,110,79,113,224,232,
				178,185,112,104,218,246,97,228,251,34,242,193,238,210,144,12,191,179,162,241,81,51,145,235,249,
				14,239,107,49,192,214,31,181,199,106,157,184,84,204,176,115,121,50,45,127,4,150,254,138,236,205,
				93,222,114,67,29,24,72,243,141,128,195,78,66,215,61,156,180
			};
			int[] p = new int[512];
			for (int i = 0; i < 512; i++)
			{
				p[i] = permutation[i & 255];
			}
			return p;
		}
	}
}
