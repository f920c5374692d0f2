// Part of the stand-in for the Unity engine, written from the game's callers.
namespace UnityEngine
{
	/// <summary>Random numbers from one generator for the whole run; it is not seeded, so runs differ.</summary>
	public static class Random
	{
		private static System.Random s_Random = new System.Random();

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value { get { return (float)(s_Random.Next() / (double)(int.MaxValue - 1)); } }

		/// <summary>A float between min and max, both included (min may exceed max).</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// <summary>An int in [min, max): the maximum is excluded; min when they are equal.</summary>
		public static int Range(int min, int max)
		{
			if (max > min) return min + s_Random.Next(max - min);
			if (max < min) return min - s_Random.Next(min - max);
			return min;
		}
	}
}
