// Stand-in for Unity's Mathf, Random, Screen and QualitySettings (engine not available here)
namespace UnityEngine
{
	public static class Mathf
	{
		public static int Abs(int v) { return System.Math.Abs(v); }
		public static float Floor(float v) { return (float)System.Math.Floor(v); }
		public static int FloorToInt(float v) { return (int)System.Math.Floor(v); }
		public static int CeilToInt(float v) { return (int)System.Math.Ceiling(v); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		public static int Range(int min, int max) { return min >= max ? min : rng.Next(min, max); }
		// [min, max] inclusive, as Unity's.
		public static float Range(float min, float max) { return min + (max - min) * (float)(rng.Next() / (double)(int.MaxValue - 1)); }
	}

	public enum ScreenOrientation { Portrait = 1 }

	public static class Screen
	{
		/// <summary>
		/// A plain stored value starting at Portrait; Unity reports the device's actual
		/// orientation.
		/// </summary>
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}
}
