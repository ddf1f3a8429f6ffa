// Stand-in for Unity's Mathf and Random.
using System;

namespace UnityEngine
{
	/// <summary>Float maths as Unity's Mathf computes it.</summary>
	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static float Round(float f) => (float)Math.Round(f);
		public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
	}

	/// <summary>Random numbers (seeded on Engine.Reset, so runs repeat).</summary>
	public static class Random
	{
		static System.Random rng = new System.Random(0);
		internal static void Seed(int seed) => rng = new System.Random(seed);

		/// <summary>An int from min (inclusive) to max (exclusive); min when max is not above it.</summary>
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
		/// <summary>A float from min to max, both inclusive.</summary>
		public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
	}
}
