// Engine stand-in (not the real engine): random numbers from one shared generator (tests may replace it).
using System;

namespace UnityEngine
{
	public static class Random
	{
		internal static System.Random rng = new System.Random();

		public static float value => (float)rng.NextDouble();
		public static int Range(int min, int max) => min < max ? min + rng.Next(max - min) : min;
		public static float Range(float min, float max) => min + (max - min) * value;
		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), a = Range(0f, 2 * (float)Math.PI), r = (float)Math.Sqrt(1 - z * z);
				return new Vector3(r * (float)Math.Cos(a), r * (float)Math.Sin(a), z);
			}
		}
		public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Cbrt(value);
	}
}
