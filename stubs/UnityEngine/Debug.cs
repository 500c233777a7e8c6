// Stand-in for the Unity engine: Debug, printing to stderr
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
		/// <summary>
		/// Only prints a line, whereas Unity pauses the editor here.
		/// </summary>
		public static void Break() => Console.Error.WriteLine("Debug.Break");
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}
}
