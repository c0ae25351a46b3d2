// Stand-in for Unity's UnityEngine.Random: a seedable System.Random with Unity's range rules.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random Rng = new System.Random();

		public static void InitState(int seed)
		{
			Rng = new System.Random(seed);
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return (float)(Rng.Next() / (double)(int.MaxValue - 1)); }
		}

		// Both ends included; the bounds may come in either order.
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		// The maximum is excluded; equal bounds give min; reversed bounds give (max, min].
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive < maxExclusive)
			{
				return Rng.Next(minInclusive, maxExclusive);
			}
			if (minInclusive == maxExclusive)
			{
				return minInclusive;
			}
			return Rng.Next(maxExclusive + 1, minInclusive + 1);
		}

		// A rotation drawn evenly over all orientations.
		public static Quaternion rotationUniform
		{
			get
			{
				double u1 = Rng.NextDouble();
				double u2 = Rng.NextDouble() * 2.0 * Math.PI;
				double u3 = Rng.NextDouble() * 2.0 * Math.PI;
				double a = Math.Sqrt(1.0 - u1);
				double b = Math.Sqrt(u1);
				return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
			}
		}
	}
}
