// Stand-in for the Unity engine: Random, repeatable from a seed
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int s = Environment.TickCount;
		static System.Random r = new System.Random(s);

		public static void InitState(int seed) { s = seed; r = new System.Random(seed); }
		public static int seed { get => s; set => InitState(value); }

		public static float value => r.Next(0x1000001) / 16777216f;
		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max) => min < max ? r.Next(min, max) : min;
	}
}
