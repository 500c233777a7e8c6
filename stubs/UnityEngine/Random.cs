// Stand-in for the Unity engine: Random, repeatable from a seed
namespace UnityEngine
{
	public static class Random
	{
		static System.Random r = new System.Random();

		public static void InitState(int seed) { r = new System.Random(seed); }

		public static float Range(float min, float max) => min + (max - min) * (r.Next(0x1000001) / 16777216f);
		public static int Range(int min, int max) => min < max ? r.Next(min, max) : min;
	}
}
