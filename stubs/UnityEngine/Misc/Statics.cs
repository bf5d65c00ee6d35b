// Stand-in for Unity's Mathf, Random, Screen and QualitySettings (engine not available here)
namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;
		public static int Abs(int v) { return System.Math.Abs(v); }
		public static float Abs(float v) { return System.Math.Abs(v); }
		public static float Floor(float v) { return (float)System.Math.Floor(v); }
		public static int FloorToInt(float v) { return (int)System.Math.Floor(v); }
		public static int CeilToInt(float v) { return (int)System.Math.Ceiling(v); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
	}

	// Deterministic underneath so tests can seed it with InitState.
	public static class Random
	{
		static System.Random rng = new System.Random();
		static int s_Seed;

		public static void InitState(int seed) { s_Seed = seed; rng = new System.Random(seed); }
		public static int seed { get { return s_Seed; } set { InitState(value); } }

		// [0, 1] inclusive, as Unity's.
		public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

		public static int Range(int min, int max) { return min >= max ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

	public static class Screen
	{
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}
}
